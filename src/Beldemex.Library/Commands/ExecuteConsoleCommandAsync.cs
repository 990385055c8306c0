using System;
using System.Threading.Tasks;

namespace Beldemex.Library.Commands
{
    /// <summary>
    /// Runs an asynchronous function that takes no parameter; Execute starts it without waiting,
    /// ExecuteAsync lets the caller await it.
    /// </summary>
    public class ExecuteConsoleCommandAsync<TResult> : ExecuteTemplatedConsoleCommandAsync<object, TResult>
    {
        public ExecuteConsoleCommandAsync(Func<Task<TResult>> execute) : base(parameter => execute())
        {
        }
    }
}
