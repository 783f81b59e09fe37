using System;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Compares two objects by reference or by Equals according to EqualityType.
    /// </summary>
    public class ObjectCondition : ConditionElement
    {
        #region INSTANCE

        #region Properties

        #region Value1

        /// <summary>
        /// Propriétés de d&#233;pendance : Value1
        /// Type de la propriété : object
        /// </summary>
        public static readonly DependencyProperty Value1Property =
            DependencyProperty.Register("Value1", typeof(object), typeof(ObjectCondition),
                 new PropertyMetadata(null, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value1
        /// </summary>
        public object Value1
        {
            get { return (object)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        #endregion

        #region Value2

        /// <summary>
        /// Propriétés de d&#233;pendance : Value2
        /// Type de la propriété : object
        /// </summary>
        public static readonly DependencyProperty Value2Property =
            DependencyProperty.Register("Value2", typeof(object), typeof(ObjectCondition),
                new PropertyMetadata(null, ConditionElement.OnPropertyChanged));

        /// <summary>
        /// Accesseurs associés à la propriété de d&#233;pendance : Value2
        /// </summary>
        public object Value2
        {
            get { return (object)GetValue(Value2Property); }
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
            DependencyProperty.Register("Operator", typeof(Operators), typeof(ObjectCondition),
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

        public enum EqualityTypes
        {
            EqualOperator,
            EqualMethod,
        }

        /// <summary>
        /// A plain property, not a dependency property: changing it neither recomputes Result nor
        /// supports binding.
        /// </summary>
        public EqualityTypes EqualityType { get; set; }

        #endregion

        #region Methods

        public override void ComputeResult()
        {
            bool result = Result;

            var _operator = Operator;
            object value1 = Value1;
            object value2 = Value2;

            // With object operands == is a reference comparison, so two boxed equal numbers
            // compare different.
            if (EqualityType == EqualityTypes.EqualOperator)
                result = (value1 == value2);
            else
            {
                // Null receiver cannot call Equals, so null equals only null.
                if (value1 != null)
                    result = value1.Equals(value2);
                else
                    result = value2 == null;
            }

            // Different is the negation of equality; IsInverted is applied after it.
            if (_operator == Operators.Different)
                result = !result;

            Result = IsInverted ? !result : result;
        }

        #endregion

        #endregion
    }
}
