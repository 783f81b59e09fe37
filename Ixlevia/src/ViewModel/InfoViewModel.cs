/*
 * Backs an information page that shows the server version, the server address and the
 * authentication token, each a property that notifies on every set. The four commands have public
 * setters and the constructor leaves them null, so they work only after code assigns them.
 * IsPhoneContractAvailable combines a design-mode check with a runtime API-contract check. The
 * design-time subclass fills all three values with sample data.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Core.Shared;
using Ixlevia.Model;
using System.Windows.Input;
using Windows.ApplicationModel;
using Windows.Foundation.Metadata;

namespace Ixlevia.ViewModel
{
    public class InfoViewModel : BaseViewModel
    {
        private string _serverVersion;
        public string ServerVersion { get { return _serverVersion; } set { _serverVersion = value; OnPropertyChanged(nameof(ServerVersion)); } }

        private string _serverAddress;
        public string ServerAddress { get { return _serverAddress; } set { _serverAddress = value; OnPropertyChanged(nameof(ServerAddress)); } }

        private AuthenticationToken _token;
        public AuthenticationToken Token { get { return _token; } set { _token = value; OnPropertyChanged(nameof(Token)); } }

        public bool IsPhoneContractAvailable
        {
            // In the designer this is always true. At run time it is true only when version 1 of
            // the Windows.Phone.PhoneContract API contract is present on the device.
            get => DesignMode.DesignModeEnabled ||
                ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1);
        }

        /// <summary>
        /// This and the next three commands are never created in this class and stay null until
        /// assigned.
        /// </summary>
        public ICommand SendInfoCommand { get; set; }
        public ICommand RegisterCallerTaskCommand { get; set; }
        public ICommand UnregisterCallerTaskCommand { get; set; }
        public ICommand CallerUiSettingsCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the InfoViewModel class.
        /// </summary>
        public InfoViewModel()
        {
        }
    }

    public class InfoViewModelDesignTime : InfoViewModel
    {
        public InfoViewModelDesignTime()
            : base()
        {
            Fill(this);
        }

        public static void Fill(InfoViewModelDesignTime viewModel)
        {
            // The sample version ends in the current date formatted as eight digits (yyyyMMdd), so
            // it changes from day to day.
            viewModel.ServerVersion = $"0.0.{System.DateTime.Now.ToString("yyyyMMdd")}";
            viewModel.ServerAddress = "http://devserver.example:8001/HostCmdLineApp/AddressSearchService/";

            // Privileges combines two flags with a bitwise OR, and ForeignSource stores the enum
            // as its int value.
            UwpUser user = new UwpUser()
            {
                Email = "foo@bar.example",
                AccountName = "my account name",
                AgentId = 1337,
                DomainName = "mydomain.example",
                FirstName = "foo",
                LastName = "bar",
                ForeignSource = (int)EmployeeSource.Ixlevia,
                Language = "de",
                Privileges = TTextPrivilegs.Realm | TTextPrivilegs.Search
            };

            // ClientVersion reuses the ServerVersion set above, so Fill must set ServerVersion
            // before building the token.
            AuthenticationToken token = new AuthenticationToken()
            {
                AgentId = 1337,
                Ashwid = "03-00-90-28-03-00-0E-2C-03-00-60-71-05-00-F2-6D-06-00-01-00-04-00-08-B6-01-00-28-5E-02-00-E0-13-09-00-78-58",
                ClientVersion = viewModel.ServerVersion,
                User = user
            };

            viewModel.Token = token;
        }
    }
}
