/*
 * Holds the list of workflow tiles and a command that maps the chosen tile's context to a page
 * type and navigates there. The command takes a WorkflowSelectionModel as its parameter. A null
 * parameter, a parameter of another type or an unmatched context leaves the type null, and then
 * nothing happens. Navigation goes through the INavigate passed to the constructor and is skipped
 * when none was given.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Ixlevia.Core;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;

namespace Ixlevia.ViewModel
{
    public class WorkflowSelectionViewModel : BaseViewModel
    {
        public ICommand NavigateToContextCommand { get; }

        public ObservableCollection<WorkflowSelectionModel> WorkflowSelections { get; } = new ObservableCollection<WorkflowSelectionModel>();

        public WorkflowSelectionViewModel(INavigate navigation = null)
        {
            this.NavigateToContextCommand = new RelayCommand(executeAction: workflowSelectionParam =>
            {
                var workflowSelection = workflowSelectionParam as WorkflowSelectionModel;

                Type type = null;

                // The null-conditional gives a null Context for a missing selection, and null
                // matches no case.
                switch (workflowSelection?.Context)
                {
                    case WorkflowSelectionContext.AddressSearch:
                        type = typeof(AddressSearchPage);
                        break;

                    case WorkflowSelectionContext.VisitorList:
                        type = typeof(Ixlevia.AddressSearch.Uwp.Page.VisitListPage);
                        break;

                    case WorkflowSelectionContext.TodoList:
                        type = typeof(Ixlevia.AddressSearch.Uwp.Page.TodoListPage);
                        break;

                    case WorkflowSelectionContext.Info:
                        type = typeof(InfoPage);
                        break;
                }

                // Only the four listed contexts lead to navigation; any other value is ignored.
                if (type != null)
                {
                    navigation?.Navigate(type);
                }
            });
        }
    }
}
