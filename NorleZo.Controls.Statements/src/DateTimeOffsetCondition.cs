/*
 * Compares two DateTimeOffset values by their clock time alone: each is reduced to its DateTime
 * part, truncated to the precision chosen by Comparison, compared with Operator, and negated when
 * IsInverted is set. Changes to any of its dependency properties rerun ComputeResult through
 * ConditionElement's callback. The offsets never enter the comparison, so the outcome follows the
 * displayed wall-clock readings rather than the instants they denote.
 */
using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    public class DateTimeOffsetCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : DateTimeOffset
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(DateTimeOffset), typeof(DateTimeOffsetCondition),
                new PropertyMetadata(DateTimeOffset.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public DateTimeOffset Value1
        {
            // The default is DateTimeOffset.Now, captured once when the type's static fields are
            // initialized and shared by every instance.
            get { return (DateTimeOffset)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : DateTimeOffset
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(DateTimeOffset), typeof(DateTimeOffsetCondition),
                new PropertyMetadata(DateTimeOffset.Now, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public DateTimeOffset Value2
        {
            get { return (DateTimeOffset)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        #endregion

        #region Operator

        /// <summary>
        /// Applied to the truncated clock times, not to the UTC instants.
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
            DependencyProperty.Register("Operator", typeof(Operators), typeof(DateTimeOffsetCondition),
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
        /// Same precision levels as in DateTimeCondition; truncation works on the offset-free
        /// DateTime.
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
            DependencyProperty.Register("Comparison", typeof(Comparisons), typeof(DateTimeOffsetCondition),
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
        /// Reads all inputs once, reduces both values through GetDateTime with a single Comparison,
        /// then switches on Operator. Example: 10:00 +02:00 and 08:00 +00:00 are the same instant,
        /// yet with Ticks they become 10:00 and 08:00, so Equal gives false and Greater gives true.
        /// </summary>
        public override void ComputeResult()
        {
            var dateTimeOffset1 = Value1;
            var dateTimeOffset2 = Value2;

            var _operator = Operator;

            var comparison = Comparison;

            // GetDateTime returns a plain DateTime, which is why the switch compares DateTime
            // values rather than DateTimeOffset.
            DateTime value1 = GetDateTime(dateTimeOffset1, comparison);
            DateTime value2 = GetDateTime(dateTimeOffset2, comparison);

            bool result;
            // Values outside the declared Operators members throw here and leave Result unchanged.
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

            // Inversion is applied last, after the operator, so IsInverted combined with Lesser
            // behaves like GreaterEqual.
            if (IsInverted)
                Result = !result;
            else
                Result = result;
        }

        /// <summary>
        /// Truncates by rebuilding a DateTime from the kept components of the clock time; the
        /// rebuilt value has Kind Unspecified, which DateTime comparisons ignore.
        /// </summary>
        private DateTime GetDateTime(DateTimeOffset dateTimeOffset, Comparisons comparison)
        {
            // DateTimeOffset.DateTime is the clock time with the offset discarded, not converted
            // to UTC.
            DateTime dateTime = dateTimeOffset.DateTime;

            switch (comparison)
            {
                case Comparisons.Year: return new DateTime(dateTime.Year);
                // Day is forced to 1, so every moment of a month maps to the same value.
                case Comparisons.YearMonth: return new DateTime(dateTime.Year, dateTime.Month, 1);
                case Comparisons.YearMonthDay: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                // Minutes and seconds are zeroed, so 09:10 and 09:50 on the same day compare
                // equal.
                case Comparisons.YearMonthDayHour: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
                case Comparisons.YearMonthDayHourMinute: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
                case Comparisons.YearMonthDayHourMinuteSecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                case Comparisons.YearMonthDayHourMinuteSecondMillisecond: return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
                // Uses the ticks of the clock time, giving full precision but still no offset.
                case Comparisons.Ticks: return new DateTime(dateTime.Ticks);
                // Unknown Comparisons values throw before Result is written.
                default: throw new Exception("Comparaison non pris en compte !");
            }
        }

        #endregion

        #endregion
    }
}
