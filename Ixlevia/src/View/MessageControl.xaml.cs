using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// A message with its OK and info buttons (MessageViewModel).
    /// </summary>
    public sealed partial class MessageControl : UserControl
    {
        public MessageControl()
        {
            this.InitializeComponent();
        }
    }
}
