namespace Ixlevia.AddressSearch.Uwp.Page
{
    using Ixlevia.BusinessLogic;
    using Ixlevia.ViewModel;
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
        public VisitListPage()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            SystemNavigationManager.GetForCurrentView().BackRequested += (s, a) =>
            {
                Frame?.Navigate(typeof(WorkflowSelectionPage));
                a.Handled = true;
            };

            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += (s, a) =>
                {
                    Frame?.Navigate(typeof(WorkflowSelectionPage));
                    a.Handled = true;
                };
            }

            var viewModel = new VisitListViewModel(Frame) { IsSearching = true };
            DataContext = viewModel;
            var addressBusinessLogic = new AddressBusinessLogic();
            await addressBusinessLogic.Initialize();
            var visitLists = await addressBusinessLogic.GetVisitListAsync();
            foreach (var visitList in visitLists ?? new Model.VisitList[0])
            {
                viewModel.VisitLists.Add(visitList);
            }
            viewModel.IsEmptyResult = viewModel.VisitLists.Count == 0;
            viewModel.IsSearching = false;
        }
    }
}
