using System;
using System.Windows.Input;

namespace Beldemex.Library.Commands
{
    /// <summary>
    /// Runs an action with the command parameter; it can always execute.
    /// </summary>
    public class ExecuteConsoleCommand : ICommand
    {
        private readonly Action<object> _execute;

        public ExecuteConsoleCommand(Action<object> execute)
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
            _execute(parameter);
        }
    }
}
