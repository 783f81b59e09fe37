using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{

    /// <summary>
    /// Base class of logical element
    /// </summary>
    public abstract class LogicalElement : ConditionElement
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LogicalElement() : base()
        {
            // Each instance gets its own collection. The handler is attached before the collection
            // is assigned, so children added from markup are subscribed and computed.
            ConditionElementCollection conditions = new ConditionElementCollection();
            conditions.VectorChanged += OnConditionsCollectionChanged;
            Conditions = conditions;
        }

        /// <summary>
        /// Update the event result changed when an item is add or remove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnConditionsCollectionChanged(Windows.Foundation.Collections.IObservableVector<UI.Xaml.DependencyObject> sender, Windows.Foundation.Collections.IVectorChangedEventArgs args)
        {
            ConditionElement insertedCondition = null;

            switch (args.CollectionChange)
            {
                case Windows.Foundation.Collections.CollectionChange.ItemInserted:
                    // Subscribe, then compute. The child's Result is current, and later changes
                    // recompute this element.
                    insertedCondition = (ConditionElement)Conditions[(int)args.Index];
                    insertedCondition.ResultChanged += OnConditionResultChanged;
                    insertedCondition.ComputeResult();
                    break;
                case Windows.Foundation.Collections.CollectionChange.ItemRemoved:
                    // The event fires after the removal and does not carry the removed child, so
                    // the result is recomputed from the conditions that are left.
                    ComputeResult();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compute the result if a condition changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConditionResultChanged(object sender, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ComputeResult();
        }

        /// <summary>
        /// List of conditions
        /// </summary>
        public ConditionElementCollection Conditions
        {
            get { return (ConditionElementCollection)GetValue(ConditionsProperty); }
            set { SetValue(ConditionsProperty, value); }
        }

        /// <summary>
        /// There is no change callback. Replacing Conditions with another collection does not hook
        /// its VectorChanged.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty ConditionsProperty =
                UI.Xaml.DependencyProperty.Register("Conditions",
                                                    typeof(ConditionElementCollection),
                                                    typeof(LogicalElement),
                                                    new UI.Xaml.PropertyMetadata(null));
    }
}
