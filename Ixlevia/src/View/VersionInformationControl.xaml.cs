using Windows.UI.Xaml.Controls;

namespace Ixlevia.View
{
    /// <summary>
    /// Client and server version line (VersionInformationViewModel).
    /// </summary>
    public sealed partial class VersionInformationControl : UserControl
    {
        public VersionInformationControl()
        {
            this.InitializeComponent();
        }
    }
}
