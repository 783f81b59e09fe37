/*
 * Tests the PointerBehaviors drag on FrameworkElements shown in the window, with pointer input
 * simulated by the host: the translation a drag leaves, its restore by position key after a host
 * reset, and the refusal of a scaling render transform.
 */
using System;
using System.IO;
using Behaviors;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using WindowsStandIn;
using Xunit;

namespace Ixlevia.Tests
{
    public class BehaviorsTests
    {
        private static FrameworkElement Draggable(string key)
        {
            var element = new FrameworkElement();
            PointerBehaviors.SetDragPositionKey(element, key);
            PointerBehaviors.SetDrag(element, true);
            Window.Current.Content = element;
            return element;
        }

        [Fact]
        public void Drag_moves_the_element_and_restores_the_saved_position()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            Host.Reset(root);
            var element = Draggable("Graph");
            Host.Press(element, 10, 10);
            Host.Move(element, 15, 12);
            Host.Move(element, 20, 12);
            Host.Release(element, 20, 12);
            // Moves from (10,10) to (20,12) give a translation of (10,2), and this move after
            // release changes nothing.
            Host.Move(element, 40, 40);

            var moved = (CompositeTransform)element.RenderTransform;
            Assert.Equal((10.0, 2.0), (moved.TranslateX, moved.TranslateY));

            // Resetting with the same root keeps the app data, so the same key gets its saved
            // position back while a new key starts at (0,0).
            Host.Reset(root);
            var restored = (CompositeTransform)Draggable("Graph").RenderTransform;
            Assert.Equal((10.0, 2.0), (restored.TranslateX, restored.TranslateY));
            var other = (CompositeTransform)Draggable("Other").RenderTransform;
            Assert.Equal((0.0, 0.0), (other.TranslateX, other.TranslateY));
        }

        [Fact]
        public void Drag_refuses_another_render_transform()
        {
            Host.Reset(Directory.CreateTempSubdirectory().FullName);
            var element = new FrameworkElement { RenderTransform = new MatrixTransform { Matrix = new Matrix(2, 0, 0, 2, 0, 0) } };
            PointerBehaviors.SetDrag(element, true);

            // The refusal surfaces in this assignment because the stub raises Loaded inside the
            // Window.Content setter.
            var error = Assert.ThrowsAny<Exception>(() => Window.Current.Content = element);
            Assert.Equal("BehaviorsException", error.GetType().Name);
        }
    }
}
