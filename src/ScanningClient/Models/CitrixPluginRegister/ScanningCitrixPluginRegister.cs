using System;
using System.IO;
using System.Threading.Tasks;
using Custom_Controls.RegisterCitrixPlugin;

namespace ScanningClient.Models.CitrixPluginRegister
{
    /// <summary>
    /// Registers the Citrix Plugin for the scanning client.
    /// </summary>
    public class ScanningCitrixPluginRegister : ICitrixPluginRegister
    {
        #region Private Data

        /// <summary>
        /// Field for the registrationExecutableName.
        /// </summary>
        private readonly string _registrationExecutableName;

        /// <summary>
        /// Field for the task to get the install path.
        /// </summary>
        private readonly Task<string> _getInstallPath;

        /// <summary>
        /// Field for the registrationProcess.
        /// </summary>
        private readonly ScanningCitrixPluginRegistrationProcess _registrationProcess = new ScanningCitrixPluginRegistrationProcess();

        #endregion Private Data

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ScanningCitrixPluginRegister.
        /// </summary>
        /// <param name="registrationExecutableName">The name of the application that performs the registration.</param>
        /// <param name="getInstallPath">Task that gets the install path of the application.</param>
        public ScanningCitrixPluginRegister(string registrationExecutableName, Task<string> getInstallPath)
        {
            _registrationExecutableName = registrationExecutableName;
            _getInstallPath = getInstallPath;
        }
        #endregion
        #region ICitrixPluginRegister Implementation

        /// <summary>
        /// See ICitrixPluginRegister
        /// </summary>
        /// <returns></returns>
        public async Task<bool> RegisterCitrixPluginForMachine()
        {
            // Per-machine registration passes true; the user variant relies on the default of
            // false.
            var success = await RegisterCitrixPlugin(true);
            return success;
        }

        /// <summary>
        /// See ICitrixPluginRegister.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> RegisterCitrixPluginForUser()
        {
            var success = await RegisterCitrixPlugin();
            return success;
        }

        #endregion
        #region Private Methods

        private async Task<bool> RegisterCitrixPlugin(bool perMachine = false)
        {
            // The install-path task is supplied once and awaited on every registration, so the
            // path is resolved once and its result or exception is reused each time.
            var installPath = await _getInstallPath;
            var registrationExecutablePath = Path.Combine(installPath, _registrationExecutableName);
            var success = await _registrationProcess.Start(registrationExecutablePath, perMachine);

            return success;
        }

        #endregion Private Methods
    }
}
