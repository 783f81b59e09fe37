using System;
using System.Linq;
using Windows.Foundation;
using Windows.System.Profile;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace Behaviors
{
    /// <summary>
    /// Hosts the Drag and DragPositionKey attached properties; one instance per dragged element
    /// holds that element's drag state.
    /// </summary>
    public class PointerBehaviors : DependencyObject
	{
        /// <summary>
        /// The DragPositionKey is used to retrieve the last move position.
        /// Positions are stored in the local settings container "MouseDragBehavior".
        /// </summary>
        public static readonly DependencyProperty DragPositionKeyProperty = DependencyProperty.RegisterAttached("DragPositionKey", typeof (string), typeof(PointerBehaviors), new PropertyMetadata(null));

        /// <summary>
        /// Used to retrieve the last move position if any
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
	    public static string GetDragPositionKey(DependencyObject obj)
        {
	        return (string) obj.GetValue(DragPositionKeyProperty);
	    }

        /// <summary>
        /// Use this to set a unique drag position key, for instance: PointerBehaviors.SetDragPositionKey(MainPage.DHT22GraphInstance, "DHT22GraphPosition");
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetDragPositionKey(DependencyObject obj, string value)
        {
	        obj.SetValue(DragPositionKeyProperty, value);
	    }
        /// <summary>
        /// This is the dependency property that all the other stuff comes from, 
        /// use: PointerBehaviors.SetDrag(the FrameworkElement should be dragged around, true) in the constructor
        /// </summary>
        public static readonly DependencyProperty DragProperty = DependencyProperty.RegisterAttached("Drag", typeof(bool), typeof(PointerBehaviors), new PropertyMetadata(false, DragChanged));

        /// <summary>
        /// Used to get the current state of the dependency property
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
		public static bool GetDrag(DependencyObject obj)
		{
			return (bool)obj.GetValue(DragProperty);
		}

        /// <summary>
        /// Used to set the dependency property, should be called in the constructor
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
		public static void SetDrag(DependencyObject obj, bool value)
		{
			obj.SetValue(DragProperty, value);
		}

        /// <summary>
        /// Press position in the dragged element's own coordinates, kept for the whole drag.
        /// </summary>
        protected Point _pntDragMouseDown;
        /// <summary>
        /// True only between a press on an element with Drag set and the next release.
        /// </summary>
        protected bool _bDragMovingFlag = false;
        private CompositeTransform _ct;

        /// <summary>
        /// Wiring up the dependency property and initialize the control
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private static void DragChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement c = target as FrameworkElement;
		    if (c == null) return;

		    // Only a change to true wires anything up. Setting Drag back to false leaves the
		    // handlers attached, but the pressed handler re-checks Drag, so no new drag starts.
		    if (!(bool) e.NewValue) return;

		    // A separate instance per element, so elements never share press point, flag or
		    // transform.
		    PointerBehaviors mousies = new PointerBehaviors();
		    RoutedEventHandler loaded = null;
		    loaded = (ss, ee) =>
		    {
		        mousies.ControlDragInfrastructure(ss as FrameworkElement);
		        // Wired once: a later load of the same element must not add the handlers again.
		        c.Loaded -= loaded;
		    };
		    c.Loaded += loaded;
		}

        /// <summary>
        /// Put all of the pointer control handler wire-ups in here so it gets done
        /// once for the dragged control
        /// </summary>
        /// <param name="draggedFWE">FrameworkElement that needs dragging</param>
        private void ControlDragInfrastructure(FrameworkElement draggedFWE)
        {
            if (draggedFWE == null) return;

            //Note that we COULD just check for the Identity-type matrix here, because of the way the WOS constructs
            //the null/identity matrix in the AR. However, we're going to check for the composite and add that transformation
            //instead as the runtime default.  
            if (draggedFWE.RenderTransform is MatrixTransform && (draggedFWE.RenderTransform as MatrixTransform).Matrix == Matrix.Identity)
                draggedFWE.RenderTransform = _ct = new CompositeTransform();
            else if (draggedFWE.RenderTransform is  CompositeTransform)
                _ct = draggedFWE.RenderTransform as CompositeTransform;
            else
                throw new BehaviorsException("Dragged control RenderTransform should be Matrix.Identity (the default) or CompositeTransform, we found " + draggedFWE.RenderTransform.GetType().FullName + " instead.");
            #region MouseEvents
            // Passing true also delivers events that child controls already marked handled, so
            // dragging still works when pressing on a button or similar.
            draggedFWE.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(DraggedControl_PointerPressed), true);
            draggedFWE.AddHandler(UIElement.PointerMovedEvent, new PointerEventHandler(DraggedControl_PointerMoved), true);
            draggedFWE.AddHandler(UIElement.PointerReleasedEvent,	new PointerEventHandler(DraggedControl_PointerReleased), true);
            #endregion
            #region SettingsStoreInit
            // Must run after the CompositeTransform is in place, because restoring casts
            // RenderTransform to it.
            LeesSettingLocation(draggedFWE);
            #endregion
        }

        #region Mouse methods
        private void DraggedControl_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Only a release that ends a started drag writes settings; a stray release saves
            // nothing.
            if (_bDragMovingFlag)
                SaveLocation(sender as FrameworkElement);
            _bDragMovingFlag = false;
            var uie = sender as UIElement;
            // Releases the capture taken in the pressed handler.
            uie.ReleasePointerCapture(e.Pointer);
        }

        /// <summary>
        /// Saves the current location of a dragged FrameworkElement.
        /// </summary>
        /// <param name="fwe"></param>
        private static void SaveLocation(FrameworkElement fwe)
        {
            if (fwe == null) return;

            #region Store new settings in Settings Store
            SchrijfSettingLocation(fwe);
            #endregion
        }

        /// <summary>
        /// Store a location
        /// </summary>
        /// <param name="fwe">FrameworkElement whose location will be written down, 
        /// note that DragPositionKey should be set for that to happen</param>
        private static void SchrijfSettingLocation(FrameworkElement fwe)
        {
            string dragPositionKey = (string) fwe.GetValue(DragPositionKeyProperty);
            // Without a key the element still drags but its position is never stored.
            if (dragPositionKey == null) return;

            string containerName = "MouseDragBehavior";
            var localSettings = Windows.Storage.ApplicationData.Current.LocalSettings;
            var settingsStore = localSettings.CreateContainer(containerName, Windows.Storage.ApplicationDataCreateDisposition.Always);

            // For key "Graph" this writes "Graph.X" and "Graph.Y" as doubles into the
            // "MouseDragBehavior" container.
            settingsStore.Values[dragPositionKey + ".X"] = (fwe.RenderTransform as CompositeTransform).TranslateX;
            settingsStore.Values[dragPositionKey + ".Y"] = (fwe.RenderTransform as CompositeTransform).TranslateY;
        }

        /// <summary>
        /// Read out the last stored location and move the FWE back there
        /// </summary>
        /// <param name="fwe"></param>
        private static void LeesSettingLocation(FrameworkElement fwe)
        {
            var dragPositionKey = (string) fwe.GetValue(DragPositionKeyProperty);
            if (dragPositionKey == null) return;
            
            string containerName = "MouseDragBehavior";
            var localSettings = Windows.Storage.ApplicationData.Current.LocalSettings;
            var settingsStore = localSettings.CreateContainer(containerName,
                Windows.Storage.ApplicationDataCreateDisposition.Always);

            // Each axis is restored on its own; a missing entry leaves that translation unchanged.
            // Stored values must be doubles for the cast.
            if (settingsStore.Values.Keys.Contains(dragPositionKey + ".X"))
                (fwe.RenderTransform as CompositeTransform).TranslateX = (double) settingsStore.Values[dragPositionKey + ".X"];
            if (settingsStore.Values.Keys.Contains(dragPositionKey + ".Y"))
                (fwe.RenderTransform as CompositeTransform).TranslateY = (double) settingsStore.Values[dragPositionKey + ".Y"];
        }


        private void DraggedControl_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (!_bDragMovingFlag) return;

            var pntMove = e.GetCurrentPoint(sender as UIElement).Position;
            // The position is relative to the element, which already includes the translation.
            // After moving by the delta the pointer sits at the press point again, so each move
            // adds only the new distance. Example: press at (10,10), pointer at (15,10) gives
            // TranslateX +5.
            double deltaX = pntMove.X - _pntDragMouseDown.X;
            double deltaY = pntMove.Y - _pntDragMouseDown.Y;

            _ct.TranslateX += deltaX;
            _ct.TranslateY += deltaY;
        }

        private void DraggedControl_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Re-checked on every press so that Drag set to false stops further drags.
            if (!(bool)(sender as UIElement).GetValue(DragProperty)) return;
            
            UIElement pui = (UIElement)sender;

            // Capture keeps move and release events coming when a fast pointer leaves the element.
            pui.CapturePointer(e.Pointer);
            _pntDragMouseDown = e.GetCurrentPoint(sender as UIElement).Position;
            _bDragMovingFlag = true;
        }
        #endregion



    }
}
