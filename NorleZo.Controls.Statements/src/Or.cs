using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Logical Or applied on a list of conditions
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "Conditions")]
    public class Or : LogicalElement
    {
        public Or()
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

            // With no children, Result is left unchanged rather than reset.
            if (Conditions.Count == 0)
            {//Il n'y a pas de conditions, on est dans le cas d'une liaison nouvellement créée
                return;
            }
            else
            {//Dans le cas d'un double bind:
                // The first child seeds the value and the loop stops at the first true child.
                // Example: F,T,F stops at T and gives true.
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
                            if (tempResult || ChildKeyResult)
                            {
                                tempResult = true;
                                break;
                            }
                            else
                            {
                                tempResult = false;
                            }
                        }
                    }
                }
            }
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
