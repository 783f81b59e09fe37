/*
 * Shows a page of token, server and task commands, and returns on back to the page it was opened
 * from. Page_Loaded builds the view model once, and because the page is cached that view model
 * survives later visits. OnNavigatedTo adds back handlers for the title bar button and, on phones,
 * the hardware key. The fields keep those handlers so OnNavigatedFrom can remove them.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.ViewModel;
using System;
using Windows.Foundation.Metadata;
using Windows.Phone.UI.Input;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    public sealed partial class InfoPage : Page
    {
        /// <summary>
        /// Holds the attached lambda so the same instance can be removed on leaving; each arrival
        /// replaces it with a new one.
        /// </summary>
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public InfoPage()
        {
            InitializeComponent();
            // Keeps one page instance, so DataContext stays set and the check in Page_Loaded skips
            // the rebuild on later visits.
            NavigationCacheMode = NavigationCacheMode.Required;
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                var core = new CoreBusinessLogic();
                // Awaited first, so the initializer below runs only after initialization
                // completes.
                await core.Initialize(null);
                DataContext = new InfoViewModel
                {
                    Token = CoreBusinessLogic.FullToken ?? CoreBusinessLogic.LoginToken,
                    ServerAddress = core.GetServerAddress(),
                    ServerVersion = await core.GetServerVersion(),
                    SendInfoCommand = new RelayCommand(async (o) => await CoreBusinessLogic.SendUserInfo()),
                    RegisterCallerTaskCommand = new RelayCommand(async (o) => await CoreBusinessLogic.RegisterCallerTask()),
                    UnregisterCallerTaskCommand = new RelayCommand(async (o) => await CoreBusinessLogic.UnregisterCallerTask()),
                    CallerUiSettingsCommand = new RelayCommand(async (o) => await CoreBusinessLogic.ShowPhoneCallOriginSettingsUI())
                };
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Null when the parameter is missing or is not a Page.
            var pageToNavigateBack = e.Parameter as Page;

            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                // With a source page, navigates to its type and passes the page back; otherwise
                // opens WorkflowSelectionPage with a null parameter.
                Frame?.Navigate(pageToNavigateBack != null ? pageToNavigateBack.GetType() : typeof(WorkflowSelectionPage), pageToNavigateBack);
                // Marks the request handled so the system's default back action does not also run.
                a.Handled = true;
            };

            // The hardware back key exists only where the phone contract is present.
            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate(pageToNavigateBack != null ? pageToNavigateBack.GetType() : typeof(WorkflowSelectionPage), pageToNavigateBack);
                    a.Handled = true;
                };
            }
        }

        /// <summary>
        /// Removes the back handlers added on arrival, so a back press runs only those of the page shown.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            SystemNavigationManager.GetForCurrentView().BackRequested -= _backRequested;

            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed -= _backPressed;
            }
        }
    }
}
