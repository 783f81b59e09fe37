using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// Discounts of an address (DiscountViewModel).
    /// </summary>
    public sealed partial class DiscountsControl : UserControl
    {
        public DiscountsControl()
        {
            this.InitializeComponent();
        }
    }
}
