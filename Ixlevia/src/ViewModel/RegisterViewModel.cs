/*
 * Backs the registration page: it holds the e-mail the user types and an authentication token, and
 * its register command drives sign-up. Running the command initializes the core business logic and
 * shows a localized dialog when no e-mail was entered. Otherwise it stores the e-mail in app
 * settings and registers it. It then navigates to the login page on success, or to the message
 * page with the result otherwise. Navigation uses the frame given to the constructor and is
 * skipped when that frame is null.
 */
using System;
using System.Text;
using System.Windows.Input;
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;

namespace Ixlevia.ViewModel
{
    public class RegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// The register command never sets Token; here it is only a bindable property.
        /// </summary>
        private AuthenticationToken _token;

        public AuthenticationToken Token
        {
            get { return _token; }

            set
            {
                _token = value;

                OnPropertyChanged();
            }
        }

        private string _email;

        public string Email
        {
            get { return _email; }

            set
            {
                _email = value;

                OnPropertyChanged();
            }
        }

        public ICommand RegisterCommand { get; }

        public ICommand GoToInformationCommand { get; set; }

        public RegisterViewModel(Frame frame = null)
        {
            // A new CoreBusinessLogic is created and initialized on every execution, before the
            // e-mail is checked.
            this.RegisterCommand = new RelayCommand(executeAction: async o =>
            {
                CoreBusinessLogic coreBusinessLogic = new CoreBusinessLogic();

                await coreBusinessLogic.Initialize();
                
                // Only null is rejected; an empty string goes on to registration.
                if (this.Email == null)
                {
                    MessageDialog msgDlg = new MessageDialog(content: LocalizedStrings.GetString(key: "RegisterEmailNotNull"));                    

                    // The single OK button gets Id 0 and is made the default command at index 0.
                    msgDlg.Commands.Add(item: new UICommand(label: LocalizedStrings.GetString(key: "Ok")) { Id = 0 });
                    msgDlg.DefaultCommandIndex = 0;

                    await msgDlg.ShowAsync();
                }
                else
                {
                    AddressSearch.Uwp.AppSettings appSettings = new AddressSearch.Uwp.AppSettings();
                    appSettings.Initialize();

                    // The e-mail is saved to settings before Register is awaited, so it stays
                    // stored even when registration does not return Ok.
                    appSettings.EmailAddress = this.Email;
                    var registerResult = await coreBusinessLogic.Register(eMail: this.Email);

                    // Login when we successfully registered new user
                    if (registerResult == AuthenticationToken.RegisterResult.Ok)
                    {
                        frame?.Navigate(sourcePageType: typeof(LoginPage));
                    }
                    else
                    {
                        // The non-Ok RegisterResult is passed as the navigation parameter of the
                        // message page.
                        frame?.Navigate(sourcePageType: typeof(MessagePage), parameter: registerResult);
                    }

                }
            });
        }
    }
}
