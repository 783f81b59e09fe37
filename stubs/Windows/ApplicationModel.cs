// Stand-in for Windows.ApplicationModel: package identity, resources, languages, background tasks, calls, SMS and e-mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.ApplicationModel.Calls.Background;
using Windows.Storage;
using Windows.Storage.Streams;
using WindowsStandIn;

namespace Windows.ApplicationModel
{
    public static class DesignMode
    {
        /// <summary>
        /// Always false here, whereas the real property is true while the code runs inside the XAML
        /// designer.
        /// </summary>
        public static bool DesignModeEnabled => false;
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public sealed class PackageId
    {
        internal PackageId(string name, PackageVersion version)
        {
            Name = name;
            Version = version;
        }
        public string Name { get; }
        public PackageVersion Version { get; }
    }

    /// <summary>The app's package, read from the Package.appxmanifest beside the app.</summary>
    public sealed class Package
    {
        private static Package _current;

        /// <summary>
        /// Without a manifest beside the app, the name is the process's friendly name and the
        /// version is 0.0.0.0. The real Package.Current throws for a process that has no package
        /// identity.
        /// </summary>
        private Package()
        {
            string name = AppDomain.CurrentDomain.FriendlyName;
            var version = new PackageVersion();
            if (Manifest != null)
            {
                var identity = Manifest.Descendants().First(e => e.Name.LocalName == "Identity");
                name = (string)identity.Attribute("Name");
                ushort[] parts = ((string)identity.Attribute("Version")).Split('.').Select(ushort.Parse).ToArray();
                version = new PackageVersion { Major = parts[0], Minor = parts[1], Build = parts[2], Revision = parts[3] };
            }
            Id = new PackageId(name, version);
        }

        private static readonly string ManifestPath = Path.Combine(AppContext.BaseDirectory, "Package.appxmanifest");

        /// <summary>The manifest beside the app, read once; null where there is none.</summary>
        internal static XDocument Manifest { get; } = File.Exists(ManifestPath) ? XDocument.Load(ManifestPath) : null;

        public static Package Current => _current ??= new Package();
        public PackageId Id { get; }
        public StorageFolder InstalledLocation => StorageFolder.Create(AppContext.BaseDirectory);
    }
}

namespace Windows.ApplicationModel.Resources
{
    /// <summary>Reads Strings/&lt;language&gt;/Resources.resw in the app's folder.</summary>
    public sealed class ResourceLoader
    {
        public static ResourceLoader GetForViewIndependentUse() => new ResourceLoader();

        public string GetString(string resource)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Strings");
            // Falls back only to en-US, where the real loader chooses among the user's languages
            // and the manifest's default language.
            string language = Globalization.ApplicationLanguages.PrimaryLanguageOverride;
            string file = Path.Combine(folder, string.IsNullOrEmpty(language) ? "en-US" : language, "Resources.resw");
            if (!File.Exists(file))
                file = Path.Combine(folder, "en-US", "Resources.resw");
            if (!File.Exists(file))
                return string.Empty;
            var data = XDocument.Load(file).Root.Elements("data").FirstOrDefault(d => (string)d.Attribute("name") == resource);
            return (string)data?.Element("value") ?? string.Empty;
        }
    }
}

namespace Windows.Globalization
{
    public static class ApplicationLanguages
    {
        /// <summary>
        /// Kept only in memory, so it starts empty on each run, while the real setting is stored
        /// and survives restarts.
        /// </summary>
        public static string PrimaryLanguageOverride { get; set; } = string.Empty;
    }
}

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public enum BackgroundTaskCancellationReason { Abort, Terminating, LoggingOff, ServicingUpdate, IdleTask, Uninstall, ConditionLoss, SystemPolicy }

    public delegate void BackgroundTaskCanceledEventHandler(IBackgroundTaskInstance sender, BackgroundTaskCancellationReason reason);

    public interface IBackgroundTaskInstance
    {
        object TriggerDetails { get; }
        event BackgroundTaskCanceledEventHandler Canceled;
        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskDeferral
    {
        internal bool IsCompleted { get; private set; }
        public void Complete() => IsCompleted = true;
    }

    internal sealed class BackgroundTaskInstance : IBackgroundTaskInstance
    {
        internal BackgroundTaskInstance(object triggerDetails) => TriggerDetails = triggerDetails;
        public object TriggerDetails { get; }
        /// <summary>
        /// Handlers are dropped and Canceled is never raised, unlike the real instance, which
        /// raises it when the task is cancelled.
        /// </summary>
        public event BackgroundTaskCanceledEventHandler Canceled { add { } remove { } }
        internal BackgroundTaskDeferral Deferral { get; private set; }
        public BackgroundTaskDeferral GetDeferral() => Deferral = new BackgroundTaskDeferral();
    }

    public enum BackgroundAccessStatus
    {
        Unspecified = 0,
        AllowedWithAlwaysOnRealTimeConnectivity = 1,
        AllowedMayUseActiveRealTimeConnectivity = 2,
        Denied = 3,
        AlwaysAllowed = 4,
        AllowedSubjectToSystemPolicy = 5,
        DeniedBySystemPolicy = 6,
        DeniedByUser = 7,
    }

    public static class BackgroundExecutionManager
    {
        public static async Task<BackgroundAccessStatus> RequestAccessAsync() => Host.BackgroundAccess;
    }

    public interface IBackgroundTrigger { }

    public sealed class PhoneTrigger : IBackgroundTrigger
    {
        public PhoneTrigger(PhoneTriggerType type, bool oneShot)
        {
            TriggerType = type;
            OneShot = oneShot;
        }
        public PhoneTriggerType TriggerType { get; }
        public bool OneShot { get; }
    }

    public interface IBackgroundTaskRegistration
    {
        Guid TaskId { get; }
        string Name { get; }
        void Unregister(bool cancelTask);
    }

    public sealed class BackgroundTaskRegistration : IBackgroundTaskRegistration
    {
        /// <summary>
        /// Registrations live only in this process and Host.Reset clears them, whereas real
        /// registrations persist across app launches.
        /// </summary>
        private static readonly Dictionary<Guid, IBackgroundTaskRegistration> Tasks = new Dictionary<Guid, IBackgroundTaskRegistration>();

        internal BackgroundTaskRegistration(string name, string taskEntryPoint, IBackgroundTrigger trigger)
        {
            Name = name;
            TaskEntryPoint = taskEntryPoint;
            Trigger = trigger;
        }

        public static IReadOnlyDictionary<Guid, IBackgroundTaskRegistration> AllTasks => Tasks;
        public Guid TaskId { get; } = Guid.NewGuid();
        public string Name { get; }
        internal string TaskEntryPoint { get; }
        internal IBackgroundTrigger Trigger { get; }

        /// <summary>
        /// cancelTask is ignored, while the real method cancels a running instance of the task when
        /// it is true.
        /// </summary>
        public void Unregister(bool cancelTask)
        {
            Tasks.Remove(TaskId);
            Host.Record("Background task unregistered: " + Name);
        }

        internal static BackgroundTaskRegistration Add(BackgroundTaskRegistration registration)
        {
            Tasks[registration.TaskId] = registration;
            Host.Record($"Background task registered: {registration.Name} ({registration.TaskEntryPoint})");
            return registration;
        }

        internal static void Reset() => Tasks.Clear();
    }

    public sealed class BackgroundTaskBuilder
    {
        private IBackgroundTrigger _trigger;
        public string Name { get; set; }
        public string TaskEntryPoint { get; set; }
        public void SetTrigger(IBackgroundTrigger trigger) => _trigger = trigger;
        public BackgroundTaskRegistration Register()
            => BackgroundTaskRegistration.Add(new BackgroundTaskRegistration(Name, TaskEntryPoint, _trigger));
    }
}

namespace Windows.ApplicationModel.Calls
{
    public static class PhoneCallManager
    {
        public static void ShowPhoneCallUI(string phoneNumber, string displayName)
            => Host.Add(Host.PhoneCalls, (phoneNumber, displayName), $"Phone call UI: {phoneNumber} ({displayName})");
    }
}

namespace Windows.ApplicationModel.Calls.Background
{
    public enum PhoneTriggerType { NewVoicemailMessage, CallHistoryChanged, LineChanged, AirplaneModeDisabledForEmergencyCall, CallOriginDataRequest, CallBlocked }

    public sealed class PhoneCallOriginDataRequestTriggerDetails
    {
        internal PhoneCallOriginDataRequestTriggerDetails(Guid requestId, string phoneNumber)
        {
            RequestId = requestId;
            PhoneNumber = phoneNumber;
        }
        public Guid RequestId { get; }
        public string PhoneNumber { get; }
    }
}

namespace Windows.ApplicationModel.Calls.Provider
{
    public sealed class PhoneCallOrigin
    {
        public string Category { get; set; }
        public string CategoryDescription { get; set; }
        public string Location { get; set; }
        public string DisplayName { get; set; }
    }

    public static class PhoneCallOriginManager
    {
        public static void SetCallOrigin(Guid requestId, PhoneCallOrigin callOrigin)
            => Host.Add(Host.CallOrigins, (requestId, callOrigin),
                $"Call origin: {callOrigin?.DisplayName}, {callOrigin?.Location}, {callOrigin?.CategoryDescription}, {callOrigin?.Category}");

        public static void ShowPhoneCallOriginSettingsUI() => Host.Record("Phone call origin settings UI");
    }
}

namespace Windows.ApplicationModel.Chat
{
    public sealed class ChatMessage
    {
        public IList<string> Recipients { get; } = new List<string>();
    }

    public static class ChatMessageManager
    {
        public static async Task ShowComposeSmsMessageAsync(ChatMessage message)
            => Host.Add(Host.SmsMessages, message, "Compose SMS: " + string.Join(", ", message.Recipients));
    }
}

namespace Windows.ApplicationModel.Email
{
    public sealed class EmailRecipient
    {
        public EmailRecipient(string address) => Address = address;
        public string Address { get; set; }
    }

    public sealed class EmailAttachment
    {
        public EmailAttachment(string fileName, IRandomAccessStreamReference data)
        {
            FileName = fileName;
            Data = data;
        }
        public string FileName { get; set; }
        public IRandomAccessStreamReference Data { get; set; }
    }

    public sealed class EmailMessage
    {
        public IList<EmailRecipient> To { get; } = new List<EmailRecipient>();
        public IList<EmailAttachment> Attachments { get; } = new List<EmailAttachment>();
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public static class EmailManager
    {
        public static async Task ShowComposeNewEmailAsync(EmailMessage message)
            => Host.Add(Host.Emails, message, $"Compose e-mail to {string.Join(", ", message.To.Select(t => t.Address))}: {message.Subject}");
    }
}
