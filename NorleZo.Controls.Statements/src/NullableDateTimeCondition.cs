/*
 * Compares two nullable DateTime values and handles nulls before any truncation: two nulls satisfy
 * only Equal, one null satisfies only Different, and two present values are truncated to the
 * Comparison precision and compared with Operator. In every branch, IsInverted negates the outcome
 * last. ConditionElement's callback reruns ComputeResult on each change to Value1, Value2,
 * Operator or Comparison, and GetDateTime is reached only once both values are known to be
 * non-null.
 */
using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    public class NullableDateTimeCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : DateTime?
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(DateTime?), typeof(NullableDateTimeCondition),
                new PropertyMetadata(DateTime.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public DateTime? Value1
        {
            // The defaults are DateTime.Now taken at static initialization, so a fresh instance
            // starts with two non-null values.
            get { return (DateTime?)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : DateTime?
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(DateTime?), typeof(NullableDateTimeCondition),
                new PropertyMetadata(DateTime.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public DateTime? Value2
        {
            get { return (DateTime?)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        #endregion

        #region Operator

        /// <summary>
        /// The relational members are evaluated only when both values are present; with a null they
        /// produce false before inversion.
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
            DependencyProperty.Register("Operator", typeof(Operators), typeof(NullableDateTimeCondition),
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
        /// Precision levels that GetDateTime applies to both non-null values.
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
            DependencyProperty.Register("Comparison", typeof(Comparisons), typeof(NullableDateTimeCondition),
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
        /// Decides the null cases first and returns early, so the switch below only sees two
        /// present values.
        /// </summary>
        public override void ComputeResult()
        {
            bool result;

            var _operator = Operator;

            // Both values are null: for example, Equal gives true, while Greater, GreaterEqual or
            // LesserEqual give false even though the two values are the same.
            if (Value1 == null && Value2 == null)
            {
                result = _operator == Operators.Equal;
                Result = IsInverted ? !result : result;
                return;
            }

            // Exactly one value is null here, because the both-null case already returned; for
            // example, Different gives true, Lesser gives false, and IsInverted flips either.
            if (Value1 == null || Value2 == null)
            {
                result = _operator == Operators.Different;
                Result = IsInverted ? !result : result;
                return;
            }

            var dateTimeNullable1 = Value1;
            var dateTimeNullable2 = Value2;

            var comparison = Comparison;

            // Both values are non-null at this point because of the early returns, which
            // GetDateTime's use of .Value relies on.
            DateTime dateTime1 = GetDateTime(dateTimeNullable1, comparison);
            DateTime dateTime2 = GetDateTime(dateTimeNullable2, comparison);

            // Example: with YearMonthDay, 08:00 and 17:30 on the same day both become midnight, so
            // Equal is true and Lesser is false.
            switch (_operator)
            {
                case Operators.Equal: result = (dateTime1 == dateTime2); break;
                case Operators.Different: result = (dateTime1 != dateTime2); break;
                case Operators.Greater: result = (dateTime1 > dateTime2); break;
                case Operators.GreaterEqual: result = (dateTime1 >= dateTime2); break;
                case Operators.Lesser: result = (dateTime1 < dateTime2); break;
                case Operators.LesserEqual: result = (dateTime1 <= dateTime2); break;
                // An undeclared Operators value throws only on this path; with a null input, the
                // earlier branches answer without checking Operator.
                default: throw new Exception("NullableDateTimeCondition: Opérateur non géré !");
            }

            if (IsInverted)
                Result = !result;
            else
                Result = result;
        }

        /// <summary>
        /// Unwraps the value and rebuilds it from the components the precision keeps; callers must
        /// pass a non-null value, since .Value throws InvalidOperationException on null.
        /// </summary>
        private DateTime GetDateTime(DateTime? dateTimeNullable, Comparisons comparison)
        {
            DateTime dateTime = dateTimeNullable.Value;

            switch (comparison)
            {
                case Comparisons.Year: return new DateTime(dateTime.Year);
                // Day is forced to 1, so all moments of one month map to one value.
                case Comparisons.YearMonth: return new DateTime(dateTime.Year, dateTime.Month, 1);
                case Comparisons.YearMonthDay: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                case Comparisons.YearMonthDayHour: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
                // Seconds and below are zeroed, so 11:42:03 and 11:42:58 compare equal.
                case Comparisons.YearMonthDayHourMinute: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
                case Comparisons.YearMonthDayHourMinuteSecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                case Comparisons.YearMonthDayHourMinuteSecondMillisecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
                // Full tick precision; only the Kind is not carried over.
                case Comparisons.Ticks: return new DateTime(dateTime.Ticks);
                // Unknown Comparisons values throw before Result is assigned.
                default: throw new Exception("Comparaison non pris en compte !");
            }
        }

        #endregion

        #endregion
    }
}
