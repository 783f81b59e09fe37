using Ixlevia.BusinessLogic;
using Ixlevia.ViewModel;
using System;
using Windows.Foundation.Metadata;
using Windows.Phone.UI.Input;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    /// <summary>
    /// Search form over the list of found addresses; a found address opens its details.
    /// </summary>
    public sealed partial class AddressSearchPage : Page
    {
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public AddressSearchPage()
        {
            InitializeComponent();
            // The cached instance keeps criteria and results while the user looks at a detail page.
            NavigationCacheMode = NavigationCacheMode.Required;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                Frame?.Navigate(typeof(WorkflowSelectionPage));
                a.Handled = true;
            };

            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate(typeof(WorkflowSelectionPage));
                    a.Handled = true;
                };
            }

            if (DataContext == null)
            {
                SearchResultControl.DataContext = new AddressSearchResultViewModel(Frame);
                DataContext = CreateSearchViewModel();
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

        /// <summary>
        /// An empty form whose commands get it as their parameter: search fills the result list,
        /// clear replaces the form with an empty one and empties the list.
        /// </summary>
        private AddressSearchViewModel CreateSearchViewModel()
        {
            var resultViewModel = (AddressSearchResultViewModel)SearchResultControl.DataContext;

            return new AddressSearchViewModel(async (o) =>
            {
                var searchViewModel = o as AddressSearchViewModel;
                resultViewModel.ClearResults();
                resultViewModel.IsSearching = true;
                var addressBusinessLogic = new AddressBusinessLogic();
                await addressBusinessLogic.Initialize();
                var addresses = await addressBusinessLogic.GetAddressesAsync(searchViewModel.Model);
                foreach (var address in addresses ?? new Model.Address[0])
                {
                    resultViewModel.SearchResults.Add(address);
                }
                resultViewModel.IsEmptyResult = resultViewModel.SearchResults.Count == 0;
                resultViewModel.IsSearching = false;
            }, (o) =>
            {
                resultViewModel.ClearResults();
                DataContext = CreateSearchViewModel();
            });
        }
    }
}
