/*
 * Holds discount search results for a page. The caller supplies the search action, which becomes
 * SearchCommand, while Discounts and IsSearching are public so that code can fill the list and
 * flag a running search. ClearResults empties the collection, and the design-time subclass adds
 * three sample rows.
 */
using Ixlevia.Core;
using Ixlevia.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Ixlevia.ViewModel
{
    public class DiscountViewModel : BaseViewModel
    {
        public ICommand SearchCommand { get; set; }

        public ObservableCollection<Discount> Discounts { get; } = new ObservableCollection<Discount>();

        private bool _isSearching = false;

        public DiscountViewModel(Action<object> searchExecutionAction)
        {
            // With a null action, as the design-time subclass passes, SearchCommand stays null.
            if (searchExecutionAction != null)
                SearchCommand = new RelayCommand(searchExecutionAction);
        }

        #region getter/setter

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsSearching { get { return _isSearching; } set { _isSearching = value; OnPropertyChanged(nameof(IsSearching)); } }

        #endregion

        public void ClearResults()
        {
            Discounts.Clear();
        }
    }

    public class DiscountViewModelDesignTime : DiscountViewModel
    {
        public DiscountViewModelDesignTime()
            : base(null)
        {
            Fill(this);
        }

        public static void Fill(DiscountViewModel viewModel)
        {
            // The sample rows include a null Article, a fractional Value and long texts.
            viewModel.Discounts.Add(new Discount() { TopGroup = "30", SubGroup = "my subgroup", Label = "my cool label", Article = "my article", Value = 25 });
            viewModel.Discounts.Add(new Discount() { TopGroup = "10", SubGroup = "my subgroup 1", Label = "my cool label 1", Article = null, Value = 13.37 });
            viewModel.Discounts.Add(new Discount() { TopGroup = "my topgroup 2 ", SubGroup = "my really really long subgroup 2", Label = "my cool label 2", Article = "my second cool really really long article", Value = 6 });
        }
    }
}
