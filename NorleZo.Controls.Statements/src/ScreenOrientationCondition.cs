using Graphics = Windows.Graphics;
using UI = Windows.UI;

namespace NorleZo.Controls.Statements
{
    /// <summary>
    /// Classe de condition d'orientation
    /// </summary>
    public class ScreenOrientationCondition : ConditionElement, System.IDisposable
    {
        /// <summary>
        /// Initialisation de la condition.
        /// </summary>
        public ScreenOrientationCondition() : base()
        {
        	// Outside the designer the condition follows the current view's display. In the
        	// designer no handler is attached, and ComputeResult forces the value.
        	if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled)
        	{
            	Graphics.Display.DisplayInformation display = Graphics.Display.DisplayInformation.GetForCurrentView();
            	// Each rotation recomputes Result, which then flows to any parent listening on
            	// ResultChanged. The handler stays attached until Dispose is called.
            	display.OrientationChanged += ScreenOrientationCondition_OrientationChanged;
        	}
        }
        /// <summary>
        /// Dispose de la condition.
        /// </summary>
        public void Dispose()
        {
        	if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled)
        	{
            	// Detaches the handler attached in the constructor. The same design-mode guard
            	// keeps attach and detach balanced.
            	Graphics.Display.DisplayInformation.GetForCurrentView().OrientationChanged -= ScreenOrientationCondition_OrientationChanged;
        	}
        }
        /// <summary>
        /// Réaction au changement d'orientation.
        /// </summary>
        private void ScreenOrientationCondition_OrientationChanged(Graphics.Display.DisplayInformation sender, object args)
        {
            ComputeResult();
        }

        /// <summary>
        /// Will represent the screen orientation observed when Result = True.
        /// </summary>
        public Orientations Orientation
        {
            get { return (Orientations)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// The default is IsPortrait. A change recomputes through OnPropertyChanged, except in the
        /// designer.
        /// </summary>
        public static readonly UI.Xaml.DependencyProperty OrientationProperty =
                UI.Xaml.DependencyProperty.Register("Orientation",
                                                                                 typeof(Orientations),
                                                                                 typeof(ScreenOrientationCondition),
                                                                                 new UI.Xaml.PropertyMetadata(Orientations.IsPortrait, new UI.Xaml.PropertyChangedCallback(OnPropertyChanged)));

        public enum Orientations
        {
            /// <summary>
            /// The applications view is in landscape mode with the top of the display on the right side.
            /// </summary>
            IsLandscapeNormal,
            /// <summary>
            /// The applications view is in landscape mode with the top of the display on the left side.
            /// </summary>
            IsLandscapeFlipped,
            /// <summary>
            /// The applications view is in landscape mode.
            /// </summary>
            IsLandscape,
            /// <summary>
            /// The applications view is in portrait mode with the top of the display at the top. 
            /// </summary>
            IsPortraitNormal,
            /// <summary>
            /// The applications view is in portrait mode and is inverted from the natural orientation.
            /// </summary>
            IsPortaitFlipped,
            /// <summary>
            /// The applications view is in portrait mode.
            /// </summary>
            IsPortrait,
            /// <summary>
            /// The display orientation is not specified.
            /// </summary>
            IsNone
        }

        /// <summary>
        /// Update the result
        /// </summary>
        public override void ComputeResult()
        {
            bool tempResult = false;
        	// Force le résultat à False lors du designer
        	if (Windows.ApplicationModel.DesignMode.DesignModeEnabled)
	        {
	            tempResult = false;
    	        // In the designer Result is false, or true when IsInverted is set.
    	        Result = IsInverted ? !tempResult : tempResult;
	            return;	
	        }

            Orientations orientation = Orientation;
            // The orientation is read on every call rather than cached, so the result matches the
            // display at the moment of the call.
            Graphics.Display.DisplayOrientations currentOrientation = Graphics.Display.DisplayInformation.GetForCurrentView().CurrentOrientation;

            switch (orientation)
            {
                case Orientations.IsLandscapeFlipped:
                    tempResult = (currentOrientation == Graphics.Display.DisplayOrientations.LandscapeFlipped);
                    break;
                case Orientations.IsLandscapeNormal:
                    tempResult = (currentOrientation == Graphics.Display.DisplayOrientations.Landscape);
                    break;
                // Matches either landscape variant. Any other orientation leaves tempResult false.
                case Orientations.IsLandscape:
                    switch (currentOrientation)
                    {
                        case Graphics.Display.DisplayOrientations.Landscape:
                        case Graphics.Display.DisplayOrientations.LandscapeFlipped:
                            tempResult = true;
                            break;
                    }
                    break;
                case Orientations.IsPortraitNormal:
                    tempResult = (currentOrientation == Graphics.Display.DisplayOrientations.Portrait);
                    break;
                case Orientations.IsPortaitFlipped:
                    tempResult = (currentOrientation == Graphics.Display.DisplayOrientations.PortraitFlipped);
                    break;
                // Matches either portrait variant. Any other orientation leaves tempResult false.
                case Orientations.IsPortrait:
                    switch (currentOrientation)
                    {
                        case Graphics.Display.DisplayOrientations.Portrait:
                        case Graphics.Display.DisplayOrientations.PortraitFlipped:
                            tempResult = true;
                            break;
                    }
                    break;
                case Orientations.IsNone:
                    tempResult = (currentOrientation == Graphics.Display.DisplayOrientations.None);
                    break;
                // Reached only with a value cast from outside the enum.
                default:
                    throw new System.Exception("ScreenOrientation: Opérateur non géré !");
            }

            // IsInverted is applied last, so it negates whichever test the Orientation selected.
            if (!IsInverted)
            {
                Result = tempResult;
            }
            else
            {
                Result = !tempResult;
            }
        }
    }
}
