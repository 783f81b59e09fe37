using Windows.UI.Xaml.Media.Imaging;

namespace Ixlevia.Model
{
    /// <summary>
    /// One tile of the main menu: the workflow it opens, its title and its icon.
    /// </summary>
    public class WorkflowSelectionModel
    {
        public WorkflowSelectionContext Context { get; set; }

        public string Name { get; set; }

        public BitmapImage Image { get; set; }
    }
}
