using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Logical Xor applied on a list of conditions
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "Conditions")]
    public class Xor : LogicalElement
    {
        public Xor()
            : base()
        {
            // At construction Conditions is empty, so this returns early and Result keeps its
            // default false.
            ComputeResult();
        }

        /// <summary>
        /// Updates the result
        /// </summary>
        public override void ComputeResult()
        {
            if (Conditions == null)
            {
                return;
            }

            bool tempResult = false;

            if (Conditions.Count == 0)
            {//Il n'y a pas de conditions, on est dans le cas d'une liaison nouvellement créée
                return;
            }
            else
            {//Dans le cas d'un double bind:
                // Chained exclusive-or gives parity: true when an odd number of children are true.
                // Example: T,T,T gives true and T,T gives false.
                for (int i = 0; i < Conditions.Count; i++)
                {//On calcule la validité des conditions de la key bindée
                    ConditionElement condition = Conditions[i] as ConditionElement;        

                    if (condition != null)
                    {
                        bool ChildKeyResult = condition.Result;
                        
                        if (i == 0)
                        {
                            tempResult = ChildKeyResult;
                        }
                        else
                        {
                            tempResult = tempResult ^ ChildKeyResult;
                        }
                    }
                }
            }

            // IsInverted turns the parity test into an "even number true" test.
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
