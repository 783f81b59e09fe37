using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Compares two doubles with exact equality; there is no tolerance and no Different operator,
    /// use IsInverted with Equal instead.
    /// </summary>
    public class DoubleCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : double
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(double), typeof(DoubleCondition),
                new PropertyMetadata(0.0, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public double Value1
        {
            get { return (double)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : double
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(double), typeof(DoubleCondition),
                new PropertyMetadata(0.0, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public double Value2
        {
            get { return (double)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        #endregion

        #region Operator

        public enum Operators
        {
            Equal,
            Lower,
            LowerEqual,
            Greater,
            GreaterEqual,
        }

        /// <summary>
        /// Propriétés de d&#233;pendance : Operator
        /// Type de la propriété : Operators
        /// </summary>
        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register("Operator", typeof(Operators), typeof(DoubleCondition),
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

        #endregion

        #region Methods

        /// <summary>
        /// Any comparison with NaN is false, so NaN gives false for every operator, or true when
        /// inverted.
        /// </summary>
        public override void ComputeResult()
        {
            var _operator = Operator;
            var value1 = Value1;
            var value2 = Value2;

            bool result;

            switch (_operator)
            {
                // Values from arithmetic such as 0.1 + 0.2 do not equal 0.3 here.
                case Operators.Equal: result = (value1 == value2); break;
                case Operators.Lower: result = (value1 < value2); break;
                case Operators.LowerEqual: result = (value1 <= value2); break;
                case Operators.Greater: result = (value1 > value2); break;
                case Operators.GreaterEqual: result = (value1 >= value2); break;
                default: throw new Exception("DoubleCondition: Opérateur non géré !");
            }

            if (IsInverted)
                Result = !result;
            else
                Result = result;
        }

        #endregion

        #endregion
    }
}
