/*
 * Command that runs a fixed parameterless action; it can always execute, ignores its parameter,
 * and never raises CanExecuteChanged, since subscriptions are discarded.
 */
using System;
using System.Windows.Input;

namespace Veldevik.Common.Wpf
{
    internal class RelayCommand : ICommand
    {
        private readonly Action action;

        public RelayCommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => this.action();
    }
}
