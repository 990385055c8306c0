/*
 * Checks the console command wrappers. The async ones hand the parameter to their delegate and
 * return a task that tracks the delegate's task. They also surface its exception to whoever
 * awaits, while the synchronous ones pass the parameter through unchanged.
 */
using System.Threading.Tasks;
using Beldemex.Library.Commands;
using Xunit;

namespace Beldemex.Tests.Library
{
    public class CommandTests
    {
        private enum Page { First, Second }

        [Fact]
        public async Task TemplatedAsyncCommandHandsTheParameterOnAndCompletesWithTheWork()
        {
            Page received = Page.First;
            // The work's task stays pending until the test completes it, so the command's task can
            // be observed still running.
            var completion = new TaskCompletionSource<bool>();
            IAsyncCommand command = new ExecuteTemplatedConsoleCommandAsync<Page, bool>(page => { received = page; return completion.Task; });

            Task running = command.ExecuteAsync(Page.Second);

            Assert.Equal(Page.Second, received);
            // Shows that ExecuteAsync does not finish before the work it started.
            Assert.False(running.IsCompleted);
            completion.SetResult(true);
            await running;
        }

        [Fact]
        public async Task AsyncCommandPassesTheWorksFailureToItsAwaiter()
        {
            // The exception is thrown inside Task.Run, so it reaches the command as a faulted task
            // rather than during the call.
            IAsyncCommand command = new ExecuteConsoleCommandAsync<bool>(() => Task.Run(new System.Func<bool>(() => throw new System.InvalidOperationException("failed"))));

            var error = await Assert.ThrowsAsync<System.InvalidOperationException>(() => command.ExecuteAsync(null));
            Assert.Equal("failed", error.Message);
        }

        [Fact]
        public void SynchronousCommandsHandTheParameterOn()
        {
            object plain = null;
            string templated = null;

            new ExecuteConsoleCommand(p => plain = p).Execute(5);
            new ExecuteTemplatedConsoleCommand<string>(p => templated = p).Execute("Name");

            // The int arrives boxed as object, and Assert.Equal compares the boxed values by
            // value.
            Assert.Equal(5, plain);
            Assert.Equal("Name", templated);
        }
    }
}
