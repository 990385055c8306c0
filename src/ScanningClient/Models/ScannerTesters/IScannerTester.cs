/*
 * Asynchronous contract that checks a single ClientScanner and reports the outcome as a bool.
 */
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models.ScannerTesters
{
    public interface IScannerTester
    {
        Task<bool> TestScanner(ClientScanner scanner);
    }
}
