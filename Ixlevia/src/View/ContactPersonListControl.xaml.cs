using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// Contact persons with call, SMS and e-mail actions (ContactPersonListViewModel).
    /// </summary>
    public sealed partial class ContactPersonListControl : UserControl
    {
        public ContactPersonListControl()
        {
            this.InitializeComponent();
        }
    }
}
