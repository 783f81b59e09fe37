/*
 * Holds visit lists for a page and opens the addresses page for one list. The searching and
 * empty-result flags notify on every set, and ClearResults resets the empty flag together with the
 * collection. ShowDetailsCommand passes its parameter unchanged as the navigation argument to the
 * frame given to the constructor, and with a null frame it does nothing.
 */
using Ixlevia.Core;
using Ixlevia.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Windows.UI.Xaml.Controls;

namespace Ixlevia.ViewModel
{
    public class VisitListViewModel : BaseViewModel
    {
        private bool _isSearching = false;
        private bool _isEmptyResult = false;

        public ObservableCollection<VisitList> VisitLists { get; } = new ObservableCollection<VisitList>();

        public ICommand ShowDetailsCommand { get; }

        public bool IsSearching { get { return _isSearching; } set { _isSearching = value; OnPropertyChanged(nameof(IsSearching)); } }
        public bool IsEmptyResult { get { return _isEmptyResult; } set { _isEmptyResult = value; OnPropertyChanged(nameof(IsEmptyResult)); } }

        public void ClearResults()
        {
            IsEmptyResult = false;
            VisitLists.Clear();
        }

        public VisitListViewModel(Frame frame)
        {
            ShowDetailsCommand = new RelayCommand((visitList) =>
            {
                // The whole command parameter becomes the target page's navigation argument, with
                // no type check made here.
                frame?.Navigate(typeof(Ixlevia.VisitListAddressesPage), visitList);
            });
        }
    }

    public class VisitListViewModelDesignTime : VisitListViewModel
    {
        public VisitListViewModelDesignTime()
            : base(null)
        {
            Fill(this);
        }

        public static void Fill(VisitListViewModel viewModel)
        {
            // The sample dates are relative to now (today, plus 3 days and plus 9 days), so the
            // design view always shows current and upcoming visits.
            viewModel.VisitLists.Add(new VisitList(12345) { Date = DateTime.Now, EmployeeId = 1234, Note = "my first note" });
            viewModel.VisitLists.Add(new VisitList(56789) { Date = DateTime.Now.AddDays(3), EmployeeId = 5678, Note = "my second note" });
            viewModel.VisitLists.Add(new VisitList(1234) { Date = DateTime.Now.AddDays(9), EmployeeId = 9012, Note = "my last note" });
        }
    }
}
