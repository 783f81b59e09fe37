/*
 * Backs a page that lists address search results and turns each result into actions: opening a
 * detail page through the supplied frame, starting a phone call, or launching driving directions.
 * Results live in an observable collection that bound views watch. IsSearching and IsEmptyResult
 * raise change notifications for the loading and empty states. The commands get the bound Address
 * as their parameter. A missing phone number or a failed route lookup ends in a localized message
 * dialog rather than in an exception reaching the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Ixlevia.Model;
using Ixlevia.Core;
using Windows.Devices.Geolocation;
using Windows.UI.Xaml.Controls;
using Windows.ApplicationModel.Calls;
using Windows.UI.Popups;
using Windows.Services.Maps;
using Windows.System;
using Ixlevia.BusinessLogic;
using System.Windows.Input;
using System.Globalization;

namespace Ixlevia.ViewModel
{
    public class AddressSearchResultViewModel : BaseViewModel
    {
        // Commands
        public ICommand NavigateCommand { get; }
        public ICommand PhoneNumberPrimaryCommand { get; }
        public ICommand PhoneNumberSecondaryCommand { get; }
        public ICommand ShowDetailsCommand { get; }

        // Fields
        private bool _isSearching = false;
        private bool _isEmptyResult = false;

        // Properties
        public ObservableCollection<Address> SearchResults { get; } = new ObservableCollection<Address>();

        public AddressSearchResultViewModel(Frame frame)
        {
            // Passes the command parameter unchanged as the navigation argument. With a null
            // frame, as the design-time subclass supplies, the null-conditional call does nothing.
            ShowDetailsCommand = new RelayCommand((address) =>
           {
               frame?.Navigate(
                   typeof(AddressDetailPage),
                   address);
           });
            PhoneNumberPrimaryCommand = new RelayCommand(async (addressParam) =>
            {
                var address = addressParam as Address;

                // Only null counts as missing. Otherwise the system call UI gets the number, with
                // the address name as the display name.
                if (address.PhoneNumberPrimary == null)
                {
                    await ShowPhoneNumberErrorMessageAsync(address, isPrimaryPhone: true);
                }
                else
                {
                    PhoneCallManager.ShowPhoneCallUI(
                        address.PhoneNumberPrimary,
                        address.Name);
                }
            });
            PhoneNumberSecondaryCommand = new RelayCommand(async (addressParam) =>
            {
                var address = addressParam as Address;

                // Mirrors the primary-number command, checking and dialing the secondary number
                // instead.
                if (address.PhoneNumberSecondary == null)
                {
                    await ShowPhoneNumberErrorMessageAsync(address, isPrimaryPhone: false);
                }
                else
                {
                    PhoneCallManager.ShowPhoneCallUI(
                        address.PhoneNumberSecondary,
                        address.Name);
                }
            });
            NavigateCommand = new RelayCommand(async (address) =>
            {
                // Read before the try so the catch can still name the address in its error dialog.
                string addressStr = (address as Address).Location.ToString();
                try
                {
                    var geolocator = new Geolocator();
                    // Asks for a fix within about 20 metres. The position only serves as the
                    // reference point for the address lookup below.
                    geolocator.DesiredAccuracyInMeters = 20;

                    var startPosition = await geolocator.GetGeopositionAsync();
                    var location = startPosition.Coordinate;

                    // Copies just latitude and longitude into a new Geopoint, so altitude stays at
                    // its default.
                    var startPoint = new Geopoint(new BasicGeoposition() { Longitude = location.Point.Position.Longitude, Latitude = location.Point.Position.Latitude });
                    MapService.ServiceToken = "YOUR_MAP_SERVICE_TOKEN";
                    // Geocodes the stored location text, using the current position as the
                    // reference point for the search.
                    var locationResult = await MapLocationFinder.FindLocationsAsync(
                        addressStr,
                        startPoint);

                    // Takes the first match only. An empty result list throws here, and the catch
                    // turns that into the navigation error dialog.
                    var destination = locationResult.Locations[0].Point;

                    // Invariant formatting keeps a dot as the decimal separator, so 48.3 stays
                    // 48.3 rather than becoming 48,3 under a German culture, which would break the
                    // query string.
                    var lat = destination.Position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    var lon = destination.Position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    // Hands an ms-drive-to URI with the destination coordinates to the system
                    // launcher, which opens a driving-directions app.
                    var uri = new Uri($"ms-drive-to:?destination.latitude={lat}&destination.longitude={lon}");
                    await Launcher.LaunchUriAsync(uri);
                }
                catch (Exception ex)
                {
                    // Any failure, including denied location access, is reported with the address
                    // text rather than rethrown.
                    await ShowNavigationErrorMessageAsync(addressStr);
                }
            });
        }

        // Methods
        public void ClearResults()
        {
            // Resets the empty flag too, so a notice from the last search does not linger while
            // the list is cleared.
            IsEmptyResult = false;
            SearchResults.Clear();
        }

        public bool IsSearching
        {
            get { return _isSearching; }
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _isSearching = value;
                OnPropertyChanged(nameof(IsSearching));
            }
        }

        public bool IsEmptyResult
        {
            get { return _isEmptyResult; }
            set
            {
                _isEmptyResult = value;
                OnPropertyChanged(nameof(IsEmptyResult));
            }
        }

        /// <summary>
        /// Formats the localized MapLoadingFailed text with the address and offers a single OK
        /// button. Awaiting ShowAsync keeps the calling command running until the user dismisses
        /// the dialog.
        /// </summary>
        private async Task ShowNavigationErrorMessageAsync(string address)
        {
            var dlg = new MessageDialog(LocalizedStrings.GetString("MapLoadingFailed",
                address));
            dlg.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok"))
            {
                Id = 0
            });

            await dlg.ShowAsync();
        }

        private async Task ShowPhoneNumberErrorMessageAsync(Address address, bool isPrimaryPhone = true)
        {
            // The isPrimaryPhone flag picks which number is inserted into the localized
            // PhoneNumberNotValid text.
            var dlg = new MessageDialog(LocalizedStrings.GetString("PhoneNumberNotValid",
                isPrimaryPhone
                    ? address.PhoneNumberPrimary
                    : address.PhoneNumberSecondary));
            dlg.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok"))
            {
                Id = 0
            });

            await dlg.ShowAsync();
        }
    }
}
