// Stand-in for Windows.UI.Xaml: dependency properties, bindings, elements, pages, frame, window and application.
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public class ApplicationInitializationCallbackParams { }
    public class RoutedEventArgs : EventArgs { }
    public sealed class RoutedEvent { internal RoutedEvent(string name) => Name = name; internal string Name { get; } }
    public enum ApplicationTheme { Light, Dark }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }
        public object DefaultValue { get; }
        public PropertyChangedCallback PropertyChangedCallback { get; }
    }

    public sealed class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }
        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public sealed class DependencyProperty
    {
        private static readonly List<DependencyProperty> Registered = new List<DependencyProperty>();

        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            Metadata = metadata;
        }

        internal string Name { get; }
        internal Type PropertyType { get; }
        internal Type OwnerType { get; }
        internal PropertyMetadata Metadata { get; }

        internal object DefaultValue => Metadata?.DefaultValue
            ?? (PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null);

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            var property = new DependencyProperty(name, propertyType, ownerType, typeMetadata);
            lock (Registered) Registered.Add(property);
            return property;
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
            => Register(name, propertyType, ownerType, defaultMetadata);

        /// <summary>The property of that name that the type or one of its bases registers, or null.</summary>
        internal static DependencyProperty Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                // Registers the type's properties, which a lazily initialized type has not done yet.
                global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                lock (Registered)
                    foreach (var property in Registered)
                        if (property.OwnerType == type && property.Name == name)
                            return property;
            }
            return null;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();
        internal event Action<DependencyProperty> ValueChanged;

        public object GetValue(DependencyProperty dp)
            => _values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;

        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            _values[dp] = value;
            if (Equals(oldValue, value))
                return;
            dp.Metadata?.PropertyChangedCallback?.Invoke(this, new DependencyPropertyChangedEventArgs(dp, oldValue, value));
            ValueChanged?.Invoke(dp);
        }
    }

    public class DependencyObjectCollection : DependencyObject, IObservableVector<DependencyObject>
    {
        private readonly List<DependencyObject> _items = new List<DependencyObject>();

        public event VectorChangedEventHandler<DependencyObject> VectorChanged;

        public DependencyObject this[int index]
        {
            get => _items[index];
            set { _items[index] = value; Raise(CollectionChange.ItemChanged, index); }
        }
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        public void Add(DependencyObject item) => Insert(_items.Count, item);
        public void Insert(int index, DependencyObject item) { _items.Insert(index, item); Raise(CollectionChange.ItemInserted, index); }
        public void RemoveAt(int index) { _items.RemoveAt(index); Raise(CollectionChange.ItemRemoved, index); }
        public bool Remove(DependencyObject item)
        {
            int index = _items.IndexOf(item);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }
        public void Clear() { _items.Clear(); Raise(CollectionChange.Reset, 0); }
        public bool Contains(DependencyObject item) => _items.Contains(item);
        public int IndexOf(DependencyObject item) => _items.IndexOf(item);
        public void CopyTo(DependencyObject[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public IEnumerator<DependencyObject> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        private void Raise(CollectionChange change, int index)
            => VectorChanged?.Invoke(this, new VectorChangedEventArgs { CollectionChange = change, Index = (uint)index });

        private sealed class VectorChangedEventArgs : IVectorChangedEventArgs
        {
            public CollectionChange CollectionChange { get; set; }
            public uint Index { get; set; }
        }
    }

    public class UIElement : DependencyObject
    {
        public static RoutedEvent PointerPressedEvent { get; } = new RoutedEvent("PointerPressed");
        public static RoutedEvent PointerMovedEvent { get; } = new RoutedEvent("PointerMoved");
        public static RoutedEvent PointerReleasedEvent { get; } = new RoutedEvent("PointerReleased");

        public static readonly DependencyProperty RenderTransformProperty =
            DependencyProperty.Register("RenderTransform", typeof(Transform), typeof(UIElement), new PropertyMetadata(null));

        private readonly List<(RoutedEvent Event, Delegate Handler)> _handlers = new List<(RoutedEvent, Delegate)>();

        public UIElement() => RenderTransform = new MatrixTransform { Matrix = Matrix.Identity };

        public Transform RenderTransform
        {
            get => (Transform)GetValue(RenderTransformProperty);
            set => SetValue(RenderTransformProperty, value);
        }

        internal Pointer CapturedPointer { get; private set; }

        /// <summary>
        /// Stores the handler whatever handledEventsToo says, and RaiseEvent never checks Handled,
        /// so every handler runs; in UWP a handler added with handledEventsToo false is skipped
        /// once an earlier handler marks the event handled.
        /// </summary>
        public void AddHandler(RoutedEvent routedEvent, object handler, bool handledEventsToo)
            => _handlers.Add((routedEvent, (Delegate)handler));

        public bool CapturePointer(Pointer value)
        {
            // Capture here always succeeds and nothing raises PointerCaptureLost, whereas UWP can
            // refuse capture and return false.
            CapturedPointer = value;
            return true;
        }

        public void ReleasePointerCapture(Pointer value)
        {
            if (CapturedPointer == value)
                CapturedPointer = null;
        }

        /// <summary>
        /// Only this element's own handlers run; unlike UWP, the event does not bubble up to parent
        /// elements.
        /// </summary>
        internal void RaiseEvent(RoutedEvent routedEvent, RoutedEventArgs args)
        {
            foreach (var (evt, handler) in _handlers.ToArray())
                if (evt == routedEvent)
                    handler.DynamicInvoke(this, args);
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), new PropertyMetadata(null));

        private readonly Dictionary<DependencyProperty, Action> _bindings = new Dictionary<DependencyProperty, Action>();

        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }

        /// <summary>One-way binding of the target property to the source's dependency property named by the path.</summary>
        public void SetBinding(DependencyProperty dp, Data.Binding binding)
        {
            if (_bindings.TryGetValue(dp, out var unbind))
                unbind();
            // A binding without a Source, or whose path names no dependency property of the
            // source, resets the target to its default. UWP would instead bind to the DataContext
            // when Source is unset, and it can also bind to plain properties that raise change
            // notification.
            var source = binding.Source as DependencyObject;
            var sourceProperty = source == null ? null : DependencyProperty.Find(source.GetType(), binding.Path?.Path);
            if (sourceProperty == null)
            {
                _bindings.Remove(dp);
                SetValue(dp, dp.DefaultValue);
                return;
            }
            Action<DependencyProperty> onChanged = changed =>
            {
                if (changed == sourceProperty)
                    SetValue(dp, source.GetValue(sourceProperty));
            };
            source.ValueChanged += onChanged;
            _bindings[dp] = () => source.ValueChanged -= onChanged;
            SetValue(dp, source.GetValue(sourceProperty));
        }

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public sealed class Window
    {
        private static Window _current;
        private UIElement _content;

        public static Window Current => _current ??= new Window();

        public UIElement Content
        {
            get => _content;
            set
            {
                // Loaded is raised at once, inside this setter, while UWP raises it later once the
                // element joins the live tree; a Loaded handler that throws therefore throws out
                // of this assignment.
                _content = value;
                (value as FrameworkElement)?.RaiseLoaded();
            }
        }

        public void Activate() => WindowsStandIn.Host.Record("Window activated");

        internal static void Reset() => _current = null;
    }

    public class Application
    {
        public Application() => Current = this;

        public static Application Current { get; private set; }

        public ApplicationTheme RequestedTheme { get; set; } = ApplicationTheme.Light;

        protected virtual void OnLaunched(ApplicationModel.Activation.LaunchActivatedEventArgs args) { }

        /// <summary>Creates the app on the UI thread, launches it and runs its work until it is idle.</summary>
        public static void Start(ApplicationInitializationCallback callback)
            => WindowsStandIn.Host.Run(() =>
            {
                callback(new ApplicationInitializationCallbackParams());
                Current.OnLaunched(new ApplicationModel.Activation.LaunchActivatedEventArgs());
            });
    }
}

namespace Windows.ApplicationModel.Activation
{
    public sealed class LaunchActivatedEventArgs
    {
        /// <summary>
        /// Always empty here, while UWP passes the launch arguments given to the app.
        /// </summary>
        public string Arguments { get; } = string.Empty;
    }
}

namespace Windows.UI.Xaml.Data
{
    public class Binding
    {
        public object Source { get; set; }
        public PropertyPath Path { get; set; }
    }
}

namespace Windows.UI.Xaml
{
    public sealed class PropertyPath
    {
        public PropertyPath(string path) => Path = path;
        public string Path { get; }
    }
}

namespace Windows.UI.Xaml.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name;
    }
}

namespace Windows.UI.Xaml.Media
{
    public struct Matrix : IEquatable<Matrix>
    {
        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = offsetX; OffsetY = offsetY;
        }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public static Matrix Identity => new Matrix(1, 0, 0, 1, 0, 0);
        public bool Equals(Matrix other) => M11 == other.M11 && M12 == other.M12 && M21 == other.M21 && M22 == other.M22 && OffsetX == other.OffsetX && OffsetY == other.OffsetY;
        public override bool Equals(object obj) => obj is Matrix other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(M11, M12, M21, M22, OffsetX, OffsetY);
        public static bool operator ==(Matrix a, Matrix b) => a.Equals(b);
        public static bool operator !=(Matrix a, Matrix b) => !a.Equals(b);
    }

    public class Transform : DependencyObject
    {
        internal virtual Point Offset => new Point();
    }

    public sealed class MatrixTransform : Transform
    {
        public Matrix Matrix { get; set; }
        internal override Point Offset => new Point(Matrix.OffsetX, Matrix.OffsetY);
    }

    public sealed class CompositeTransform : Transform
    {
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
        internal override Point Offset => new Point(TranslateX, TranslateY);
    }

    public class ImageSource : DependencyObject { }
}

namespace Windows.UI.Xaml.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) => UriSource = uriSource;
        public Uri UriSource { get; set; }
    }
}

namespace Windows.UI.Input
{
    public sealed class PointerPoint
    {
        internal PointerPoint(Point position) => Position = position;
        public Point Position { get; }
    }
}

namespace Windows.UI.Xaml.Input
{
    public delegate void PointerEventHandler(object sender, PointerRoutedEventArgs e);

    public sealed class Pointer
    {
        internal Pointer(uint id) => PointerId = id;
        public uint PointerId { get; }
    }

    public sealed class PointerRoutedEventArgs : RoutedEventArgs
    {
        private readonly Point _windowPoint;

        internal PointerRoutedEventArgs(Pointer pointer, Point windowPoint)
        {
            Pointer = pointer;
            _windowPoint = windowPoint;
        }

        public Pointer Pointer { get; }
        public bool Handled { get; set; }

        /// <summary>The window point less the element's translation, as on screen.</summary>
        public Windows.UI.Input.PointerPoint GetCurrentPoint(UIElement relativeTo)
        {
            // Only the transform's translation is taken away, ignoring scale, rotation and the
            // element's layout position, which UWP also accounts for. For example, window point
            // (30,20) with TranslateX 10 and TranslateY 2 gives (20,18), and a plain Transform
            // counts as offset (0,0).
            Point offset = relativeTo?.RenderTransform?.Offset ?? new Point();
            return new Windows.UI.Input.PointerPoint(new Point(_windowPoint.X - offset.X, _windowPoint.Y - offset.Y));
        }
    }
}

namespace Windows.UI.Xaml.Navigation
{
    public enum NavigationCacheMode { Disabled, Required, Enabled }

    public sealed class NavigationEventArgs
    {
        internal NavigationEventArgs(object parameter, Type sourcePageType)
        {
            Parameter = parameter;
            SourcePageType = sourcePageType;
        }
        public object Parameter { get; }
        public Type SourcePageType { get; }
    }
}

namespace Windows.UI.Xaml.Controls
{
    using Windows.UI.Xaml.Navigation;

    public interface INavigate
    {
        bool Navigate(Type sourcePageType);
    }

    public class ContentControl : FrameworkElement
    {
        public static DependencyProperty ContentProperty { get; } =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(null));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }

    public class UserControl : FrameworkElement { }

    public class Page : UserControl
    {
        public Frame Frame { get; internal set; }
        public NavigationCacheMode NavigationCacheMode { get; set; }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class Frame : ContentControl, INavigate
    {
        private readonly Dictionary<Type, Page> _cache = new Dictionary<Type, Page>();

        public bool Navigate(Type sourcePageType) => Navigate(sourcePageType, null);

        /// <summary>Leaves the shown page, shows the new one (one instance a type where the page asks to be cached), then raises its Loaded.</summary>
        public bool Navigate(Type sourcePageType, object parameter)
        {
            WindowsStandIn.Host.Add(WindowsStandIn.Host.Navigations, sourcePageType.Name, "Navigate: " + sourcePageType.Name);
            (Content as Page)?.OnNavigatedFrom(new NavigationEventArgs(parameter, sourcePageType));
            // Any page whose NavigationCacheMode is not Disabled is kept and reused without limit,
            // while UWP keeps Enabled pages only up to the frame's CacheSize. There is also no
            // back stack and no OnNavigatingFrom cancellation, so Navigate always returns true.
            if (!_cache.TryGetValue(sourcePageType, out var page))
            {
                page = (Page)Activator.CreateInstance(sourcePageType);
                if (page.NavigationCacheMode != NavigationCacheMode.Disabled)
                    _cache[sourcePageType] = page;
            }
            page.Frame = this;
            Content = page;
            page.OnNavigatedTo(new NavigationEventArgs(parameter, sourcePageType));
            page.RaiseLoaded();
            return true;
        }
    }
}
