using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Logical And applied on a list of conditions
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "Conditions")]
    public class And : LogicalElement
    {
        public And()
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
            // Conditions can be set to null, since it is a public dependency property.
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
                // The first child seeds the value and the loop stops at the first false child.
                // Example: T,F,T stops at F and gives false.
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
                            if (tempResult && ChildKeyResult != false)
                            {
                                tempResult = true;
                            }
                            else
                            {
                                tempResult = false;
                                break;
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
