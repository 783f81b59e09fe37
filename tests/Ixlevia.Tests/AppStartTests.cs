using Ixlevia.BusinessLogic;
using Ixlevia.ViewModel;
using WindowsStandIn;
using Xunit;

namespace Ixlevia.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void Start_without_stored_email_opens_register_page_with_the_login_token()
        {
            var frame = AppRun.Start();

            var page = Assert.IsType<RegisterPage>(frame.Content);
            var viewModel = Assert.IsType<RegisterViewModel>(page.DataContext);
            Assert.Equal(CoreBusinessLogic.GetAshwid(), viewModel.Token.Ashwid);
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})+$", viewModel.Token.Ashwid);
            Assert.False(string.IsNullOrEmpty(viewModel.Token.User.FirstName));
            Assert.False(string.IsNullOrEmpty(viewModel.Token.User.AccountName));
            Assert.Equal(new[] { "LoginPage", "RegisterPage" }, Host.Navigations);
        }
    }
}
