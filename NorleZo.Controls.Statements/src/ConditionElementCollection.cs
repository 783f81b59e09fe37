using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Collection de <see cref="ConditionElement"/>.
    /// </summary>
    public class ConditionElementCollection : DependencyObjectCollection
    {
        /// <summary>
        /// Holds condition elements as dependency objects so bindings inside them can resolve.
        /// </summary>
        public ConditionElementCollection()
            : base()
        { }
    }
}
