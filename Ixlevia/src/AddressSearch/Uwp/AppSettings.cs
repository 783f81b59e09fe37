namespace Ixlevia.AddressSearch.Uwp
{
    using Windows.Storage;

    /// <summary>
    /// The app's settings, kept in the local settings of the package.
    /// </summary>
    public class AppSettings
    {
        private const string EmailAddressKey = "EmailAddress";
        private const string ServerAddressKey = "ServerAddress";
        private const string DefaultServerAddress = "http://127.0.0.1:8001/HostCmdLineApp/AddressSearchService/";

        private ApplicationDataContainer _settings;

        public void Initialize()
        {
            _settings = ApplicationData.Current.LocalSettings;
        }

        /// <summary>
        /// The registered e-mail address; null until the user registers.
        /// </summary>
        public string EmailAddress
        {
            get => _settings.Values[EmailAddressKey] as string;
            set => _settings.Values[EmailAddressKey] = value;
        }

        /// <summary>
        /// The address-search service's endpoint; the service client reads it for every call.
        /// </summary>
        public static string ServerAddress
        {
            get => ApplicationData.Current.LocalSettings.Values[ServerAddressKey] as string ?? DefaultServerAddress;
            set => ApplicationData.Current.LocalSettings.Values[ServerAddressKey] = value;
        }
    }
}
