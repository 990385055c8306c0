/*
 * Contract for activating and deactivating a license key asynchronously against a settable license
 * directory, with each call giving a bool.
 */
using System.Threading.Tasks;

namespace Custom_Controls.LicensingModels.NodeLockLicenseActivation
{
    public interface ILicenseActivator
    {
        string LicenseDirectoryPath { get; set; }
        Task<bool> Activate(string licenseKey);
        Task<bool> Deactivate(string licenseKey);
    }
}
