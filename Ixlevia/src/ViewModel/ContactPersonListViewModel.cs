/*
 * Holds a list of contact persons and exposes commands that start a phone call, e-mail or SMS for
 * one contact. The search command runs whatever action the caller passes in. IsSearching raises a
 * change notification so a bound view can react while a search runs. The call and e-mail commands
 * expect the bound ContactPerson as their parameter, while SmsCommand expects the number itself as
 * a string.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;
using Ixlevia.BackgroundTasks;
using Windows.ApplicationModel.Calls;
using Windows.ApplicationModel.Chat;

namespace Ixlevia.ViewModel
{
    public class ContactPersonListViewModel : BaseViewModel
    {
        public ICommand SearchCommand { get; set; }

        public ObservableCollection<ContactPerson> ContactPersons { get; } = new ObservableCollection<ContactPerson>();

        private bool _isSearching = false;

        public ICommand PhoneNumberPrimaryCommand { get; }

        public ICommand PhoneNumberSecondaryCommand { get; }

        public ICommand SmsCommand { get; }

        public ICommand EmailCommand { get; }


        /// <summary>
        /// The caller owns the search logic. This class only wraps it in a RelayCommand and never
        /// fills ContactPersons itself.
        /// </summary>
        public ContactPersonListViewModel(
            Action<object> searchExecutionAction)
        {
            this.SearchCommand = new RelayCommand(executeAction: searchExecutionAction);

            // Both phone commands open the system call UI with the contact's name as display name.
            // They differ only in which of the two numbers they pass.
            this.PhoneNumberPrimaryCommand = new RelayCommand(executeAction: contactPersonParam =>
            {
                var contactPerson = contactPersonParam as ContactPerson;

                PhoneCallManager.ShowPhoneCallUI(contactPerson.PhoneNumberPrimary, contactPerson.Name);
            });

            this.PhoneNumberSecondaryCommand = new RelayCommand(executeAction: contactPersonParam =>
            {
                var contactPerson = contactPersonParam as ContactPerson;

                PhoneCallManager.ShowPhoneCallUI(contactPerson.PhoneNumberSecondary, contactPerson.Name);
            });

            // Opens an e-mail to the contact's address with an empty message body.
            this.EmailCommand = new RelayCommand(executeAction: async contactPersonParam =>
            {
                var contactPerson = contactPersonParam as ContactPerson;

                await CoreBusinessLogic.SendEmail(recipient: contactPerson.Email, messageBody: string.Empty);
            });

            // Unlike the other commands, the parameter here is the number string itself, not a
            // ContactPerson.
            this.SmsCommand = new RelayCommand(executeAction: async number =>
            {
                await CoreBusinessLogic.SendSms(recipient: number as string);
            });
        }

        public bool IsSearching
        {
            get { return _isSearching; }

            set
            {
                _isSearching = value;

                OnPropertyChanged();
            }
        }
    }
}
