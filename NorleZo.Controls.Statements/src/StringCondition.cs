using System.Text.RegularExpressions;
using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Comparison to string values
    /// </summary>
    public class StringCondition : ConditionElement
    {
        /// <summary>
        /// Value1 from the ordered couple (Value1, Value2)
        /// </summary>
        public string Value1
        {
            get { return (string)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public static readonly UI.Xaml.DependencyProperty Value1Property =
                UI.Xaml.DependencyProperty.Register("Value1",
                                                    typeof(string),
                                                    typeof(StringCondition),
                                                    new UI.Xaml.PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Value2 from the ordered couple (Value1, Value2)
        /// </summary>
        public string Value2
        {
            get { return (string)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        public static readonly UI.Xaml.DependencyProperty Value2Property =
                UI.Xaml.DependencyProperty.Register("Value2",
                                                    typeof(string),
                                                    typeof(StringCondition),
                                                    new UI.Xaml.PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Operator which will be used to compare the couple (Value1, Value2)
        /// </summary>
        public Operators Operator
        {
            get { return (Operators)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty OperatorProperty =
                UI.Xaml.DependencyProperty.Register("Operator",
                                                    typeof(Operators),
                                                    typeof(StringCondition),
                                                    new UI.Xaml.PropertyMetadata(Operators.Equal, OnPropertyChanged));

        /// <summary>
        /// Compare with case (false: case is ignored)
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return (bool)GetValue(IsCaseSensitiveProperty); }
            set { SetValue(IsCaseSensitiveProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty IsCaseSensitiveProperty =
                UI.Xaml.DependencyProperty.Register("IsCaseSensitive",
                                                    typeof(bool),
                                                    typeof(StringCondition),
                                                    new UI.Xaml.PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Mode d'opération a utiliser pour comparer les couple (Value1, Value2)
        /// </summary>
        public enum Operators
        {
            /// <summary>
            /// Value1 equals Value 2;
            /// </summary>
            Equal,
            /// <summary>
            /// Value1 different Value 2;
            /// </summary>
            Different,
            /// <summary>
            /// Value1 starts with Value 2;
            /// </summary>
            StartsWith,
            /// <summary>
            /// Value1 ends with Value 2;
            /// </summary>
            EndsWith,
            /// <summary>
            /// Value1 contains Value 2;
            /// </summary>
            Contains,
            /// <summary>
            /// Value1 match regular expression Value 2;
            /// </summary>
            RegEx
        }

        /// <summary>
        /// Update the result
        /// </summary>
        public override void ComputeResult()
        {
            // Snapshot of the dependency properties, so the whole computation uses one consistent
            // set of values.
            bool caseSensitive = IsCaseSensitive;
            Operators oper = Operator;
            string val1 = Value1;
            string val2 = Value2;
            bool tempResult;

            // Lower-casing happens only when both values are non-null. A null value is compared as
            // it is.
            if (val1 != null && val2 != null)
            {
                // When IsCaseSensitive is false, both sides are lower-cased before comparing.
                // Example: "Hello" StartsWith "HE" gives "hello" and "he", so the result is true.
                if (!caseSensitive)
                {
                    // ToLower follows the current culture's casing rules.
                    val1 = val1.ToLower();
                    // A RegEx pattern is never lower-cased, because that would change its
                    // character classes.
                    if (oper != Operators.RegEx)
                    {//Si l'opérateur n'est pas un regex, on met Value2 en minuscule aussi
                        val2 = val2.ToLower();
                    }
                    //Dans le cas du regex, il est possible que value2 soit sensitive (pour permettre par exemple de tester
                    //un regex non sensitif : [A-Z][a-z]*
                    //N'est pas sensitif
                }
            }


            switch (oper)
            {
                case Operators.Equal:
                    // Equal and Different use string ==, so two nulls count as equal and a null
                    // differs from any string, including "".
                    tempResult = val1 == val2;
                    break;
                case Operators.Different:
                    tempResult = val1 != val2;
                    break;
                case Operators.Contains:
                    tempResult = false;
                    // Contains, StartsWith and EndsWith are false when either value is null. An
                    // empty Value2 matches any non-null Value1.
                    if (val1 != null && val2 != null)
                    {
                        tempResult = val1.Contains(val2);
                    }
                    break;
                case Operators.StartsWith:
                    tempResult = false;
                    if (val1 != null && val2 != null)
                    {
                        tempResult = val1.StartsWith(val2);
                    }
                    break;
                case Operators.EndsWith:
                    tempResult = false;
                    if (val1 != null && val2 != null)
                    {
                        tempResult = val1.EndsWith(val2);
                    }
                    break;
                case Operators.RegEx:
                    tempResult = false;
                    if (val1 != null && val2 != null)
                    {
                        // A new Regex is built on every computation, and an invalid pattern throws
                        // from here. Singleline lets '.' also match newlines.
                        Regex reg = new Regex(val2, RegexOptions.Singleline);
                        tempResult = reg.IsMatch(val1);
                    }
                    break;
                default:
                    // Reached only with a value cast from outside the enum.
                    throw new System.Exception("StringCondition: Opérateur non géré !");
            }

            // IsInverted negates the outcome of the selected operator, including the null cases
            // above.
            if (!IsInverted)
            {
                Result = tempResult;
            }
            else
            {
                Result = !tempResult;
            }
        }
    }
}
