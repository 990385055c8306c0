using System.Threading.Tasks;

namespace Beldemex.Library.Query
{
    /// <summary>
    /// Runs one query and returns the whole result set as a single T.
    /// </summary>
    public interface IQuery<T>
    {
        /// <summary>
        /// Performs Query against expected format and returns corresponding Object with entire dataset
        /// </summary>
        /// <returns>Object populated with entire query results</returns>
        Task<T> PerformQueryAsync();
    }
}
