namespace Ixlevia.Core
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that hands its parameter to the given action; it can always execute. An async
    /// lambda passed as the action runs as async void.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _executeAction;

        public RelayCommand(Action<object> executeAction)
        {
            _executeAction = executeAction;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _executeAction(parameter);
    }
}
