/*
 * Checks the app's hand-offs to the device: phone calls, text messages, mail, map navigation, the
 * caller-id background task, the phone cache and the UI language. Each test logs in against an
 * in-process server, opens a menu tile and taps view-model commands. It then checks what Host
 * recorded, such as placed calls, sent mails, launched URIs, dialogs, log lines and registered
 * background tasks.
 */
using System.IO;
using System.Linq;
using Ixlevia.BusinessLogic;
using Ixlevia.Core.Shared;
using Ixlevia.Model;
using Ixlevia.ViewModel;
using Windows.ApplicationModel.Background;
using Windows.Globalization;
using Windows.Storage;
using WindowsStandIn;
using Xunit;
using static Ixlevia.Tests.AppRun;

namespace Ixlevia.Tests
{
    public class DeviceJobsTests
    {
        private const string Anna = AppStartTests.Anna;

        /// <summary>Logs in, searches by name and returns the result list.</summary>
        private static AddressSearchResultViewModel Search(Server server, string name)
        {
            // A test may call this several times on one server, and each call goes through
            // OpenTile again before searching.
            OpenTile(server, WorkflowSelectionContext.AddressSearch);
            var criteria = (AddressSearchViewModel)Page<AddressSearchPage>().DataContext;
            criteria.Name = name;
            Tap(criteria.SearchCommand, criteria);
            return (AddressSearchResultViewModel)Page<AddressSearchPage>().SearchResultControl.DataContext;
        }

        private static InfoViewModel OpenInfo(Server server)
        {
            OpenTile(server, WorkflowSelectionContext.Info);
            return (InfoViewModel)Page<InfoPage>().DataContext;
        }

        [Fact]
        public void Address_actions_call_mail_report_and_navigate()
        {
            using var server = new Server().WithDevice(Anna);
            var results = Search(server, "Bauhof");
            Tap(results.ShowDetailsCommand, results.SearchResults[0]);
            var address = (AddressViewModel)Page<AddressDetailPage>().CtrlAddressControl.DataContext;

            // The primary phone, email and failure-report commands each take the address as their
            // parameter. Their effects are collected by Host and checked together below.
            Tap(address.PhoneNumberPrimaryCommand, address);
            Tap(address.EmailCommand, address);
            Tap(address.ReportAddressFailureCommand, address);
            Assert.Equal(("+43 732 100 200", "Bauhof Lindner"), Assert.Single(Host.PhoneCalls));
            Assert.Equal("office@bauhof-lindner.example", Host.Emails[0].To.Single().Address);
            // The report is the second mail: its subject carries the address name and its body the
            // ERP id.
            Assert.Equal("Address failure report (1 / Bauhof Lindner)", Host.Emails[1].Subject);
            Assert.Contains("ErpId: 10001", Host.Emails[1].Body);
            // A command taken from a new, empty view model still mails the address passed in. This
            // shows the command reads its data from the parameter, not from its own instance.
            Tap(new AddressViewModel().EmailCommand, address);
            Assert.Equal("office@bauhof-lindner.example", Host.Emails[2].To.Single().Address);

            // Navigate launches a single drive-to URI built from the address's latitude and
            // longitude.
            Tap(results.NavigateCommand, results.SearchResults[0]);
            Assert.Equal("ms-drive-to:?destination.latitude=48.3069&destination.longitude=14.2858", Assert.Single(Host.LaunchedUris).OriginalString);

            results = Search(server, "Steiner");
            // This address's secondary number is null, and the invalid-number dialog is formatted
            // with that null.
            Tap(results.PhoneNumberSecondaryCommand, results.SearchResults[0]);
            Assert.Equal(LocalizedStrings.GetString("PhoneNumberNotValid", new object[] { null }), Assert.Single(Host.Dialogs).Content);

            results = Search(server, "Zirbe");
            // For this address no URI is launched at all. Instead, a map-loading dialog names its
            // street, town and country.
            Tap(results.NavigateCommand, results.SearchResults[0]);
            Assert.Equal(LocalizedStrings.GetString("MapLoadingFailed", "Almweg 1, Maishofen, Austria"), Assert.Single(Host.Dialogs).Content);
            Assert.Empty(Host.LaunchedUris);
        }

        [Fact]
        public void Contact_person_actions_call_text_and_mail()
        {
            using var server = new Server().WithDevice(Anna);
            var results = Search(server, "Bauhof");
            Tap(results.ShowDetailsCommand, results.SearchResults[0]);
            var contacts = (ContactPersonListViewModel)Page<AddressDetailPage>().ContactPersonControl.DataContext;
            var sabine = contacts.ContactPersons.Single(c => c.Name == "Sabine Lindner");

            // Calls go to both of the contact's numbers, in the order tapped. The text message
            // goes to the number passed in and the mail to the contact's email.
            Tap(contacts.PhoneNumberPrimaryCommand, sabine);
            Tap(contacts.PhoneNumberSecondaryCommand, sabine);
            Tap(contacts.SmsCommand, sabine.PhoneNumberPrimary);
            Tap(contacts.EmailCommand, sabine);

            Assert.Equal(new[] { ("+43 664 111 001", "Sabine Lindner"), ("+43 732 100 210", "Sabine Lindner") }, Host.PhoneCalls);
            Assert.Equal("+43 664 111 001", Assert.Single(Assert.Single(Host.SmsMessages).Recipients));
            Assert.Equal("sabine@bauhof-lindner.example", Assert.Single(Host.Emails).To.Single().Address);
        }

        [Fact]
        public void Info_page_shows_the_token_and_manages_caller_id()
        {
            using var server = new Server().WithDevice(Anna);
            var info = OpenInfo(server);
            // The info page shows the logged-in token's email and agent id along with the server's
            // address and version.
            Assert.Equal((Anna, 7, server.Address, "2.7.1"), (info.Token.User.Email, info.Token.AgentId, info.ServerAddress, info.ServerVersion));
            Assert.Equal(TTextPrivilegs.NormalUser, info.Token.User.Privileges);

            // Send info writes one mail whose body lists the token's email and agent id.
            Tap(info.SendInfoCommand);
            Assert.StartsWith("User Info", Host.Emails.Single().Subject);
            Assert.Contains($"e-Mail={Anna}", Host.Emails.Single().Body);
            Assert.Contains("Agent Id=7", Host.Emails.Single().Body);

            // Registering twice still leaves a single task named CallerLookupTask, so a repeated
            // registration adds no duplicate, and unregistering removes it.
            Tap(info.RegisterCallerTaskCommand);
            Tap(info.RegisterCallerTaskCommand);
            Assert.Equal("CallerLookupTask", Assert.Single(BackgroundTaskRegistration.AllTasks.Values).Name);
            Tap(info.UnregisterCallerTaskCommand);
            Assert.Empty(BackgroundTaskRegistration.AllTasks);

            // With background access denied, registration shows one dialog and registers no task.
            Host.BackgroundAccess = BackgroundAccessStatus.DeniedByUser;
            Tap(info.RegisterCallerTaskCommand);
            Assert.Equal(LocalizedStrings.GetString("CallerIdAccessDenied"), Assert.Single(Host.Dialogs).Content);
            Assert.Empty(BackgroundTaskRegistration.AllTasks);

            // The caller settings command opens a system settings UI, which Host records in its
            // log. Back from the info page then returns to the menu.
            Tap(info.CallerUiSettingsCommand);
            Assert.Contains("Phone call origin settings UI", Host.Log);
            Host.PressBack();
            Page<WorkflowSelectionPage>();
        }

        [Fact]
        public void Phone_cache_after_login_gives_caller_id_for_incoming_calls()
        {
            using var server = new Server().WithDevice(Anna);
            var info = OpenInfo(server);
            // After login the phone list is cached as a text file in the local cache folder, and
            // the file contains the address's street.
            string cache = Path.Combine(ApplicationData.Current.LocalCacheFolder.Path, "ixlevia.phones.txt");
            Assert.Contains("Hafenstrasse 12", File.ReadAllText(cache));
            System.Collections.Generic.List<Phone> phones = null;
            // Reading the cache back through the business logic gives 11 phones.
            Host.Run(async () => phones = await new AddressBusinessLogic().GetPhones());
            Assert.Equal(11, phones.Count);

            Tap(info.RegisterCallerTaskCommand);
            // Once the task is registered, an incoming number written with unusual spacing still
            // resolves to an address. The result shows the name, street, town line and the app's
            // own category.
            var origin = Host.IncomingCall("+4366410 0201");
            Assert.Equal(("Bauhof Lindner", "Hafenstrasse 12", "4020 Linz, Austria", "Ixlevia"),
                (origin.DisplayName, origin.Location, origin.CategoryDescription, origin.Category));
            // A number with no cached match yields no origin at all.
            Assert.Null(Host.IncomingCall("+43 1 234 567"));
        }

        [Fact]
        public void Login_switches_the_ui_language_to_the_users()
        {
            const string lukas = "lukas.gruber@ixlevia.example";
            using var server = new Server().WithDevice(lukas);
            Start(server.Address, lukas);

            Page<WorkflowSelectionPage>();
            // After this user's login the primary language override is de, so the UI language
            // comes from the user.
            Assert.Equal("de", ApplicationLanguages.PrimaryLanguageOverride);
        }
    }
}
