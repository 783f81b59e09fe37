using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixlevia
{
    /// <summary>
    /// Logs the device in with the stored e-mail: no e-mail yet leads to registration, a refused
    /// login to the message page, and a login to the main menu.
    /// </summary>
    public sealed partial class LoginPage : Page
    {
        public LoginPage()
        {
            this.InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            CoreBusinessLogic coreBusinessLogic = new CoreBusinessLogic();
            await coreBusinessLogic.Initialize();

            if (CoreBusinessLogic.LoginToken.User.Email == null)
            {
                this.Frame.Navigate(typeof(RegisterPage), CoreBusinessLogic.LoginToken);
                return;
            }

            AuthenticationToken.LoginResult loginResult = await coreBusinessLogic.CheckLogin();

            if (loginResult == AuthenticationToken.LoginResult.Ok)
            {
                await coreBusinessLogic.ChangeLanguage(CoreBusinessLogic.FullToken.User);
                this.Frame.Navigate(typeof(WorkflowSelectionPage));
            }
            else
            {
                this.Frame.Navigate(typeof(MessagePage), loginResult);
            }
        }
    }
}
