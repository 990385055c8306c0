/*
 * Adds a Save to IDataSource's Load, returning a bool for success; the suppression silences a
 * COM-visibility analysis rule.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Beldemex.Library.DataAccess
{
    public interface IDataProvider<T> : IDataSource<T>
    {
        [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
        Task<bool> Save(T entity);
    }
}
