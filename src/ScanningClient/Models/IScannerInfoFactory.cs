using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Interface for querying info about scanners.
    /// </summary>
    public interface IScannerInfoFactory
    {
        /// <summary>
        /// Queries for and creates twain info.
        /// </summary>
        /// <param name="scanner">The scanner to query.</param>
        /// <returns></returns>
        Task<TwainInfo> CreateTwainInfo(ClientScanner scanner);

        /// <summary>
        /// Queries for and Create wia info.
        /// </summary>
        /// <param name="scanner">the scanner to query</param>
        /// <returns></returns>
        Task<WiaInfo> CreateWiaInfo(ClientScanner scanner);
    }
}
