using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Windows.UI.Popups;
using Windows.UI.Xaml.Controls;

namespace Ixlevia.ViewModel
{
    public class TodoListViewModel : BaseViewModel
    {
        private bool _isSearching = false;
        private bool _isEmptyResult = false;

        public ICommand FinishTodoCommand { get; set; }
        public ICommand GotoAddressCommand { get; }

        public ObservableCollection<TodoItem> TodoList { get; } = new ObservableCollection<TodoItem>();

        public bool IsSearching { get { return _isSearching; } set { _isSearching = value; OnPropertyChanged(nameof(IsSearching)); } }
        public bool IsEmptyResult { get { return _isEmptyResult; } set { _isEmptyResult = value; OnPropertyChanged(nameof(IsEmptyResult)); } }

        /// <summary>
        /// Resets IsEmptyResult as well as the list, so a cleared list does not keep reporting the
        /// empty result of the previous search.
        /// </summary>
        public void ClearResults()
        {
            IsEmptyResult = false;
            TodoList.Clear();
        }

        /// <summary>
        /// The frame may be null, as the design-time subclass passes, and navigation then does
        /// nothing because of the null-conditional call.
        /// </summary>
        public TodoListViewModel(Frame frame)
        {
            GotoAddressCommand = new RelayCommand(async (item) =>
            {
                Address address = (item as TodoItem).Address;
                if (address is not null)
                {
                    // Marks the address as a to-do address before navigating, changing the shared
                    // object held by the to-do item, so back returns to the to-do list.
                    address.Type = AddressType.TodoList;
                    frame?.Navigate(typeof(Ixlevia.AddressDetailPage), address);
                }
                else
                {
                    // Without an address, the command shows and awaits a dialog with one Ok
                    // button, and no navigation happens.
                    MessageDialog messageDialog = new MessageDialog(BusinessLogic.LocalizedStrings.GetString("NoAddressDataAvailable"));
                    messageDialog.Commands.Add(new UICommand(BusinessLogic.LocalizedStrings.GetString("Ok")) { Id = 0 });
                    // Index 0 is the Ok button just added, so it becomes the dialog's default
                    // command.
                    messageDialog.DefaultCommandIndex = 0;
                    await messageDialog.ShowAsync();
                }
            });
        }
    }

    public class TodoListViewModelDesignTime : TodoListViewModel
    {
        public TodoListViewModelDesignTime()
            : base(null)
        {
            Fill(this);
        }

        public static void Fill(TodoListViewModel viewModel)
        {
            // Three sample items that differ only in their numbering; each gets its own Address
            // instance with the same values.
            viewModel.TodoList.Add(new TodoItem() { TargetDate = DateTime.MinValue,ActionName = $"Aktion1:Drucker reparieren", ProductName = $"myProduct1", Note = $"my note 1", CustomerNumber = 1, CustomerName = $"Kunde1", Address = new Address() { ErpId = "1337", Location = "Unterweitersdorf, Österreich", Name = "Max Mustermann", ZipCode = "4210", PhoneNumberPrimary = "+43 123 456 789", PhoneNumberSecondary = "+43 123 4567 890" , Email = "max.mustermann@mail.example"} });
            viewModel.TodoList.Add(new TodoItem() { TargetDate = DateTime.MinValue,ActionName = $"Aktion2:Drucker reparieren", ProductName = $"myProduct2", Note = $"my note 2", CustomerNumber = 2, CustomerName = $"Kunde2", Address = new Address() { ErpId = "1337", Location = "Unterweitersdorf, Österreich", Name = "Max Mustermann", ZipCode = "4210", PhoneNumberPrimary = "+43 123 456 789", PhoneNumberSecondary = "+43 123 4567 890" , Email = "max.mustermann@mail.example"} });
            viewModel.TodoList.Add(new TodoItem() { TargetDate = DateTime.MinValue,ActionName = $"Aktion3:Drucker reparieren", ProductName = $"myProduct3", Note = $"my note 3", CustomerNumber = 3, CustomerName = $"Kunde3", Address = new Address() { ErpId = "1337", Location = "Unterweitersdorf, Österreich", Name = "Max Mustermann", ZipCode = "4210", PhoneNumberPrimary = "+43 123 456 789", PhoneNumberSecondary = "+43 123 4567 890" , Email = "max.mustermann@mail.example"} });
        }
    }
}
