using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Logical Not applied on a list of conditions
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "Conditions")]
    public class Not : LogicalElement
    {
        public Not()
            : base()
        {
            // At construction Conditions is empty, so this returns early and Result keeps its
            // default false instead of true.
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
                // ORs all children. The loop does not stop early.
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
                            }
                            else
                            {
                                tempResult = false;
                            }
                        }
                    }
                }
            }
            // The result is the negated OR, so it is true only when every child is false. Example:
            // F,F gives true; F,T gives false. IsInverted turns it back into a plain OR.
            if (!IsInverted)
            {
                Result = !tempResult;
            }
            else
            {
                Result = tempResult;
            }
        }
    }
}
