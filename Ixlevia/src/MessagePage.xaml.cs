/*
 * Shows a status message chosen by the navigation parameter, next to a panel with the client and
 * server versions. On each navigation it first builds the version panel once, using a freshly
 * initialised CoreBusinessLogic. It then picks the message view model: it reuses the one from a
 * MessagePage passed as parameter, or maps a login or registration result to a localized message,
 * status and buttons. Finally it fetches the server version again and rebinds the version panel,
 * and both version steps swallow any exception.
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
    public sealed partial class MessagePage : Page
    {
        private Ixlevia.ViewModel.VersionInformationViewModel _versionInformationViewModel;
        /// <summary>
        /// Set only inside the first-time setup block; the version refresh at the end of
        /// OnNavigatedTo reuses it on every later visit.
        /// </summary>
        private CoreBusinessLogic _coreBusinessLogic;

        public MessagePage()
        {
            this.InitializeComponent();
            // Caching keeps this instance across navigations, so the version panel's DataContext
            // survives and the first-time setup in OnNavigatedTo is normally skipped on return
            // visits.
            this.NavigationCacheMode = NavigationCacheMode.Enabled;
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            try
            {
                // Acts as a run-once flag: if Initialize or the version fetch throws, DataContext
                // stays null and the setup is tried again on the next visit.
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
            }
            catch (Exception)
            {
                // nothing
            }

            // A MessagePage as parameter means an earlier message is shown again, so its view
            // model is taken over unchanged rather than rebuilt.
            var messagePage = e.Parameter as MessagePage;
            Ixlevia.ViewModel.MessageViewModel viewModel;
            if (messagePage != null)
            {
                viewModel = (Ixlevia.ViewModel.MessageViewModel)messagePage.MessageControl.DataContext;
            }
            else
            {
                viewModel = new Ixlevia.ViewModel.MessageViewModel();
                // A boxed enum unboxes through as into a nullable only when its type matches, so a
                // RegisterResult or any other parameter yields null here and falls to the
                // registration branch.
                var loginResult = (e.Parameter as Ixlevia.Model.AuthenticationToken.LoginResult?);
                if (loginResult != null)
                {
                    // Warning with no OK button is the default for every login result; only the Ok
                    // case below switches to Info and adds the button.
                    viewModel.Status = Ixlevia.ViewModel.MessageViewModel.MessageStatus.Warning;
                    viewModel.ShowOkButton = false;
                    if (loginResult != Ixlevia.Model.AuthenticationToken.LoginResult.Ok)
                    {
                        // Every failed login offers the info page, which receives this page as its
                        // parameter; the command ignores its own argument.
                        viewModel.GoToInformationCommand = new RelayCommand(o => this.Frame?.Navigate(typeof(InfoPage), this));
                        viewModel.ShowInfoButton = true;
                    }
                    // A result with no matching case keeps the Warning defaults and leaves Message
                    // unset.
                    switch (loginResult)
                    {
                        case Ixlevia.Model.AuthenticationToken.LoginResult.NotFound:
                            viewModel.Message = LocalizedStrings.GetString("LoginResult_NotFound");
                            break;
                        case Ixlevia.Model.AuthenticationToken.LoginResult.NoConnection:
                            viewModel.Message = LocalizedStrings.GetString("LoginResult_NoConnection");
                            break;
                        case Ixlevia.Model.AuthenticationToken.LoginResult.FoundButNoRights:
                            viewModel.Message = LocalizedStrings.GetString("LoginResult_FoundButNoRights");
                            break;
                        case Ixlevia.Model.AuthenticationToken.LoginResult.FoundButRightsRemoved:
                            viewModel.Message = LocalizedStrings.GetString("LoginResult_FoundButRightsRemoved");
                            break;
                        case Ixlevia.Model.AuthenticationToken.LoginResult.Ok:
                            viewModel.Message = LocalizedStrings.GetString("LoginResult_Ok");
                            viewModel.Status = Ixlevia.ViewModel.MessageViewModel.MessageStatus.Info;
                            viewModel.ShowOkButton = true;
                            viewModel.ButtonText = LocalizedStrings.GetString("GoBackToMainPage");
                            // Navigates without a parameter; if Frame is null the command does
                            // nothing.
                            viewModel.OkCommand = new RelayCommand(o => Frame?.Navigate(typeof(AddressSearchPage)));
                            break;
                    }
                }
                else
                {
                    // Same nullable unboxing as for the login result; if this also gives null, the
                    // default view model is shown as created.
                    var registerResult = (e.Parameter as Ixlevia.Model.AuthenticationToken.RegisterResult?);
                    if (registerResult != null)
                    {
                        // Registration failures get no info button, unlike failed logins.
                        viewModel.Status = Ixlevia.ViewModel.MessageViewModel.MessageStatus.Warning;
                        viewModel.ShowOkButton = false;
                        switch (registerResult)
                        {
                            case Ixlevia.Model.AuthenticationToken.RegisterResult.AlreadyRegistered:
                                viewModel.Message = LocalizedStrings.GetString("RegisterResult_AlreadyRegistered");
                                break;
                            case Ixlevia.Model.AuthenticationToken.RegisterResult.Failed:
                                viewModel.Message = LocalizedStrings.GetString("RegisterResult_Failed");
                                break;
                            case Ixlevia.Model.AuthenticationToken.RegisterResult.Ok:
                                viewModel.Message = LocalizedStrings.GetString("RegisterResult_Ok");
                                viewModel.Status = Ixlevia.ViewModel.MessageViewModel.MessageStatus.Info;
                                viewModel.ShowOkButton = true;
                                viewModel.ButtonText = LocalizedStrings.GetString("GoBackToMainPage");
                                viewModel.OkCommand = new RelayCommand(o => Frame?.Navigate(typeof(AddressSearchPage)));
                                break;
                        }
                    }
                }
            }
            // Bound here, outside the guarded setup, so the message appears even when the version
            // setup failed.
            this.MessageControl.DataContext = viewModel;

            // The server version is fetched again on every visit. A failure is swallowed as above,
            // for instance when the guarded setup threw before the business logic was initialised.
            try
            {
                this._versionInformationViewModel = new Ixlevia.ViewModel.VersionInformationViewModel
                {
                    ClientVersion = Ixlevia.BusinessLogic.CoreBusinessLogic.GetClientVersion(),
                    ServerVersion = await _coreBusinessLogic.GetServerVersion()
                };

                VersionInformation.DataContext = this._versionInformationViewModel;
            }
            catch (Exception)
            {
                // nothing
            }
        }
    }
}
