/*
 * Exposes an Address model to data binding: each field property reads and writes straight through
 * to the wrapped Address and raises a change notification only when the value changes. The
 * constructor either adopts the caller's Address or keeps a fresh one. It then builds four
 * commands that act on whichever AddressViewModel arrives as the command parameter, not on this
 * instance. The phone and email commands work on a copy made by CreateAddress, while the failure
 * report passes the parameter's live Model.
 */
namespace Ixlevia.ViewModel
{
    using Core;
    using Model;
    using System.Windows.Input;
    using BusinessLogic;
    using Windows.ApplicationModel.Calls;
    using System;

    public class AddressViewModel : BaseViewModel
    {
        public Address Model { get => _address; }
        /// <summary>
        /// Starts as an empty Address so the properties never dereference null. Because Model
        /// returns this same instance, edits made through the properties show up in it immediately.
        /// </summary>
        protected readonly Address _address = new Address();

        /// <summary>
        /// Held only in the view model, not in the Address, and it notifies on every set, even when
        /// the value is unchanged.
        /// </summary>
        private string _shortDescription;
        public string ShortDescription
        {
            get
            {
                return _shortDescription;
            }

            set
            {
                _shortDescription = value;
                OnPropertyChanged(nameof(ShortDescription));
            }
        }

        public string Name
        {
            get => _address.Name;
            set
            {
                // Skipping equal values avoids redundant PropertyChanged events: string !=
                // compares contents, so setting "A" when the model already holds "A" raises
                // nothing. The other field setters follow the same pattern.
                if (value != _address.Name)
                {
                    _address.Name = value;
                    OnPropertyChanged();
                }
            }
        }
        public string ErpId
        {
            get => _address.ErpId;
            set
            {
                if (value != _address.ErpId)
                {
                    _address.ErpId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Classification
        {
            get => _address.Classification;
            set
            {
                if (value != _address.Classification)
                {
                    _address.Classification = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ZipCode
        {
            get => _address.ZipCode;
            set
            {
                if (value != _address.ZipCode)
                {
                    _address.ZipCode = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Location
        {
            get => _address.Location;
            set
            {
                if (value != _address.Location)
                {
                    _address.Location = value;
                    OnPropertyChanged();
                }
            }
        }

        public string PhoneNumberPrimary
        {
            get => _address.PhoneNumberPrimary;
            set
            {
                if (value != _address.PhoneNumberPrimary)
                {
                    _address.PhoneNumberPrimary = value;
                    OnPropertyChanged();
                }
            }
        }

        public string PhoneNumberSecondary
        {
            get => _address.PhoneNumberSecondary;
            set
            {
                if (value != _address.PhoneNumberSecondary)
                {
                    _address.PhoneNumberSecondary = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Email
        {
            get => _address.Email;
            set
            {
                if (value != _address.Email)
                {
                    _address.Email = value;
                    OnPropertyChanged();
                }
            }
        }

        #region Commands

        public ICommand PhoneNumberPrimaryCommand { get; }
        public ICommand PhoneNumberSecondaryCommand { get; }
        public ICommand EmailCommand { get; }
        public ICommand ReportAddressFailureCommand { get; }

        #endregion

        /// <summary>
        /// A null address leaves the field initializer's empty Address in place.
        /// </summary>
        public AddressViewModel(Address address = null)
        {
            if (address != null)
                _address = address;

            PhoneNumberPrimaryCommand = new RelayCommand((addressParam) =>
            {
                // A parameter that is not an AddressViewModel yields null here, and the
                // null-conditional chain then passes a null number and name to the phone UI
                // instead of throwing.
                var addrParam = addressParam as AddressViewModel;
                var addr = addrParam?.CreateAddress();
                PhoneCallManager.ShowPhoneCallUI(addr?.PhoneNumberPrimary, addr?.Name);
            });

            PhoneNumberSecondaryCommand = new RelayCommand((addressParam) =>
            {
                var addrParam = addressParam as AddressViewModel;
                var addr = addrParam?.CreateAddress();
                PhoneCallManager.ShowPhoneCallUI(addr?.PhoneNumberSecondary, addr?.Name);
            });

            EmailCommand = new RelayCommand(async (addressParam) => {
                var addrParam = addressParam as AddressViewModel;
                var addr = addrParam?.CreateAddress();
                // Only the recipient address from the copy is supplied, with an empty string as
                // the second argument. As an async lambda given to RelayCommand, it can return to
                // the caller before the send finishes.
                await CoreBusinessLogic.SendEmail(
                       addr?.Email,
                       string.Empty
                    );
            });
            ReportAddressFailureCommand = new RelayCommand(async (addressParam) =>
            {

                var addrParam = addressParam as AddressViewModel;
                // Unlike the other commands, this passes the parameter's own Model instance rather
                // than a copy. The report therefore sees any edits made through the properties,
                // including Classification.
                await CoreBusinessLogic.SendAddressFailure(
                       addrParam?.Model
                    );

            });
        }

        /// <summary>
        /// Builds a new, detached Address from the current property values, so later edits to this
        /// view model do not change it. Classification is not copied.
        /// </summary>
        public Address CreateAddress()
        {
            Address address = new Address()
            {
                ErpId = this.ErpId,
                Name = this.Name,
                ZipCode = this.ZipCode,
                Location = this.Location,
                PhoneNumberPrimary = this.PhoneNumberPrimary,
                PhoneNumberSecondary = this.PhoneNumberSecondary,
                Email = this.Email
            };

            return address;
        }


    }
}
