/*
 * Abstract base for objects whose outcome is produced by ComputeResult and reported through the
 * ResultChanged event. It owns the IsInverted dependency property, whose change reruns
 * ComputeResult, and the OnResultChanged callback that derived classes attach to their Result
 * property so that a changed value reaches the event's handlers.
 */
using System;
using System.Threading;
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Class with result for UI control manipulate.
    /// </summary>
    public abstract class ResultObject : DependencyObject
    {
        #region Events

        #region ResultChanged

        /// <summary>
        /// Raised when Result value changed
        /// </summary>
        public event EventHandler<DependencyPropertyChangedEventArgs> ResultChanged
        {
            // Adds the handler without a lock: it combines the handler into a snapshot of the
            // field and publishes the result with CompareExchange, retrying when another thread
            // has replaced the field in the meantime, so no concurrent subscription is lost.
            add
            {
                EventHandler<DependencyPropertyChangedEventArgs> read;
                EventHandler<DependencyPropertyChangedEventArgs> current = this.m_ResultChanged;
                do
                {
                    read = current;
                    EventHandler<DependencyPropertyChangedEventArgs> updated =
                        (EventHandler<DependencyPropertyChangedEventArgs>)Delegate.Combine(read, value);
                    current = Interlocked.CompareExchange<EventHandler<DependencyPropertyChangedEventArgs>>(
                                  ref this.m_ResultChanged, updated, read);
                }
                while (current != read);
            }
            // Mirror of add using Delegate.Remove; removing a handler that is not subscribed
            // leaves the list unchanged.
            remove
            {
                EventHandler<DependencyPropertyChangedEventArgs> read;
                EventHandler<DependencyPropertyChangedEventArgs> current = this.m_ResultChanged;

                do
                {
                    read = current;
                    EventHandler<DependencyPropertyChangedEventArgs> updated =
                        (EventHandler<DependencyPropertyChangedEventArgs>)Delegate.Remove(read, value);
                    current = Interlocked.CompareExchange<EventHandler<DependencyPropertyChangedEventArgs>>(
                                  ref this.m_ResultChanged, updated, read);
                }
                while (current != read);
            }
        }

        /// <summary>
        /// Handlers of ResultChanged
        /// </summary>
        private EventHandler<DependencyPropertyChangedEventArgs> m_ResultChanged;

        #endregion

        #endregion

        #region Propriétés statiques

        #region IsInverted

        /// <summary>
        /// Propriétés statique : IsInverted
        /// Type de la propriété : bool
        /// </summary>
        public static readonly DependencyProperty IsInvertedProperty =
            DependencyProperty.Register("IsInverted", typeof(bool), typeof(ResultObject),
                new PropertyMetadata(false, OnIsInvertedChanged));

        public bool IsInverted
        {
            get { return (bool)GetValue(IsInvertedProperty); }
            set { SetValue(IsInvertedProperty, value); }
        }

        /// <summary>
        /// Every change of IsInverted recomputes, so Result flips at once instead of waiting for an
        /// input change.
        /// </summary>
        private static void OnIsInvertedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultObject = d as ResultObject;

            resultObject.ComputeResult();
        }

        #endregion

        #endregion

        #region Propriétés internes

        #region Result

        /// <summary>
        /// Passes a Result change on to the subscribers, with the dependency object as sender and
        /// the framework's change arguments unchanged.
        /// </summary>
        protected static void OnResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultObject = d as ResultObject;

            if (resultObject.m_ResultChanged != null)
                resultObject.m_ResultChanged(d, e);
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Implementations evaluate their inputs and assign Result; it is called from
        /// BooleanResultObject's constructor, from ConditionElement's property callback and when
        /// IsInverted changes.
        /// </summary>
        public abstract void ComputeResult();

        #endregion
    }
}
