/*
 * Lists the addresses of a visit list's visits in a search result control, each tagged as a visit
 * list address. Back, from the title bar or a phone's hardware key, always returns to
 * VisitListPage, and the handlers are removed when the page is left.
 */
using Ixlevia.AddressSearch.Uwp.Page;
using Ixlevia.Model;
using Ixlevia.ViewModel;
using System;
using Windows.Foundation.Metadata;
using Windows.Phone.UI.Input;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    public sealed partial class VisitListAddressesPage : Page
    {
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public VisitListAddressesPage()
        {
            InitializeComponent();
            // Cached page: with a null parameter the earlier DataContext of SearchResultControl
            // stays in place.
            NavigationCacheMode = NavigationCacheMode.Required;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                Frame?.Navigate(typeof(VisitListPage));
                a.Handled = true;
            };

            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate(typeof(VisitListPage));
                    a.Handled = true;
                };
            }

            // A parameter that is not a VisitList still gets a new, empty result view model.
            if (e.Parameter != null)
            {
                var viewModel = new AddressSearchResultViewModel(Frame);

                var visitList = e.Parameter as VisitList;
                if (visitList != null)
                {
                    foreach (var visit in visitList.Visits)
                    {
                        // Sets the type on the address object held by the visit before adding it
                        // to the results.
                        visit.Address.Type = AddressType.VisitListAddress;
                        viewModel.SearchResults.Add(visit.Address);
                    }
                }
                SearchResultControl.DataContext = viewModel;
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
