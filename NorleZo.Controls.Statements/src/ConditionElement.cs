/*
 * Base for conditions whose inputs are dependency properties: their shared change callback
 * recomputes Result whenever an input changes, except inside the designer.
 */
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    public abstract class ConditionElement : BooleanResultObject
    {
        #region Handlers

        protected static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var Element = d as ConditionElement;

            if (Element != null && !Windows.ApplicationModel.DesignMode.DesignModeEnabled)
                Element.ComputeResult();
        }

        #endregion
    }
}
