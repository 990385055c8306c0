/*
 * Repository of scanning Profile entities keyed by int, which adds an asynchronous enabled flag:
 * IsEnabled reads it and SetEnabled writes it, returning a bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace Beldemex.Library.DataAccess
{
    public interface IScanningProfileRepository : IDataRepository<Profile>
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        Task<bool> IsEnabled();

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        Task<bool> SetEnabled(bool enabled);
    }
}
