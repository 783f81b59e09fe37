using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// One address with its call, e-mail and failure report actions (AddressViewModel).
    /// </summary>
    public sealed partial class AddressControl : UserControl
    {
        public AddressControl()
        {
            this.InitializeComponent();
        }
    }
}
