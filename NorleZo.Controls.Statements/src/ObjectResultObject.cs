using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// A simple result object of type object
    /// </summary>
    public abstract class ObjectResultObject : ResultObject
    {
        /// <summary>
        /// A result object of type object
        /// </summary>
        public object Result
        {
            get { return GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// The default is null. Statement binds its Content to this property through the path
        /// "Result", so the registered name must stay "Result".
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty ResultProperty =
                UI.Xaml.DependencyProperty.Register("Result",
                                                    typeof(object),
                                                    typeof(ObjectResultObject),
                                                    new UI.Xaml.PropertyMetadata(null, OnResultChanged));

    }
}
