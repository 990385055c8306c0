/*
 * Tests a license connection to a host and port, both passed as strings, and returns one of six
 * LicenseTestResult outcomes asynchronously.
 */
using System.Threading.Tasks;

namespace Beldemex.Library.NetworkLicenseConnectionTesters
{
    public interface INetworkLicenseConnectionTester
    {
        Task<LicenseTestResult> TestConnection(string host, string port);
    }

    public enum LicenseTestResult
    {
        Success,
        LicenseAddressInvalid,
        LicenseOutdated,
        LicenseTypeInvalid,
        ConnectionError,
        UnknownError

    }
}
