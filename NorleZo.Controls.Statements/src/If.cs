using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// ObjectResult that can have conditions and 2 possible object results : the Then and Else
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "Conditions")]
    public class If : ObjectResultObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public If()
        {
            // A new collection per instance keeps instances from sharing one list. The handler is
            // attached before the collection is assigned, so items added from markup are tracked.
            ConditionElementCollection conditions = new ConditionElementCollection();
            conditions.VectorChanged += OnConditionsCollectionChanged;
            Conditions = conditions;
        }

        /// <summary>
        /// Update the binding when a key is added or removed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnConditionsCollectionChanged(Windows.Foundation.Collections.IObservableVector<UI.Xaml.DependencyObject> sender, Windows.Foundation.Collections.IVectorChangedEventArgs args)
        {
            ConditionElement insertedCondition = null;

            switch (args.CollectionChange)
            {
                case Windows.Foundation.Collections.CollectionChange.ItemInserted:
                    // The index refers to the new item, already in place when the event fires.
                    // Subscribing before computing means a later change of that child reaches this
                    // If.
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
        /// Calls ComputeResult when a condition changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConditionResultChanged(object sender, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ComputeResult();
        }

        /// <summary>
        /// Updates the result if all the conditions are true
        /// </summary>
        public override void ComputeResult()
        {
            bool tempResult = false;

            // With no conditions, Result is left as it was (null at first), not switched to Then
            // or Else.
            if (Conditions.Count == 0)
            {//Il n'y a pas de conditions, on est dans le cas d'une liaison nouvellement créée
                return;
            }
            else
            {//Dans le cas d'un double bind:
                // An AND over the children. The first entry seeds the value and the loop stops at
                // the first false. Entries that are not a ConditionElement are skipped.
                for (int i = 0; i < Conditions.Count; i++)
                {//On calcule la validité des conditions de la key bindée
                    ConditionElement condition = Conditions[i] as ConditionElement;

                    if (condition != null)
                    {
                        bool ChildKeyResult = condition.Result;

                        if (i == 0)
                        {
                            tempResult = ChildKeyResult;
                        }
                        else
                        {
                            if (tempResult && ChildKeyResult != false)
                            {
                                tempResult = true;
                            }
                            else
                            {
                                tempResult = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Then and Else are unwrapped. A result object contributes its own Result, so one If
            // can nest in another; any other value is used as it is.
            object ResultIfTrue = GetThenOrElseResult(Then);
            object ResultIfFalse = GetThenOrElseResult(Else);

            // IsInverted swaps the branches: a true outcome then yields the Else value.
            if (!IsInverted)
            {
                Result = tempResult ? ResultIfTrue : ResultIfFalse;
            }
            else
            {
                Result = tempResult ? ResultIfFalse : ResultIfTrue;
            }
        }

        /// <summary>
        /// Return the result if the value is a result object or returns it
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private object GetThenOrElseResult(object value)
        {
            object returnValue = value;

            if (returnValue != null && returnValue is ObjectResultObject)
            {
                returnValue = ((ObjectResultObject)returnValue).Result;
            }

            return returnValue;
        }

        /// <summary>
        /// Conditions list. The discriminative value must be of type bool
        /// </summary>
        public ConditionElementCollection Conditions
        {
            get { return (ConditionElementCollection)GetValue(ConditionsProperty); }
            set { SetValue(ConditionsProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ConditionsProperty =
                UI.Xaml.DependencyProperty.Register("Conditions",
                                                    typeof(ConditionElementCollection),
                                                    typeof(If),
                                                    new UI.Xaml.PropertyMetadata(null));

        /// <summary>
        /// Object Result to negociate the result to use if all the conditions are met
        /// </summary>
        public object Then
        {
            get { return GetValue(ThenProperty); }
            set { SetValue(ThenProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ThenProperty =
                UI.Xaml.DependencyProperty.Register("Then",
                                                    typeof(object),
                                                    typeof(If),
                                                    new UI.Xaml.PropertyMetadata(null, (d, e) => ((If)d).OnThenOrElseChanged(e)));

        /// <summary>
        /// Object Result to negociate the result to use if all the conditions are not entirely met
        /// </summary>
        public object Else
        {
            get { return GetValue(ElseProperty); }
            set { SetValue(ElseProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ElseProperty =
                UI.Xaml.DependencyProperty.Register("Else",
                                                    typeof(object),
                                                    typeof(If),
                                                    new UI.Xaml.PropertyMetadata(null, (d, e) => ((If)d).OnThenOrElseChanged(e)));

        /// <summary>
        /// Update the event result changed when the object then or else changes
        /// </summary>
        /// <param name="e"></param>
        private void OnThenOrElseChanged(UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            // Unhooks the old result object so a replaced Then or Else no longer triggers
            // recomputation.
            if (e.OldValue != null)
            {
                ObjectResultObject obj = e.OldValue as ObjectResultObject;
                if (obj != null)
                {
                    obj.ResultChanged -= OnThenOrElseResultChanged;
                }
            }

            if (e.NewValue != null)
            {
                ObjectResultObject obj = e.NewValue as ObjectResultObject;
                if (obj != null)
                {
                    // Hooks the new result object before computing it, so the value it produces
                    // also reaches this If.
                    obj.ResultChanged += OnThenOrElseResultChanged;
                    obj.ComputeResult();
                }
            }

            // A plain value or null raises no ResultChanged, so the If recomputes here itself.
            ComputeResult();
        }

        /// <summary>
        /// Computer the result if the values of the then or else changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnThenOrElseResultChanged(object sender, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ComputeResult();
        }
    }
}
