/*
 * Shows the agent's visit lists, fetched through AddressBusinessLogic, in a fresh
 * VisitListViewModel built on each arrival. The view model is bound in its busy state first; the
 * lists are then loaded and added, and the busy flag is cleared last. Back handlers added on
 * arrival lead to the main menu and are removed in OnNavigatedFrom.
 */
namespace Ixlevia.AddressSearch.Uwp.Page
{
    using Ixlevia.BusinessLogic;
    using Ixlevia.ViewModel;
    using System;
    using Windows.Foundation.Metadata;
    using Windows.Phone.UI.Input;
    using Windows.UI.Core;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Navigation;

    /// <summary>
    /// The agent's visit lists by date; a chosen list opens its addresses.
    /// </summary>
    public sealed partial class VisitListPage : Page
    {
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public VisitListPage()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            // Kept in a field so that OnNavigatedFrom removes this same delegate; Handled keeps
            // the system's default back action from also running.
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                Frame?.Navigate(typeof(WorkflowSelectionPage));
                a.Handled = true;
            };

            // HardwareButtons exists only with the phone contract; OnNavigatedFrom repeats the
            // check before removing the handler.
            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate(typeof(WorkflowSelectionPage));
                    a.Handled = true;
                };
            }

            var viewModel = new VisitListViewModel(Frame) { IsSearching = true };
            // Binding before the awaits lets the busy state show while Initialize and the fetch
            // run.
            DataContext = viewModel;
            var addressBusinessLogic = new AddressBusinessLogic();
            await addressBusinessLogic.Initialize();
            var visitLists = await addressBusinessLogic.GetVisitListAsync();
            // A null answer is treated as an empty array, so the page shows its empty-result
            // state.
            foreach (var visitList in visitLists ?? new Model.VisitList[0])
            {
                viewModel.VisitLists.Add(visitList);
            }
            // IsEmptyResult is set from the filled list before IsSearching goes false, so the
            // empty state is correct once the busy state ends.
            viewModel.IsEmptyResult = viewModel.VisitLists.Count == 0;
            viewModel.IsSearching = false;
        }

        /// <summary>
        /// Removes the back handlers added on arrival, so a back press runs only those of the page shown.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            SystemNavigationManager.GetForCurrentView().BackRequested -= _backRequested;

            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed -= _backPressed;
            }
        }
    }
}
