// The stand-in host's control surface: the UI thread, what the shell recorded, and the device input that tests and examples give.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pointer = Windows.UI.Xaml.Input.Pointer;
using System.Threading;
using Windows.ApplicationModel.Background;
using Windows.ApplicationModel.Calls.Background;
using Windows.ApplicationModel.Calls.Provider;
using Windows.ApplicationModel.Chat;
using Windows.ApplicationModel.Email;
using Windows.Devices.Geolocation;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace WindowsStandIn
{
    public static class Host
    {
        private static readonly Pointer Mouse = new Pointer(1);
        private static UiContext _ui = new UiContext();

        private static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(30);

        public static List<string> Log { get; } = new List<string>();
        public static List<string> Navigations { get; } = new List<string>();
        public static List<MessageDialog> Dialogs { get; } = new List<MessageDialog>();
        public static List<EmailMessage> Emails { get; } = new List<EmailMessage>();
        public static List<ChatMessage> SmsMessages { get; } = new List<ChatMessage>();
        public static List<(string Number, string Name)> PhoneCalls { get; } = new List<(string, string)>();
        public static List<Uri> LaunchedUris { get; } = new List<Uri>();
        public static List<(Guid RequestId, PhoneCallOrigin Origin)> CallOrigins { get; } = new List<(Guid, PhoneCallOrigin)>();

        /// <summary>What RequestAccessAsync answers.</summary>
        public static BackgroundAccessStatus BackgroundAccess { get; set; } = BackgroundAccessStatus.AlwaysAllowed;

        /// <summary>Whether a local user is signed in, whom User.FindAllAsync finds (default: yes).</summary>
        public static bool SignedInUser { get; set; } = true;

        /// <summary>The device's position (default: Linz).</summary>
        public static BasicGeoposition Position { get; set; } = DefaultPosition;

        private static BasicGeoposition DefaultPosition => new BasicGeoposition { Latitude = 48.3069, Longitude = 14.2858 };

        public static DisplayOrientations Orientation
        {
            get => DisplayInformation.GetForCurrentView().CurrentOrientation;
            set => DisplayInformation.GetForCurrentView().SetOrientation(value);
        }

        /// <summary>Starts anew with app data under the given folder.</summary>
        public static void Reset(string appDataRoot)
        {
            _ui = new UiContext();
            Windows.Storage.ApplicationData.Reset(appDataRoot);
            Window.Reset();
            DisplayInformation.Reset();
            Windows.UI.Core.SystemNavigationManager.Reset();
            Windows.Phone.UI.Input.HardwareButtons.Reset();
            BackgroundTaskRegistration.Reset();
            Windows.Globalization.ApplicationLanguages.PrimaryLanguageOverride = string.Empty;
            BackgroundAccess = BackgroundAccessStatus.AlwaysAllowed;
            SignedInUser = true;
            Position = DefaultPosition;
            foreach (var list in new System.Collections.IList[] { Log, Navigations, Dialogs, Emails, SmsMessages, PhoneCalls, LaunchedUris, CallOrigins })
                list.Clear();
        }

        /// <summary>Runs the action on the UI thread, then the work it queued, until the app is idle.</summary>
        public static void Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_ui);
            try
            {
                action();
                _ui.RunUntilIdle(IdleTimeout);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>The hardware back button, then the system back request when the first was left unhandled.</summary>
        public static void PressBack() => Run(() =>
        {
            if (!Windows.Phone.UI.Input.HardwareButtons.RaiseBackPressed())
                Windows.UI.Core.SystemNavigationManager.GetForCurrentView().RaiseBackRequested();
        });

        public static void Press(UIElement element, double x, double y) => SendPointer(element, UIElement.PointerPressedEvent, x, y);
        public static void Move(UIElement element, double x, double y) => SendPointer(element, UIElement.PointerMovedEvent, x, y);
        public static void Release(UIElement element, double x, double y) => SendPointer(element, UIElement.PointerReleasedEvent, x, y);

        private static void SendPointer(UIElement element, RoutedEvent routedEvent, double x, double y)
            => Run(() => element.RaiseEvent(routedEvent, new PointerRoutedEventArgs(Mouse, new Point(x, y))));

        /// <summary>Runs each registered phone-trigger task for an incoming call and returns the call origin that it set, or null.</summary>
        public static PhoneCallOrigin IncomingCall(string number)
        {
            var declared = Windows.ApplicationModel.Package.Manifest?.Descendants()
                .Where(e => e.Name.LocalName == "Extension").Select(e => (string)e.Attribute("EntryPoint")).ToList() ?? new List<string>();
            var details = new PhoneCallOriginDataRequestTriggerDetails(Guid.NewGuid(), number);
            foreach (var registration in BackgroundTaskRegistration.AllTasks.Values.Cast<BackgroundTaskRegistration>().ToList())
            {
                if (!(registration.Trigger is PhoneTrigger) || !declared.Contains(registration.TaskEntryPoint))
                    continue;
                var task = (IBackgroundTask)Activator.CreateInstance(FindType(registration.TaskEntryPoint));
                var instance = new BackgroundTaskInstance(details);
                Run(() => task.Run(instance));
                if (instance.Deferral != null && !instance.Deferral.IsCompleted)
                    throw new TimeoutException(registration.TaskEntryPoint + " did not complete its deferral.");
            }
            return CallOrigins.LastOrDefault(o => o.RequestId == details.RequestId).Origin;
        }

        /// <summary>The type of that name, from the loaded assemblies or the one named by its namespace.</summary>
        private static Type FindType(string fullName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            for (string name = fullName; type == null && name.Contains('.');)
            {
                name = name.Substring(0, name.LastIndexOf('.'));
                try { type = Assembly.Load(name).GetType(fullName); } catch (System.IO.FileNotFoundException) { }
            }
            return type ?? throw new TypeLoadException(fullName);
        }

        internal static void Record(string line)
        {
            lock (Log) Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Add<T>(List<T> list, T item, string line)
        {
            lock (list) list.Add(item);
            Record(line);
        }

        /// <summary>A single-threaded context that counts the async void methods still running.</summary>
        private sealed class UiContext : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private int _operations;

            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            public override void OperationStarted() => Interlocked.Increment(ref _operations);
            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref _operations);
                Post(_ => { }, null);
            }

            public void RunUntilIdle(TimeSpan timeout)
            {
                DateTime deadline = DateTime.UtcNow + timeout;
                while (true)
                {
                    if (_queue.TryTake(out var item))
                    {
                        item.Callback(item.State);
                        continue;
                    }
                    if (Volatile.Read(ref _operations) == 0)
                        return;
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !_queue.TryTake(out item, left))
                        throw new TimeoutException("The app did not get idle.");
                    item.Callback(item.State);
                }
            }
        }
    }
}
