using System;
using System.Threading.Tasks;

namespace Beldemex.Library.Commands
{
    /// <summary>
    /// Runs an asynchronous function with the command parameter cast to TParam; Execute starts it
    /// without waiting, ExecuteAsync lets the caller await it.
    /// </summary>
    public class ExecuteTemplatedConsoleCommandAsync<TParam, TResult> : IAsyncCommand
    {
        private readonly Func<TParam, Task<TResult>> _execute;

        public ExecuteTemplatedConsoleCommandAsync(Func<TParam, Task<TResult>> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public Task ExecuteAsync(object parameter)
        {
            return _execute((TParam)parameter);
        }
    }
}
