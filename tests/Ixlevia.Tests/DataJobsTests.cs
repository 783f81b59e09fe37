/*
 * Drives the app end to end against an in-process address-search server. Each test starts the app,
 * taps view-model commands and then checks the page that ends up showing, the dialogs raised and
 * the view models' state. Registration and login results lead to the message page, whose text is a
 * localized string looked up by result type and value. The later tests start from the main menu
 * and walk into address search, visit lists and the to-do list. They check filtering, empty
 * results, detail pages, finishing items and that back navigation returns to where it should.
 */
using System.Linq;
using Ixlevia.AddressSearch.Uwp.Page;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Ixlevia.ViewModel;
using WindowsStandIn;
using Xunit;
using static Ixlevia.Tests.AppRun;

namespace Ixlevia.Tests
{
    public class DataJobsTests
    {
        /// <summary>
        /// Uses the same employee email as the start-up tests, so WithDevice, login and
        /// registration all act on one account.
        /// </summary>
        private const string Anna = AppStartTests.Anna;

        /// <summary>
        /// The message view model is the DataContext of the page's MessageControl, not of the page
        /// itself, so it is read from that control.
        /// </summary>
        private static MessageViewModel Message() => (MessageViewModel)Page<MessagePage>().MessageControl.DataContext;

        /// <summary>
        /// Starting with no email and no device registration is expected to leave the app on the
        /// register page, whose DataContext is cast to the register view model.
        /// </summary>
        private static RegisterViewModel StartUnregistered(Server server)
        {
            Start(server.Address);
            return (RegisterViewModel)Page<RegisterPage>().DataContext;
        }

        [Fact]
        public void Register_stores_the_email_and_logs_in_or_shows_why_not()
        {
            using var server = new Server();
            var register = StartUnregistered(server);
            // With no email entered, Register is refused with exactly one dialog, before any
            // result reaches the message page.
            Tap(register.RegisterCommand);
            Assert.Equal(LocalizedStrings.GetString("RegisterEmailNotNull"), Assert.Single(Host.Dialogs).Content);

            // An email the server doesn't know gets the Failed result on the message page.
            register.Email = "nobody@ixlevia.example";
            Tap(register.RegisterCommand);
            Assert.Equal(LocalizedStrings.GetString("RegisterResult_Failed"), Message().Message);

            // Restarting gives a fresh register page and view model. The known email registers and
            // leads straight to the main menu.
            register = StartUnregistered(server);
            register.Email = Anna;
            Tap(register.RegisterCommand);
            Page<WorkflowSelectionPage>();

            // Registering the same email again on the same server reports AlreadyRegistered, which
            // shows that the server kept the first registration.
            register = StartUnregistered(server);
            register.Email = Anna;
            Tap(register.RegisterCommand);
            Assert.Equal(LocalizedStrings.GetString("RegisterResult_AlreadyRegistered"), Message().Message);
        }

        [Fact]
        public void Refused_login_shows_its_message_the_versions_and_the_info_button()
        {
            const string eva = "eva.maier@ixlevia.example";
            // The device is registered for this user, yet the login is still refused because the
            // user's rights were removed.
            using var server = new Server().WithDevice(eva);
            Start(server.Address, eva);

            var message = Message();
            // A refused login shows as a warning with the info button and no OK button, so there
            // is no way forward into the app.
            Assert.Equal(LocalizedStrings.GetString("LoginResult_FoundButRightsRemoved"), message.Message);
            Assert.Equal(MessageViewModel.MessageStatus.Warning, message.Status);
            Assert.True(message.ShowInfoButton);
            Assert.False(message.ShowOkButton);
            var version = (VersionInformationViewModel)Page<MessagePage>().VersionInformation.DataContext;
            Assert.Equal(("1.4.2.0", "2.7.1"), (version.ClientVersion, version.ServerVersion));

            // The info page opens from the message page, and back returns to the message page.
            Tap(message.GoToInformationCommand);
            Page<InfoPage>();
            Host.PressBack();
            Page<MessagePage>();
        }

        [Fact]
        public void Message_page_words_each_result_and_offers_its_button()
        {
            using var server = new Server();
            var frame = Start(server.Address);
            // Every value of both result enums is boxed as object so that a single loop can cover
            // two enum types.
            foreach (var result in System.Enum.GetValues<AuthenticationToken.LoginResult>().Cast<object>()
                .Concat(System.Enum.GetValues<AuthenticationToken.RegisterResult>().Cast<object>()))
            {
                // The frame navigates to the message page with the result as its parameter, so
                // each result is shown without a real login.
                Host.Run(() => frame.Navigate(typeof(MessagePage), result));
                var message = Message();
                // The resource key is the enum type name, an underscore and the value, for example
                // LoginResult_FoundButRightsRemoved or RegisterResult_AlreadyRegistered.
                Assert.Equal(LocalizedStrings.GetString($"{result.GetType().Name}_{result}"), message.Message);
                // Only an Ok result, from either enum, offers the OK button.
                Assert.Equal(result.ToString() == "Ok", message.ShowOkButton);
                // Only failed logins get the info button, so a failed registration shows neither
                // button.
                Assert.Equal(result is AuthenticationToken.LoginResult && result.ToString() != "Ok", message.ShowInfoButton);
                // OK leads on to address search. The next iteration navigates the same frame back
                // to the message page.
                if (message.ShowOkButton)
                {
                    Tap(message.OkCommand);
                    Page<AddressSearchPage>();
                }
            }
        }

        [Fact]
        public void Main_menu_shows_four_tiles_and_opens_their_pages()
        {
            using var server = new Server().WithDevice(Anna);
            Start(server.Address, Anna);
            var menu = (WorkflowSelectionViewModel)Page<WorkflowSelectionPage>().WorkflowSelection.DataContext;

            // The tile order is fixed: address search, visit lists, to-do list, info.
            Assert.Equal(new[] { WorkflowSelectionContext.AddressSearch, WorkflowSelectionContext.VisitorList, WorkflowSelectionContext.TodoList, WorkflowSelectionContext.Info },
                menu.WorkflowSelections.Select(w => w.Context));
            // Only the first three tiles are checked by name. The info tile is checked by its icon
            // URI instead.
            Assert.Equal(new[] { "Address search", "Visit lists", "To-do list" }, menu.WorkflowSelections.Take(3).Select(w => w.Name));
            Assert.Equal("ms-appx:///Assets/icons/info.png", menu.WorkflowSelections[3].Image.UriSource.ToString());

            // Each tile is paired by position with the page type it should open.
            foreach (var (tile, page) in menu.WorkflowSelections.Zip(new[] { typeof(AddressSearchPage), typeof(VisitListPage), typeof(TodoListPage), typeof(InfoPage) }))
            {
                Tap(menu.NavigateToContextCommand, tile);
                Assert.Equal(page, Page<object>().GetType());
                // Back from each page must return to the menu before the next tile is tried.
                Host.PressBack();
                Page<WorkflowSelectionPage>();
            }

            // The pages left behind no back handlers: back on the main menu navigates nowhere.
            int seen = Host.Navigations.Count;
            Host.PressBack();
            Assert.Equal(seen, Host.Navigations.Count);
        }

        [Fact]
        public void Address_search_finds_clears_and_opens_details_with_sorted_contacts_and_discounts()
        {
            using var server = new Server().WithDevice(Anna);
            OpenTile(server, WorkflowSelectionContext.AddressSearch);
            var page = Page<AddressSearchPage>();
            var criteria = (AddressSearchViewModel)page.DataContext;
            var results = (AddressSearchResultViewModel)page.SearchResultControl.DataContext;

            // A location-only search in lower case finds both addresses, so the location match
            // ignores case.
            criteria.Location = "linz";
            Tap(criteria.SearchCommand, criteria);
            Assert.Equal(new[] { "Bauhof Lindner", "Druckerei Steiner" }, results.SearchResults.Select(a => a.Name));
            Assert.False(results.IsEmptyResult);

            // Criteria combine: the location is still set, and adding a name and zip code leaves
            // nothing to match, which turns on the empty flag.
            criteria.Name = "Steiner";
            criteria.ZipCode = "4020";
            Tap(criteria.SearchCommand, criteria);
            Assert.Empty(results.SearchResults);
            Assert.True(results.IsEmptyResult);

            // The criteria are read from the page again after Clear. Clear resets all three fields
            // to null and also turns the empty-result flag off.
            Tap(criteria.ClearCommand, criteria);
            criteria = (AddressSearchViewModel)page.DataContext;
            Assert.Equal((null, null, null), (criteria.Name, criteria.ZipCode, criteria.Location));
            Assert.False(results.IsEmptyResult);

            // A name search matches a single address, and its details open with that result as the
            // parameter.
            criteria.Name = "bauhof";
            Tap(criteria.SearchCommand, criteria);
            Tap(results.ShowDetailsCommand, results.SearchResults.Single());
            var details = Page<AddressDetailPage>();
            // The short description is the zip code followed by the name.
            Assert.Equal("4020 Bauhof Lindner", ((AddressViewModel)details.CtrlAddressControl.DataContext).ShortDescription);
            // Contacts are listed sorted by name. The second discount has no article.
            Assert.Equal(new[] { "Franz Auer", "Maria Koller", "Sabine Lindner" },
                ((ContactPersonListViewModel)details.ContactPersonControl.DataContext).ContactPersons.Select(c => c.Name));
            Assert.Equal(new[] { "LP-200", null }, ((DiscountViewModel)details.DiscountsControl.DataContext).Discounts.Select(d => d.Article));

            // Back returns the very same search page instance, so criteria and results survive the
            // visit to the details.
            Host.PressBack();
            Assert.Same(page, Page<AddressSearchPage>());

            // With the server stopped, opening details again raises one error dialog for contacts
            // and one for discounts. Both lists are sorted before comparing, so the order the
            // dialogs appear in doesn't matter.
            server.Dispose();
            Tap(results.ShowDetailsCommand, results.SearchResults.Single());
            Assert.Equal(new[] { LocalizedStrings.GetString("ContactPersonDataError"), LocalizedStrings.GetString("DiscountsDataError") }.Order(),
                Host.Dialogs.Select(d => d.Content).Order());
        }

        [Fact]
        public void Visit_lists_by_date_open_their_addresses_and_lead_back()
        {
            using var server = new Server().WithDevice(Anna);
            OpenTile(server, WorkflowSelectionContext.VisitorList);
            var visitLists = (VisitListViewModel)Page<VisitListPage>().DataContext;
            // The visit lists arrive in date order, checked here through their notes.
            Assert.Equal(new[] { "Linz", "Muehlviertel" }, visitLists.VisitLists.Select(v => v.Note));

            // Opening the first visit list shows its addresses, each typed as a visit-list
            // address.
            Tap(visitLists.ShowDetailsCommand, visitLists.VisitLists[0]);
            var addresses = (AddressSearchResultViewModel)Page<VisitListAddressesPage>().SearchResultControl.DataContext;
            Assert.Equal(new[] { "Bauhof Lindner", "Druckerei Steiner" }, addresses.SearchResults.Select(a => a.Name));
            Assert.All(addresses.SearchResults, a => Assert.Equal(AddressType.VisitListAddress, a.Type));

            // Details of an address open from the visit-list addresses, and back returns to that
            // list.
            Tap(addresses.ShowDetailsCommand, addresses.SearchResults[1]);
            Page<AddressDetailPage>();
            Host.PressBack();
            Page<VisitListAddressesPage>();

            // A second visit of the cached pages: each back press navigates once.
            Tap(addresses.ShowDetailsCommand, addresses.SearchResults[0]);
            // Counting from here isolates the two back presses. Each press must add exactly one
            // navigation, first to the address list and then to the visit lists.
            int seen = Host.Navigations.Count;
            Host.PressBack();
            Host.PressBack();
            Assert.Equal(new[] { "VisitListAddressesPage", "VisitListPage" }, Host.Navigations.Skip(seen));
        }

        [Fact]
        public async System.Threading.Tasks.Task Todo_list_by_target_date_finishes_items_and_opens_their_addresses()
        {
            using var server = new Server().WithDevice(Anna);
            OpenTile(server, WorkflowSelectionContext.TodoList);
            var todos = (TodoListViewModel)Page<TodoListPage>().DataContext;
            // Items are ordered by target date, so their ids come out of numeric order: 901, 902,
            // 900.
            Assert.Equal(new[] { 901, 902, 900 }, todos.TodoList.Select(t => t.ActionId));

            // Finishing the first item removes it from the list and also on the server. The server
            // is queried directly with agent id 7, the id the info test shows for this user.
            Tap(todos.FinishTodoCommand, todos.TodoList[0]);
            Assert.Equal(new[] { 902, 900 }, todos.TodoList.Select(t => t.ActionId));
            var token = new AuthenticationToken { AgentId = 7 };
            Assert.DoesNotContain(await server.Service.GetTodoItemsAsync(token), t => t.ActionId == 901);

            // The item now first in the list has no address, so a dialog says so and nothing
            // opens.
            Tap(todos.GotoAddressCommand, todos.TodoList[0]);
            Assert.Equal(LocalizedStrings.GetString("NoAddressDataAvailable"), Assert.Single(Host.Dialogs).Content);

            // The next item opens the detail page of its own address, and back returns to the
            // to-do list.
            Tap(todos.GotoAddressCommand, todos.TodoList[1]);
            Assert.Equal("Autohaus Wimmer", ((AddressViewModel)Page<AddressDetailPage>().CtrlAddressControl.DataContext).Name);
            Host.PressBack();
            Page<TodoListPage>();
        }
    }
}
