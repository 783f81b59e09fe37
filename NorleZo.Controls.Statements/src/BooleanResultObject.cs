/*
 * Holds a bool Result as a dependency property whose changes are passed on to ResultObject's
 * ResultChanged event, and evaluates the condition once during construction.
 */
using Windows.UI.Xaml;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Enregistrement renvoyant un résultat boléen.
    /// </summary>
    public abstract class BooleanResultObject : ResultObject
    {
        public BooleanResultObject()
        {
            // Runs the derived ComputeResult before any derived constructor body, so the first
            // result uses the registered default property values.
            ComputeResult();
        }

        #region Propriétés statiques

        #region Result

        /// <summary>
        /// Propriétés statique : Result
        /// Type de la propriété : bool
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result", typeof (bool), typeof (BooleanResultObject),
                new PropertyMetadata(false, new PropertyChangedCallback(ResultObject.OnResultChanged)));

        public bool Result
        {
            get { return (bool)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        #endregion

        #endregion
    }
}
