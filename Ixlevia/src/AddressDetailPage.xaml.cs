/*
 * Shows one address passed in as the navigation parameter, with its contact persons and discounts
 * loaded asynchronously into two child controls. On each arrival the page attaches back handlers
 * that return to the list the address came from, chosen by the address type. It stores those
 * handlers in fields so that leaving the page can detach them. Each list gets a view model built
 * around a search callback, and that callback is executed at once. The callback sets a searching
 * flag, fetches through a new business logic instance, adds the results and shows a localized
 * dialog if the fetch throws.
 */
using Ixlevia.AddressSearch.Uwp.Page;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Ixlevia.View;
using Ixlevia.ViewModel;
using System;
using System.Linq;
using Windows.Foundation.Metadata;
using Windows.Phone.UI.Input;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    public sealed partial class AddressDetailPage : Page
    {
        /// <summary>
        /// Kept so OnNavigatedFrom can remove the exact delegate added in OnNavigatedTo. A new
        /// lambda with the same body would not match, and the old handler would stay attached.
        /// </summary>
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public AddressDetailPage()
        {
            InitializeComponent();
            // Required keeps one cached instance across visits, so the constructor runs once while
            // OnNavigatedTo runs on every arrival and rebuilds the child view models.
            NavigationCacheMode = NavigationCacheMode.Required;
            DataContext = new AddressDetailPageViewModel();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Null when the parameter is missing or is not an Address. The handlers and callbacks
            // below still run with a null address.
            var address = e.Parameter as Address;
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                Frame?.Navigate((address?.Type == AddressType.VisitListAddress) ? typeof(VisitListAddressesPage) : (address?.Type == AddressType.TodoList) ? typeof(TodoListPage) : typeof(AddressSearchPage));


                a.Handled = true;
            };
            // Only devices with the phone contract have HardwareButtons, so it is touched only
            // after this check.
            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate((address?.Type == AddressType.VisitListAddress) ? typeof(VisitListAddressesPage) : (address?.Type == AddressType.TodoList) ? typeof(TodoListPage) : typeof(AddressSearchPage));

                    a.Handled = true;
                };
            }
            // The whitespace test already covers the empty case. A zip of "8000" with the name
            // "Depot" gives "8000 Depot", while a zip of "  " gives just "Depot".
            AddressViewModel addressViewModel = new AddressViewModel(address)
            {
                ShortDescription = !string.IsNullOrEmpty(address?.ZipCode) && !string.IsNullOrWhiteSpace(address?.ZipCode) ? string.Format("{0} {1}", address.ZipCode, address.Name) : address?.Name
            };

            CtrlAddressControl.DataContext = addressViewModel;

            // The callback receives its own view model as the command parameter, because the
            // Execute call below passes the DataContext.
            ContactPersonControl.DataContext = new ContactPersonListViewModel(async (o) =>
            {
                var viewModel = o as ContactPersonListViewModel;
                viewModel.IsSearching = true;
                var addressBusinessLogic = new AddressBusinessLogic();
                // Awaited before the try, so only the fetch and the adding of results fall under
                // the error dialog.
                await addressBusinessLogic.Initialize();
                try
                {
                    var contactPersons = await addressBusinessLogic.GetContactPersonsAsync(address);
                    // Sorted by name, then added one at a time to the bound collection.
                    foreach (var contactPerson in contactPersons.OrderBy(contactPerson => contactPerson.Name))
                    {
                        viewModel.ContactPersons.Add(contactPerson);
                    }
                }
                catch (Exception exception)
                {
                    var message = new MessageDialog(LocalizedStrings.GetString("ContactPersonDataError"));
                    message.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok")) { Id = 0 });
                    message.DefaultCommandIndex = 0;
                    await message.ShowAsync();
                }
                // Reached after success or after a caught failure, so the searching flag is
                // cleared either way.
                viewModel.IsSearching = false;
            });


            (ContactPersonControl.DataContext as ContactPersonListViewModel).SearchCommand.Execute(ContactPersonControl.DataContext);

            DiscountsControl.DataContext = new DiscountViewModel(async (o) =>
            {
                var viewModel = o as DiscountViewModel;
                viewModel.IsSearching = true;
                var addressBusinessLogic = new AddressBusinessLogic();
                await addressBusinessLogic.Initialize();
                try
                {
                    // Discounts are added in the order the fetch returns them, with no sorting.
                    var discounts = await addressBusinessLogic.GetDiscountsAsync(address);
                    foreach (var discount in discounts)
                    {
                        viewModel.Discounts.Add(discount);
                    }
                }
                catch (Exception exception)
                {
                    var message = new MessageDialog(LocalizedStrings.GetString("DiscountsDataError"));
                    message.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok")) { Id = 0 });
                    message.DefaultCommandIndex = 0;
                    await message.ShowAsync();
                }
                viewModel.IsSearching = false;
            });

            (DiscountsControl.DataContext as DiscountViewModel).SearchCommand.Execute(DiscountsControl.DataContext);
        }

        /// <summary>
        /// Removes the back handlers added on arrival, so a back press runs only those of the page shown.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            SystemNavigationManager.GetForCurrentView().BackRequested -= _backRequested;

            // This is the same check used on arrival, so the handler is removed under exactly the
            // condition in which it was added.
            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed -= _backPressed;
            }
        }
    }
}
