using System.Threading.Tasks;

namespace Beldemex.Library
{
    /// <summary>
    /// A view model that may hold unsaved changes: while IsClosable is false, its window asks it
    /// through UpdateIsClosableAsync before closing.
    /// </summary>
    public interface IConfirmClose
    {
        bool IsClosable { get; }

        Task UpdateIsClosableAsync();
    }
}
