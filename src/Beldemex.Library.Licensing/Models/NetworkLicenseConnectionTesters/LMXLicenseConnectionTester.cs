/*
 * Tests whether a network license server can be reached through the shared LMX wrapper, and turns
 * the LMX status it gets back into a LicenseTestResult. TestConnection joins port and host into
 * the address form the wrapper expects, awaits the wrapper's test, then maps the status.
 */
using System.Threading.Tasks;
using Beldemex.Library.NetworkLicenseConnectionTesters;
using XFormation;
using Beldemex.Library.Licensing.Services.LMX;

namespace Beldemex.Library.Licensing.Models.NetworkLicenseConnectionTesters
{
    public class LMXLicenseConnectionTester : INetworkLicenseConnectionTester
    {
        LMXWrapper m_LMXWrapper;

        public LMXLicenseConnectionTester()
        {
            // Uses the process-wide wrapper, so this tester shares its LMX handle and license-file
            // setting with every other caller.
            m_LMXWrapper = LMXWrapper.Instance;
        }

        public async Task<LicenseTestResult> TestConnection(string hostName, string port)
        {
            // The address has the form port@host; port "6200" and host "srv" give "6200@srv".
            LMX_STATUS status = await m_LMXWrapper.TestServerConnection($"{port}@{hostName}");
            return LMXResultToLicenseTestResult(status);
        }

        private LicenseTestResult LMXResultToLicenseTestResult(LMX_STATUS lmxResult)
        {
            // Any status not listed below falls back to LMXCouldntConnect.
            LicenseTestResult licenseTestResult = LicenseTestResult.LMXCouldntConnect;
            switch (lmxResult)
            {
                case LMX_STATUS.OK:
                    licenseTestResult = LicenseTestResult.ConnectionSuccess;
                    break;
                case LMX_STATUS.INVALID_LICENSE_FILE:
                    // The wrapper returns INVALID_LICENSE_FILE for a blank address, and that case
                    // is reported as no host specified.
                    licenseTestResult = LicenseTestResult.LMXHostNotSpecified;
                    break;
                case LMX_STATUS.NOT_CONFIGURED:
                    licenseTestResult = LicenseTestResult.LMXFileNotFound;
                    break;
                case LMX_STATUS.LICENSE_NOT_FOUND:
                    licenseTestResult = LicenseTestResult.LicenseNotFound;
                    break;
                case LMX_STATUS.CANNOT_CONNECT:
                    licenseTestResult = LicenseTestResult.LMXCouldntConnect;
                    break;
                case LMX_STATUS.LICENSE_FAILED:
                    licenseTestResult = LicenseTestResult.LicenseInvalid;
                    break;
                default:
                    licenseTestResult = LicenseTestResult.LMXCouldntConnect;
                    break;
            }

            return licenseTestResult;
        }
    }
}
