using System;
using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Comparaison par rapport aux intervalles de temps.
    /// </summary>
    public class TimeSpanCondition : ConditionElement
    {
        /// <summary>
        /// Le premier élément du couple (Value1, Value2)
        /// </summary>
        public TimeSpan Value1
        {
            get { return (TimeSpan)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        /// <summary>
        /// The default is the time of day taken once, when the type is first initialized. Every
        /// instance shares that fixed value; it is not the current time of each instance.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty Value1Property =
                UI.Xaml.DependencyProperty.Register("Value1",
                                                    typeof(TimeSpan),
                                                    typeof(TimeSpanCondition),
                                                    new UI.Xaml.PropertyMetadata(System.DateTime.Now.TimeOfDay,
                                                    OnPropertyChanged));

        /// <summary>
        /// Deuxieme élément du couple (Value1, Value2)
        /// </summary>
        public TimeSpan Value2
        {
            get { return (TimeSpan)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        /// <summary>
        /// Value2 shares the one-time default with Value1, so a condition that sets neither value
        /// compares two equal spans.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty Value2Property =
                UI.Xaml.DependencyProperty.Register("Value2",
                                                    typeof(TimeSpan),
                                                    typeof(TimeSpanCondition),
                                                    new UI.Xaml.PropertyMetadata(System.DateTime.Now.TimeOfDay,
                                                    OnPropertyChanged));

        /// <summary>
        /// Opérateur qui sera utiliser pour comparer les Value1 et Value2
        /// </summary>
        public Operators Operator
        {
            get { return (Operators)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty OperatorProperty =
                UI.Xaml.DependencyProperty.Register("Operator",
                                                    typeof(Operators),
                                                    typeof(TimeSpanCondition),
                                                    new UI.Xaml.PropertyMetadata(Operators.Equal, OnPropertyChanged));

        /// <summary>
        /// Type de comparaison à utiliser
        /// </summary>
        public Comparisons Comparison
        {
            get { return (Comparisons)GetValue(ComparisonProperty); }
            set { SetValue(ComparisonProperty, value); }
        }

        /// <summary>
        /// The default precision is minutes, so seconds and finer parts are ignored unless
        /// Comparison is changed.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty ComparisonProperty =
                UI.Xaml.DependencyProperty.Register("Comparison",
                                                    typeof(Comparisons),
                                                    typeof(TimeSpanCondition),
                                                    new UI.Xaml.PropertyMetadata(Comparisons.DayHourMinute, 
                                                                                 OnPropertyChanged));

        /// <summary>
        /// Comparison modes
        /// </summary>
        public enum Comparisons
        {
            /// <summary>
            /// Comparaison par rapport aux jours (D)
            /// </summary>
            Day,
            /// <summary>
            /// Comparaison par rapport aux jours et aux heures (D.H)
            /// </summary>
            DayHour,
            /// <summary>
            /// Comparaison par rapport aux jours, aux heures et aux minutes (D.H:M)
            /// </summary>
            DayHourMinute,
            /// <summary>
            /// Comparaison par rapport aux jours, aux heures, aux minutes et aux secondes (D.H:M:S)
            /// </summary>
            DayHourMinuteSecond,
            /// <summary>
            /// Comparaison par rapport aux jours, aux heures, aux minutes, aux secondes et aux millisecondes(D.H:M:S.MS)
            /// </summary>
            DayHourMinuteSecondMillisecond,
            /// <summary>
            /// Comparaison par rapport au nombre de ticks
            /// </summary>
            Ticks
        }

        /// <summary>
        /// Opérateurs de comparaisons
        /// </summary>
        public enum Operators
        {
            /// <summary>
            /// Value1 est égal a Value 2;
            /// </summary>
            Equal,
            /// <summary>
            /// Value1 est différent de Value 2;
            /// </summary>
            Different,
            /// <summary>
            /// Value1 est superieur de Value 2;
            /// </summary>
            Greater,
            /// <summary>
            /// Value1 est superieur ou égal a Value 2;
            /// </summary>
            GreaterEqual,
            /// <summary>
            /// Value1 est inferieur de Value 2;
            /// </summary>
            Lesser,
            /// <summary>
            /// Value1 est inferieur ou égal a Value 2;
            /// </summary>
            LesserEqual
        }

        /// <summary>
        /// Met a jour le résultat.
        /// </summary>
        public override void ComputeResult()
        {
            // tempResult starts false, but every valid operator overwrites it.
            bool tempResult = false;
            Operators oper = Operator;
            TimeSpan timeSpan1 = Value1;
            TimeSpan timeSpan2 = Value2;
            Comparisons comparison = Comparison;
            // Both values are cut to the same precision before comparing. Example: with DayHour,
            // 1.10:45:30 becomes 1.10:00:00, so 10:05 and 10:59 on the same day compare Equal.
            TimeSpan newTimeSpan1 = GetTimeSpan(timeSpan1, comparison);
            TimeSpan newTimeSpan2 = GetTimeSpan(timeSpan2, comparison);

            // Greater and Lesser compare Value1 against Value2 in that order. Swapping the values
            // reverses the outcome.
            switch (oper)
            {
                case Operators.Equal:
                    tempResult = newTimeSpan1 == newTimeSpan2;
                    break;
                case Operators.Different:
                    tempResult = newTimeSpan1 != newTimeSpan2;
                    break;
                case Operators.Greater:
                    tempResult = newTimeSpan1 > newTimeSpan2;
                    break;
                case Operators.GreaterEqual:
                    tempResult = newTimeSpan1 >= newTimeSpan2;
                    break;
                case Operators.Lesser:
                    tempResult = newTimeSpan1 < newTimeSpan2;
                    break;
                case Operators.LesserEqual:
                    tempResult = newTimeSpan1 <= newTimeSpan2;
                    break;
                default:
                    // Reached only with a value cast from outside the enum.
                    throw new System.Exception("TimeSpanCondition: Opérateur non géré !");
            }

            // IsInverted negates the operator outcome. Example: Greater with IsInverted behaves
            // like LesserEqual.
            if (!IsInverted)
            {
                Result = tempResult;
            }
            else
            {
                Result = !tempResult;
            }
        }

        /// <summary>
        /// Renvoi un TimeSpan de la valeur d'entrée en le rognant avec le mode 
        /// de comparison actuel.
        /// </summary>
        /// <param name="timeSpan">valeur a rogner</param>
        /// <param name="comparison">mode de comparison a utiliser</param>
        /// <returns>Nouveau TimeSpan avec les valeurs selon le mode de comparison choisi</returns>
        private TimeSpan GetTimeSpan(TimeSpan timeSpan, Comparisons comparison)
        {
            // Rebuilds the span from its components. Each part is truncated, not rounded. For a
            // negative span the components are negative too. Example: -1:30 at DayHour gives
            // -1:00.
            switch (comparison)
            {
                case Comparisons.Day:
                    // Keeps only whole days. Example: 2.23:59 gives 2.00:00:00.
                    return new TimeSpan(timeSpan.Days, 0, 0, 0);
                case Comparisons.DayHour:
                    return new TimeSpan(timeSpan.Days,
                                        timeSpan.Hours,
                                        0, 0);
                case Comparisons.DayHourMinute:
                    return new TimeSpan(timeSpan.Days,
                                        timeSpan.Hours,
                                        timeSpan.Minutes,
                                        0);
                case Comparisons.DayHourMinuteSecond:
                    return new TimeSpan(timeSpan.Days,
                                        timeSpan.Hours,
                                        timeSpan.Minutes,
                                        timeSpan.Seconds);
                // Drops sub-millisecond ticks. Example: 00:00:00.0015 gives 00:00:00.001.
                case Comparisons.DayHourMinuteSecondMillisecond:
                    return new TimeSpan(timeSpan.Days,
                                        timeSpan.Hours,
                                        timeSpan.Minutes,
                                        timeSpan.Seconds,
                                        timeSpan.Milliseconds);
                case Comparisons.Ticks:
                    // Keeps the full value. Equal is then true only when the tick counts are
                    // identical.
                    return new TimeSpan(timeSpan.Ticks);
                default:
                    // Reached only with a value cast from outside the enum.
                    throw new System.Exception("Comparaison non pris en compte !");
            }
        }
    }
}
