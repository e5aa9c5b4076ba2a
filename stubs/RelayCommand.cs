// Stand-in for RelayCommand of the WPFCommonViewModel library, which no package registry serves.
// Only the members that this project calls are here.
using System;
using System.Windows.Input;

namespace WPFCommonViewModel.Command
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        // The answer of canExecute is read on every query; nothing here announces a change.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
