/*
 * Statement is a ContentControl that shows the Result of its ResultObject as its Content through a
 * data binding. Setting ResultObject or ShowResult rebuilds the binding through
 * BindResultToContent. Setting ResultObject also asks the new object to compute its result once,
 * so the content has a value right away. When ResultObject is null or ShowResult is false, a
 * binding made earlier is replaced by one to a FakeProperty path on the Statement itself.
 */
using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Container for Logical and Conditional block
    /// </summary>
    [UI.Xaml.Markup.ContentPropertyAttribute(Name = "ResultObject")]
    public class Statement : UI.Xaml.Controls.ContentControl
    {
        /// <summary>
        /// Object that contains the logical and/or conditionnal test
        /// </summary>
        public ObjectResultObject ResultObject
        {
            get { return (ObjectResultObject)GetValue(ResultObjectProperty); }
            set { SetValue(ResultObjectProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ResultObjectProperty =
                UI.Xaml.DependencyProperty.Register("ResultObject",
                                                    typeof(ObjectResultObject),
                                                    typeof(Statement),
                                                    new UI.Xaml.PropertyMetadata(null, OnResultObjectChanged));

        /// <summary>
        /// Creation d'une binding si l'objet est de type IF.
        /// </summary>
        /// <param name="d">Statement</param>
        /// <param name="e">arguments</param>
        private static void OnResultObjectChanged(UI.Xaml.DependencyObject d, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            Statement state = d as Statement;
            // The binding is set up before ComputeResult is called, so the Result the new object
            // computes is passed straight to Content.
            state.BindResultToContent();

            // The old object is not touched, and a null new value skips the computation.
            ObjectResultObject conditionalObject = e.NewValue as ObjectResultObject;
            if (conditionalObject != null)
            {
                conditionalObject.ComputeResult();
            }
        }

        /// <summary>
        /// Set once a binding to Result has been made, and never cleared. BindResultToContent only
        /// replaces a binding when this flag is set, so Content assigned directly is otherwise left
        /// alone.
        /// </summary>
        private bool IsAlreadyUseSetBinding;
        /// <summary>
        /// A binding on the content if the ResultObject is not null
        /// </summary>
        public bool ShowResult
        {
            get { return (bool)GetValue(ShowResultProperty); }
            set { SetValue(ShowResultProperty, value); }
        }

        public static readonly UI.Xaml.DependencyProperty ShowResultProperty =
                UI.Xaml.DependencyProperty.Register("ShowResult",
                                                    typeof(bool),
                                                    typeof(Statement),
                                                    new UI.Xaml.PropertyMetadata(true, OnShowResultChanged));

        /// <summary>
        /// Toggling ShowResult rebuilds or drops the Result binding without recomputing the result.
        /// </summary>
        private static void OnShowResultChanged(UI.Xaml.DependencyObject d, UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            Statement state = d as Statement;
            state.BindResultToContent();
        }

        /// <summary>
        /// Create a binding from resultobject to Content
        /// </summary>
        private void BindResultToContent()
        {
            // For example, a ResultObject with ShowResult true binds Content to its Result;
            // setting ShowResult to false then takes the else branch.
            if (ResultObject != null && ShowResult)
            {
                UI.Xaml.Data.Binding binding = new UI.Xaml.Data.Binding();
                binding.Path = new UI.Xaml.PropertyPath("Result");
                binding.Source = ResultObject;
                SetBinding(UI.Xaml.Controls.ContentControl.ContentProperty, binding);
                IsAlreadyUseSetBinding = true;
            }
            else
            {
                if (IsAlreadyUseSetBinding)
                {
                    // Binding to FakeProperty on this control stops Content from following the old
                    // ResultObject.
                    UI.Xaml.Data.Binding binding = new UI.Xaml.Data.Binding();
                    binding.Path = new UI.Xaml.PropertyPath("FakeProperty");
                    binding.Source = this;
                    SetBinding(UI.Xaml.Controls.ContentControl.ContentProperty, binding);
                }
            }
        }
    }
}
