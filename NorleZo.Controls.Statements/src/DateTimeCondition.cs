/*
 * Compares two DateTime values after cutting both down to the precision chosen by Comparison, then
 * applies Operator and negates the outcome when IsInverted is set. Outside design mode, any change
 * to Value1, Value2, Operator or Comparison goes through ConditionElement's callback into
 * ComputeResult, which writes Result, whose own change callback raises ResultChanged. GetDateTime
 * truncates by rebuilding a DateTime from the kept components, so finer components become zero or,
 * for the month level, the first day.
 */
using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    public class DateTimeCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : DateTime
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(DateTime), typeof(DateTimeCondition),
                new PropertyMetadata(DateTime.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public DateTime Value1
        {
            // The default for both values is DateTime.Now read when the type's static fields were
            // initialized, not when an instance is created.
            get { return (DateTime)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : DateTime
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(DateTime), typeof(DateTimeCondition),
                new PropertyMetadata(DateTime.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public DateTime Value2
        {
            get { return (DateTime)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        #endregion

        #region Operator

        /// <summary>
        /// Relational operators applied to the truncated values; a later moment counts as greater.
        /// </summary>
        public enum Operators
        {
            Equal,
            Different,
            Greater,
            GreaterEqual,
            Lesser,
            LesserEqual,
        }

        /// <summary>
        /// Propriétés de d&#233;pendance : Operator
        /// Type de la propriété : Operators
        /// </summary>
        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register("Operator", typeof(Operators), typeof(DateTimeCondition),
                new PropertyMetadata(Operators.Equal, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Operator
        /// </summary>
        public Operators Operator
        {
            get { return (Operators)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }

        #endregion

        #region Comparison
        /// <summary>
        /// From YearMonth to the millisecond level, each member keeps one more component than the
        /// one before; Ticks keeps the value to the tick.
        /// </summary>
        public enum Comparisons
        {
            Year,
            YearMonth,
            YearMonthDay,
            YearMonthDayHour,
            YearMonthDayHourMinute,
            YearMonthDayHourMinuteSecond,
            YearMonthDayHourMinuteSecondMillisecond,
            Ticks,
        }

        /// <summary>
        /// Propriétés de d&#233;pendance : Comparison
        /// Type de la propriété : Comparisons
        /// </summary>
        public static readonly DependencyProperty ComparisonProperty =
            DependencyProperty.Register("Comparison", typeof(Comparisons), typeof(DateTimeCondition),
                new PropertyMetadata(Comparisons.YearMonthDay, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Comparison
        /// </summary>
        public Comparisons Comparison
        {
            get { return (Comparisons)GetValue(ComparisonProperty); }
            set { SetValue(ComparisonProperty, value); }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Reads every property once into locals, truncates both values to the same precision, and
        /// picks the comparison by Operator. Example: with YearMonthDayHourMinute, 14:35:20 and
        /// 14:35:59 on the same day both become 14:35:00, so Equal yields true and Greater false;
        /// IsInverted would turn these into false and true.
        /// </summary>
        public override void ComputeResult()
        {
            var dateTime1 = Value1;
            var dateTime2 = Value2;

            var _operator = Operator;

            var comparison = Comparison;

            // Both sides use the same Comparison, so a value cut to the hour is never compared
            // against one that kept its minutes.
            DateTime value1 = GetDateTime(dateTime1, comparison);
            DateTime value2 = GetDateTime(dateTime2, comparison);

            bool result;
            // An Operators value outside the declared members, such as a cast integer, reaches the
            // default branch and throws instead of setting Result.
            switch (_operator)
            {
                case Operators.Equal: result = (value1 == value2); break;
                case Operators.Different: result = (value1 != value2); break;
                case Operators.Greater: result = (value1 > value2); break;
                case Operators.GreaterEqual: result = (value1 >= value2); break;
                case Operators.Lesser: result = (value1 < value2); break;
                case Operators.LesserEqual: result = (value1 <= value2); break;
                default: throw new Exception("DateTimeCondition: Opérateur non géré !");
            }

            if (IsInverted)
                Result = !result;
            else
                Result = result;
        }

        /// <summary>
        /// Truncates by rebuilding from components, so the result has DateTimeKind.Unspecified;
        /// this does not affect the comparisons, because DateTime operators compare ticks only.
        /// </summary>
        private DateTime GetDateTime(DateTime dateTime, Comparisons comparison)
        {
            switch (comparison)
            {
                case Comparisons.Year: return new DateTime(dateTime.Year);
                // Day is forced to 1, so any two moments in the same month compare equal.
                case Comparisons.YearMonth: return new DateTime(dateTime.Year, dateTime.Month, 1);
                case Comparisons.YearMonthDay: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                case Comparisons.YearMonthDayHour: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
                case Comparisons.YearMonthDayHourMinute: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
                // Keeps whole seconds and drops milliseconds and smaller ticks, so 10:00:05.900
                // and 10:00:05.100 are equal here.
                case Comparisons.YearMonthDayHourMinuteSecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                // Keeps milliseconds but drops the remaining sub-millisecond ticks.
                case Comparisons.YearMonthDayHourMinuteSecondMillisecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
                // Rebuilding from Ticks keeps full precision; only the Kind is lost.
                case Comparisons.Ticks: return new DateTime(dateTime.Ticks);
                // Unknown Comparisons values throw, so ComputeResult never writes Result in that
                // case.
                default: throw new Exception("Comparaison non pris en compte !");
            }
        }

        #endregion

        #endregion
    }
}
