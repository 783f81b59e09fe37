/*
 * Starts the app through AppRun, each time in a fresh host with its own temporary app data, and
 * checks which page the frame ends on and what state the app reaches. With no stored email the app
 * passes the login page and opens the register page. With a registered device on the test server
 * it logs in and opens the main menu. With no server listening, each failing call opens a support
 * email. Host.Navigations, Host.Emails and CoreBusinessLogic.FullToken carry the results from the
 * app to the assertions.
 */
using System.Collections.Generic;
using Ixlevia.BusinessLogic;
using Ixlevia.ViewModel;
using WindowsStandIn;
using Xunit;

namespace Ixlevia.Tests
{
    public class AppStartTests
    {
        internal const string Anna = "anna.berger@ixlevia.example";

        [Fact]
        public void Start_without_stored_email_opens_register_page_with_the_login_token()
        {
            var frame = AppRun.Start();

            var page = Assert.IsType<RegisterPage>(frame.Content);
            var viewModel = Assert.IsType<RegisterViewModel>(page.DataContext);
            Assert.Equal(CoreBusinessLogic.GetAshwid(), viewModel.Token.Ashwid);
            // The id is two or more dash-separated groups of two uppercase hex digits, such as
            // 0A-FF.
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})+$", viewModel.Token.Ashwid);
            Assert.False(string.IsNullOrEmpty(viewModel.Token.User.FirstName));
            Assert.False(string.IsNullOrEmpty(viewModel.Token.User.AccountName));
            // Frame.Navigate adds each page type's name to Host.Navigations, so this is the exact
            // order of pages shown.
            Assert.Equal(new[] { "LoginPage", "RegisterPage" }, Host.Navigations);

            // Without a signed-in user the token has no names; registering still logs in.
            using var server = new Server();
            AppRun.Start(server.Address, signedInUser: false);
            viewModel = (RegisterViewModel)AppRun.Page<RegisterPage>().DataContext;
            Assert.Null(viewModel.Token.User.FirstName);
            viewModel.Email = Anna;
            AppRun.Tap(viewModel.RegisterCommand);
            AppRun.Page<WorkflowSelectionPage>();
        }

        [Fact]
        public void Start_with_registered_device_logs_in_and_opens_the_main_menu()
        {
            using var server = new Server().WithDevice(Anna);
            var frame = AppRun.Start(server.Address, Anna);

            var page = Assert.IsType<WorkflowSelectionPage>(frame.Content);
            var version = Assert.IsType<VersionInformationViewModel>(page.VersionInformation.DataContext);
            Assert.Equal("1.4.2.0", version.ClientVersion);
            Assert.Equal("2.7.1", version.ServerVersion);
            Assert.Equal(7, CoreBusinessLogic.FullToken.AgentId);
            Assert.Empty(Host.Emails);
        }

        [Fact]
        public void Failing_service_calls_give_null_and_open_a_support_email()
        {
            // Without an address, AppRun points at a loopback port whose listener was already
            // stopped, so every service call fails.
            var frame = AppRun.Start();

            var email = Assert.Single(Host.Emails);
            Assert.StartsWith("Server not available", email.Subject);
            Assert.Contains("Server address: http://127.0.0.1:", email.Body);
            Assert.Contains("Client Version: 1.4.2.0", email.Body);
            var page = (RegisterPage)frame.Content;
            Assert.Null(((VersionInformationViewModel)page.VersionInformation.DataContext).ServerVersion);

            List<Model.Phone> phones = null;
            Host.Run(async () => phones = await new AddressBusinessLogic().GetPhones());
            Assert.Empty(phones);
            Assert.StartsWith("Error occurred", Host.Emails[1].Subject);
        }
    }
}
