using System;
using System.Windows.Input;

namespace Beldemex.Library.Commands
{
    /// <summary>
    /// Runs an action with the command parameter cast to T; it can always execute.
    /// </summary>
    public class ExecuteTemplatedConsoleCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public ExecuteTemplatedConsoleCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
