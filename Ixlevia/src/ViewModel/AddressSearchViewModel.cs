/*
 * Extends the address view model with search and clear commands whose actions the caller supplies,
 * so the same address fields can also serve as search input.
 */
namespace Ixlevia.ViewModel
{
    using System;
    using System.Windows.Input;
    using Core;
    using Model;

    public class AddressSearchViewModel : AddressViewModel
    {
        public ICommand SearchCommand { get; set; }
        public ICommand ClearCommand { get; set; }

        public AddressSearchViewModel(Action<object> searchExecutionAction, Action<object> clearExecutionAction, Address address = null) : base(address)
        {
            SearchCommand = new RelayCommand(searchExecutionAction);
            ClearCommand = new RelayCommand(clearExecutionAction);
        }

    }
}
