using System;
using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Base conditionnal element
    /// </summary>
    public abstract class ConditionElement : UI.Xaml.Controls.ContentControl
    {
        /// <summary>
        /// Test result
        /// </summary>
        public bool Result
        {
            get { return (bool)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ResultProperty =
                UI.Xaml.DependencyProperty.Register("Result",
                                                    typeof(bool),
                                                    typeof(ConditionElement),
                                                    new UI.Xaml.PropertyMetadata(false, OnResultChanged));

        /// <summary>
        /// The dependency property calls this only when the value actually changes, so
        /// ResultChanged fires only on a real transition.
        /// </summary>
        private static void OnResultChanged(UI.Xaml.DependencyObject d, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ConditionElement ck = d as ConditionElement;
            if (ck != null)
            {
                // Parents recompute from this event, so a change in a leaf condition propagates up
                // the tree.
                UpdateResultChanged(ck, e);
            }
        }

        public abstract void ComputeResult();

        public event EventHandler<UI.Xaml.DependencyPropertyChangedEventArgs> ResultChanged;

        protected static void UpdateResultChanged(ConditionElement ck, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            // Raised with the condition as sender and the original change arguments.
            if (ck.ResultChanged != null)
            {
                ck.ResultChanged(ck, e);
            }
        }

        /// <summary>
        /// Reverse la valeur de IsInverted
        /// </summary>
        public bool IsInverted
        {
            get { return (bool)GetValue(IsInvertedProperty); }
            set { SetValue(IsInvertedProperty, value); }
        }

        /// <summary>
        /// A change recomputes the result. Each subclass applies IsInverted at the end of its own
        /// ComputeResult.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty IsInvertedProperty =
                UI.Xaml.DependencyProperty.Register("IsInverted",
                                                    typeof(bool),
                                                    typeof(ConditionElement),
                                                    new UI.Xaml.PropertyMetadata(false, OnPropertyChanged));

        protected static void OnPropertyChanged(UI.Xaml.DependencyObject d, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ConditionElement ck = d as ConditionElement;

            if (ck != null)
            {
            	// In the designer, property changes do not recompute, so conditions keep their
            	// current or default Result.
            	if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled) {
                	ck.ComputeResult();
            	}
            }
        }
    }
}
