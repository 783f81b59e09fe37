using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// Found addresses with call, navigate and details actions (AddressSearchResultViewModel).
    /// </summary>
    public sealed partial class SearchResultControl : UserControl
    {
        public SearchResultControl()
        {
            this.InitializeComponent();
        }
    }
}
