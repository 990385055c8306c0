/*
 * Declares one asynchronous Load that yields a T; IDataProvider adds Save on top of it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Beldemex.Library.DataAccess
{
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
    public interface IDataSource<T>
    {
        Task<T> Load();
    }
}
