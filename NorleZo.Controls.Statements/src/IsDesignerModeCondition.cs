using Windows.ApplicationModel;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Condition sur le mode design.
    /// </summary>
    public class IsDesignerModeCondition : ConditionElement
    {
        #region INSTANCE

        #region Methods

        /// <summary>
        /// No input properties, so only construction and IsInverted changes recompute this.
        /// </summary>
        public override void ComputeResult()
        {
            var result = DesignMode.DesignModeEnabled;
            Result = IsInverted ? !result : result;
        }

        #endregion

        #endregion
    }
}
