/*
 * Holds the client and server version strings for display. Each setter stores the value and raises
 * a change notification so a bound view refreshes. Nothing here fetches or compares versions.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;

namespace Ixlevia.ViewModel
{
    public class VersionInformationViewModel : BaseViewModel
    {
        private string _clientVersion;

        public string ClientVersion
        {
            get { return _clientVersion; }

            set
            {
                _clientVersion = value;

                OnPropertyChanged();
            }
        }

        private string _serverVersion;

        public string ServerVersion
        {
            get { return _serverVersion; }

            set
            {
                _serverVersion = value;

                OnPropertyChanged();
            }
        }
    }
}
