namespace Ixlevia.AddressSearch.Uwp.Page
{
    using System.Collections.Generic;
    using Ixlevia.BusinessLogic;
    using Ixlevia.Core;
    using Ixlevia.Model;
    using Ixlevia.ViewModel;
    using System;
    using Windows.Foundation.Metadata;
    using Windows.Phone.UI.Input;
    using Windows.UI.Core;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Navigation;

    /// <summary>
    /// The agent's open to-dos by target date; a finished to-do is marked done on the server and
    /// leaves the list.
    /// </summary>
    public sealed partial class TodoListPage : Page
    {
        private EventHandler<BackRequestedEventArgs> _backRequested;
        private EventHandler<BackPressedEventArgs> _backPressed;

        public TodoListPage()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility = AppViewBackButtonVisibility.Visible;
            // The delegate is kept in a field so that OnNavigatedFrom can remove this same
            // instance; setting Handled stops the system's default back behaviour from also
            // running.
            SystemNavigationManager.GetForCurrentView().BackRequested += _backRequested = (s, a) =>
            {
                Frame?.Navigate(typeof(WorkflowSelectionPage));
                a.Handled = true;
            };

            // The hardware back button exists only where the phone contract is present, and
            // OnNavigatedFrom uses the same check, so it removes only a handler that was added.
            if (ApiInformation.IsApiContractPresent("Windows.Phone.PhoneContract", 1, 0))
            {
                HardwareButtons.BackPressed += _backPressed = (s, a) =>
                {
                    Frame?.Navigate(typeof(WorkflowSelectionPage));
                    a.Handled = true;
                };
            }

            // IsSearching is already true when the view model is bound, so the page shows its busy
            // state from the first frame.
            var viewModel = new TodoListViewModel(Frame) { IsSearching = true };
            var addressBusinessLogic = new AddressBusinessLogic();
            // The command shares addressBusinessLogic, which is initialized below; the item is
            // removed only after the await, so if the server call throws, it stays in the list.
            viewModel.FinishTodoCommand = new RelayCommand(async (item) =>
            {
                await addressBusinessLogic.SetTodoItemToDone(item as TodoItem);
                viewModel.TodoList.Remove(item as TodoItem);
            });
            DataContext = viewModel;
            await addressBusinessLogic.Initialize();
            var todoItems = await addressBusinessLogic.GetTodoItems();
            // A null answer counts as no to-dos, which sets IsEmptyResult instead of failing in
            // the loop.
            foreach (var todoItem in todoItems ?? new List<TodoItem>())
            {
                viewModel.TodoList.Add(todoItem);
            }
            viewModel.IsEmptyResult = viewModel.TodoList.Count == 0;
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
