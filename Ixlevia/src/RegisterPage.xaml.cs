/*
 * Hosts the registration form: each navigation binds a new RegisterViewModel to the page, carrying
 * the AuthenticationToken passed as parameter and a command that opens the info page. Before that,
 * on the first visit of this cached instance, it initialises a CoreBusinessLogic and binds the
 * client and server versions to the version panel.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    public sealed partial class RegisterPage : Page
    {
        private Ixlevia.ViewModel.VersionInformationViewModel _versionInformationViewModel;
        private CoreBusinessLogic _coreBusinessLogic;
        private Ixlevia.AddressSearch.Uwp.AppSettings _appSettings;

        public RegisterPage()
        {
            this.InitializeComponent();
            this.NavigationCacheMode = NavigationCacheMode.Enabled;
        }

        /// <summary>
        /// Runs on each Loaded event and replaces the settings object with a newly initialised one.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _appSettings = new Ixlevia.AddressSearch.Uwp.AppSettings();
            _appSettings.Initialize();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (VersionInformation.DataContext == null)
            {
                _coreBusinessLogic = new CoreBusinessLogic();
                await _coreBusinessLogic.Initialize();

                {
                    this._versionInformationViewModel = new Ixlevia.ViewModel.VersionInformationViewModel
                    {
                        ClientVersion = Ixlevia.BusinessLogic.CoreBusinessLogic.GetClientVersion(),
                        ServerVersion = await _coreBusinessLogic.GetServerVersion()
                    };
                }

                VersionInformation.DataContext = this._versionInformationViewModel;
            }

            // Null when the parameter is missing or of another type; the view model receives it as
            // is.
            var token = e.Parameter as AuthenticationToken;

            {
                this.DataContext = new Ixlevia.ViewModel.RegisterViewModel(this.Frame) { Token = token, GoToInformationCommand = new RelayCommand(o => { Frame?.Navigate(typeof(InfoPage), this); }) };
            }
        }
    }
}
