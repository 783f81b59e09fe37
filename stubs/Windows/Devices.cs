// Stand-in for the Windows Runtime's shell and devices: user, identity, launcher, dialogs, location, maps, display and back keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Windows.Devices.Geolocation;
using Windows.Foundation;
using Windows.Storage.Streams;
using WindowsStandIn;

namespace Windows.System
{
    public enum UserType { LocalUser, RemoteUser, LocalGuest, RemoteGuest }
    public enum UserAuthenticationStatus { Unauthenticated, LocallyAuthenticated, RemotelyAuthenticated }

    public static class KnownUserProperties
    {
        public static string FirstName => "FirstName";
        public static string LastName => "LastName";
        public static string AccountName => "AccountName";
        public static string DomainName => "DomainName";
    }

    /// <summary>The one local user, while the host has one signed in: the host's account, its full name split into first and last name.</summary>
    public sealed class User
    {
        /// <summary>
        /// Finds at most one user, and only for exactly LocalUser with LocallyAuthenticated while
        /// Host.SignedInUser is set. Other type and status pairs give an empty list, unlike the
        /// real search.
        /// </summary>
        public static async Task<IReadOnlyList<User>> FindAllAsync(UserType type, UserAuthenticationStatus status)
            => Host.SignedInUser && type == UserType.LocalUser && status == UserAuthenticationStatus.LocallyAuthenticated ? new[] { new User() } : new User[0];

        public async Task<object> GetPropertyAsync(string value)
        {
            string fullName = FullName();
            int space = fullName.IndexOf(' ');
            if (value == KnownUserProperties.FirstName) return space < 0 ? fullName : fullName.Substring(0, space);
            if (value == KnownUserProperties.LastName) return space < 0 ? string.Empty : fullName.Substring(space + 1);
            if (value == KnownUserProperties.AccountName) return Environment.UserName;
            if (value == KnownUserProperties.DomainName) return Environment.UserDomainName;
            return null;
        }

        private static string FullName()
        {
            string entry = File.Exists("/etc/passwd")
                ? File.ReadLines("/etc/passwd").FirstOrDefault(l => l.StartsWith(Environment.UserName + ":"))
                : null;
            string gecos = entry?.Split(':')[4].Split(',')[0];
            return string.IsNullOrWhiteSpace(gecos) ? Environment.UserName : gecos;
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// Launches nothing and always answers true, where the real method answers false when no
        /// app handled the URI.
        /// </summary>
        public static async Task<bool> LaunchUriAsync(Uri uri)
        {
            Host.Add(Host.LaunchedUris, uri, "Launch URI: " + uri);
            return true;
        }
    }
}

namespace Windows.System.Profile
{
    public sealed class HardwareToken
    {
        internal HardwareToken(IBuffer id) => Id = id;
        public IBuffer Id { get; }
    }

    public static class HardwareIdentification
    {
        /// <summary>Bytes derived from this machine's id and the package name, the same on every run.</summary>
        public static HardwareToken GetPackageSpecificToken(IBuffer nonce)
        {
            // The nonce is ignored, and Id holds the first 16 bytes of a SHA-256 hash rather than
            // the real token's list of hardware components.
            string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(machineId + "/" + ApplicationModel.Package.Current.Id.Name));
            return new HardwareToken(new Storage.Streams.Buffer(hash.Take(16).ToArray()));
        }
    }
}

namespace Windows.UI.Popups
{
    public interface IUICommand
    {
        string Label { get; set; }
        object Id { get; set; }
    }

    public sealed class UICommand : IUICommand
    {
        public UICommand(string label) => Label = label;
        public string Label { get; set; }
        public object Id { get; set; }
    }

    public sealed class MessageDialog
    {
        public MessageDialog(string content) => Content = content;
        public string Content { get; set; }
        public IList<IUICommand> Commands { get; } = new List<IUICommand>();
        public uint DefaultCommandIndex { get; set; }

        /// <summary>Answers with the default command.</summary>
        public async Task<IUICommand> ShowAsync()
        {
            Host.Add(Host.Dialogs, this, "Message dialog: " + Content);
            // No dialog is shown. The default command comes back at once, or null when
            // DefaultCommandIndex is out of range, where the real dialog returns the command the
            // user picks.
            return Commands.Count > DefaultCommandIndex ? Commands[(int)DefaultCommandIndex] : null;
        }
    }
}

namespace Windows.Devices.Geolocation
{
    public struct BasicGeoposition
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
    }

    public sealed class Geopoint
    {
        public Geopoint(BasicGeoposition position) => Position = position;
        public BasicGeoposition Position { get; }
    }

    public sealed class Geocoordinate
    {
        internal Geocoordinate(Geopoint point) => Point = point;
        public Geopoint Point { get; }
    }

    public sealed class Geoposition
    {
        internal Geoposition(Geocoordinate coordinate) => Coordinate = coordinate;
        public Geocoordinate Coordinate { get; }
    }

    public sealed class Geolocator
    {
        /// <summary>
        /// Ignored by GetGeopositionAsync, which returns Host.Position without asking for location
        /// access, while the real call fails where access is denied.
        /// </summary>
        public uint? DesiredAccuracyInMeters { get; set; }

        /// <summary>The host's position.</summary>
        public async Task<Geoposition> GetGeopositionAsync() => new Geoposition(new Geocoordinate(new Geopoint(Host.Position)));
    }
}

namespace Windows.Services.Maps
{
    public static class MapService
    {
        public static string ServiceToken { get; set; }
    }

    public sealed class MapLocation
    {
        internal MapLocation(Geopoint point) => Point = point;
        public Geopoint Point { get; }
    }

    public sealed class MapLocationFinderResult
    {
        internal MapLocationFinderResult(IReadOnlyList<MapLocation> locations) => Locations = locations;
        public IReadOnlyList<MapLocation> Locations { get; }
    }

    /// <summary>Looks the query up in gazetteer.txt (place;latitude;longitude): the places that it names, longest first.</summary>
    public static class MapLocationFinder
    {
        public static async Task<MapLocationFinderResult> FindLocationsAsync(string searchText, Geopoint referencePoint)
        {
            // Searches gazetteer.txt offline and ignores referencePoint and
            // MapService.ServiceToken, where the real finder queries the online map service.
            var locations = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "gazetteer.txt"))
                .Where(line => !line.StartsWith("#"))
                .Select(line => line.Split(';'))
                .Where(f => f.Length == 3 && searchText.Contains(f[0], StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(f => f[0].Length)
                .Select(f => new MapLocation(new Geopoint(new BasicGeoposition
                {
                    Latitude = double.Parse(f[1], global::System.Globalization.CultureInfo.InvariantCulture),
                    Longitude = double.Parse(f[2], global::System.Globalization.CultureInfo.InvariantCulture),
                })))
                .ToList();
            return new MapLocationFinderResult(locations);
        }
    }
}

namespace Windows.Graphics.Display
{
    [Flags]
    public enum DisplayOrientations { None = 0, Landscape = 1, Portrait = 2, LandscapeFlipped = 4, PortraitFlipped = 8 }

    public sealed class DisplayInformation
    {
        private static DisplayInformation _current;
        private DisplayOrientations _orientation = DisplayOrientations.Portrait;

        public static DisplayInformation GetForCurrentView() => _current ??= new DisplayInformation();

        public DisplayOrientations CurrentOrientation => _orientation;

        public event TypedEventHandler<DisplayInformation, object> OrientationChanged;

        internal void SetOrientation(DisplayOrientations orientation)
        {
            _orientation = orientation;
            OrientationChanged?.Invoke(this, null);
        }

        internal static void Reset() => _current = null;
    }
}

namespace Windows.UI.Core
{
    public enum AppViewBackButtonVisibility { Visible, Collapsed }

    public sealed class BackRequestedEventArgs
    {
        public bool Handled { get; set; }
    }

    public sealed class SystemNavigationManager
    {
        private static SystemNavigationManager _current;

        public static SystemNavigationManager GetForCurrentView() => _current ??= new SystemNavigationManager();

        public AppViewBackButtonVisibility AppViewBackButtonVisibility { get; set; } = AppViewBackButtonVisibility.Collapsed;

        public event EventHandler<BackRequestedEventArgs> BackRequested;

        internal bool RaiseBackRequested()
        {
            var args = new BackRequestedEventArgs();
            BackRequested?.Invoke(this, args);
            return args.Handled;
        }

        internal static void Reset() => _current = null;
    }
}

namespace Windows.Phone.UI.Input
{
    public sealed class BackPressedEventArgs
    {
        public bool Handled { get; set; }
    }

    public static class HardwareButtons
    {
        public static event EventHandler<BackPressedEventArgs> BackPressed;

        internal static bool RaiseBackPressed()
        {
            var args = new BackPressedEventArgs();
            BackPressed?.Invoke(null, args);
            return args.Handled;
        }

        internal static void Reset() => BackPressed = null;
    }
}
