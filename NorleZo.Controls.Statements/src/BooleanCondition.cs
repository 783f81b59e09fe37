using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Compares two booleans; with the defaults (false, false, Equal) Result is true.
    /// </summary>
    public class BooleanCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : bool
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(bool), typeof(BooleanCondition),
                new PropertyMetadata(false, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public bool Value1
        {
            get { return (bool)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : bool
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(bool), typeof(BooleanCondition),
                new PropertyMetadata(false, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public bool Value2
        {
            get { return (bool)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        #endregion

        #region Operator

        public enum Operators
        {
            Equal,
            Different,
        }

        /// <summary>
        /// Propriétés de d&#233;pendance : Operator
        /// Type de la propriété : Operators
        /// </summary>
        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register("Operator", typeof(Operators), typeof(BooleanCondition),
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

        public override void ComputeResult()
        {
            // This initial value is always overwritten by the switch below.
            bool result = Result;

            var _operator = Operator;
            var value1 = Value1;
            var value2 = Value2;

            switch (_operator)
            {
                case Operators.Equal: result = (value1 == value2); break;
                case Operators.Different: result = (value1 != value2); break;
                // Only reached for an Operators value cast from an undefined number.
                default: throw new Exception("BooleanCondition: Opérateur non géré !");
            }

            // IsInverted is applied after the operator, so Different with IsInverted gives the
            // same Result as Equal.
            Result = IsInverted ? !result : result;
        }

        #endregion

        #endregion
    }
}
