using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// The main menu tiles (WorkflowSelectionViewModel).
    /// </summary>
    public sealed partial class WorkflowSelectionControl : UserControl
    {
        public WorkflowSelectionControl()
        {
            this.InitializeComponent();
        }
    }
}
