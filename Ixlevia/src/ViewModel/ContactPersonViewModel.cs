/*
 * Wraps a ContactPerson model for data binding, where each property reads and writes the wrapped
 * object directly and raises a change notification only when the new value differs. The three
 * commands open the phone call UI or send an email, but they act on the ContactPerson passed as
 * the command parameter, not on the wrapped one. CreateContactPerson copies the current values
 * into a new model that is separate from this view model.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;
using System;
using System.Windows.Input;
using Windows.ApplicationModel.Calls;

namespace Ixlevia.ViewModel
{
    public class ContactPersonViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as an empty model, and the constructor replaces it with the caller's object when
        /// one is given, so edits made through the properties change that shared object.
        /// </summary>
        protected readonly ContactPerson _contactPerson = new();

        public string Name { get => _contactPerson.Name; set { if (value != _contactPerson.Name) { _contactPerson.Name = value; OnPropertyChanged(nameof(Name)); } } }
        public string PhoneNumberPrimary { get => _contactPerson.PhoneNumberPrimary; set { if (value != _contactPerson.PhoneNumberPrimary) { _contactPerson.PhoneNumberPrimary = value; OnPropertyChanged(nameof(PhoneNumberPrimary)); } } }
        public string PhoneNumberSecondary { get => _contactPerson.PhoneNumberSecondary; set { if (value != _contactPerson.PhoneNumberSecondary) { _contactPerson.PhoneNumberSecondary = value; OnPropertyChanged(nameof(PhoneNumberSecondary)); } } }
        public string Email { get => _contactPerson.Email; set { if (value != _contactPerson.Email) { _contactPerson.Email = value; OnPropertyChanged(nameof(Email)); } } }
        public string Department { get => _contactPerson.Department; set { if (value != _contactPerson.Department) { _contactPerson.Department = value; OnPropertyChanged(nameof(Department)); } } }

        /// <summary>
        /// True when either number is non-null, so an empty string still counts as a phone number.
        /// </summary>
        public bool HasPhoneNumber { get => PhoneNumberPrimary is not null || PhoneNumberSecondary is not null; }

        public ICommand PhoneNumberPrimaryCommand { get; }
        public ICommand PhoneNumberSecondaryCommand { get; }
        public ICommand EmailCommand { get; }

        public ContactPersonViewModel(ContactPerson contactPerson = null)
        {
            if (contactPerson != null)
                _contactPerson = contactPerson;

            // Uses the command parameter, cast to ContactPerson, rather than the wrapped model, so
            // the bound view has to pass the contact as CommandParameter.
            PhoneNumberPrimaryCommand = new RelayCommand((contactPersonParam) =>
            {
                ContactPerson contactPerson = contactPersonParam as ContactPerson;
                PhoneCallManager.ShowPhoneCallUI(contactPerson.PhoneNumberPrimary, contactPerson.Name);
            });
            PhoneNumberSecondaryCommand = new RelayCommand((contactPersonParam) =>
            {
                ContactPerson contactPerson = contactPersonParam as ContactPerson;
                PhoneCallManager.ShowPhoneCallUI(contactPerson.PhoneNumberSecondary, contactPerson.Name);
            });

            // The async lambda becomes an Action for RelayCommand, so execution returns to the
            // command's caller at the first await, before the email call completes.
            EmailCommand = new RelayCommand(async (contactPersonParam) =>
            {
                ContactPerson contactPerson = contactPersonParam as ContactPerson;
                await CoreBusinessLogic.SendEmail(contactPerson.Email, string.Empty);
            });
        }

        /// <summary>
        /// Builds a new model from the current property values instead of returning the wrapped
        /// instance, so later edits to this view model do not reach the result.
        /// </summary>
        public ContactPerson CreateContactPerson()
        {
            ContactPerson result = new ContactPerson();
            result.Name = Name;
            result.PhoneNumberPrimary = PhoneNumberPrimary;
            result.PhoneNumberSecondary = PhoneNumberSecondary;
            result.Email = Email;
            result.Department = Department;

            return result;
        }

    }
}
