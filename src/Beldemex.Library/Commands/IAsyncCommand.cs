/*
 * Adds an awaitable ExecuteAsync to the System.Windows.Input ICommand contract.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Beldemex.Library.Commands
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }
}
