/*
 * Registers a client plugin library by finding it and a registration executable under an install
 * folder and passing both full paths to a ScrewDriversCitrixPluginRegistrationProcess. The two
 * public methods share one private method and differ only in the per-machine flag they pass. The
 * install folder comes from a task given at construction.
 */
using System.IO;
using System.Threading.Tasks;
using Custom_Controls.RegisterCitrixPlugin;
using Beldemex.Library.WPF.Properties;

namespace Client_Control_Panel.Models.CitrixPluginRegister
{
    public class ScrewDriversCitrixPluginRegister : ICitrixPluginRegister
    {
        private readonly string _registrationExecutableName;
        private readonly string _icaPluginDllName;
        /// <summary>
        /// Awaited on every registration; a Task completes only once, so every call after the first
        /// reuses the same path.
        /// </summary>
        private readonly Task<string> _getInstallPath;
        private readonly ScrewDriversCitrixPluginRegistrationProcess _registrationProcess = new ScrewDriversCitrixPluginRegistrationProcess();

        public ScrewDriversCitrixPluginRegister(string registrationExecutableName, string icaPluginDllName, Task<string> getInstallPath)
        {
            _registrationExecutableName = registrationExecutableName;
            _icaPluginDllName = icaPluginDllName;
            _getInstallPath = getInstallPath;
        }

        /// <summary>
        /// Asynchronously registers the plugin file for the machine.
        /// </summary>
        public async Task<bool> RegisterCitrixPluginForMachine()
        {
            var result = await RegisterCitrixPlugin(true);
            return result;
        }

        /// <summary>
        /// Asynchronously registers the plugin file for the current user.
        /// </summary>
        public async Task<bool> RegisterCitrixPluginForUser()
        {
            var result = await RegisterCitrixPlugin(false);
            return result;
        }

        /// <summary>
        /// Both paths are joined onto the same install folder, so the executable and the library
        /// must sit side by side.
        /// </summary>
        private async Task<bool> RegisterCitrixPlugin(bool perMachine = false)
        {
            var installPath = await _getInstallPath;
            var registrationExecutablePath = Path.Combine(installPath, _registrationExecutableName);
            var icaPluginDllPath = Path.Combine(installPath, _icaPluginDllName);

            // Start throws FileNotFoundException when either file is missing; nothing here catches
            // it, so it reaches the caller rather than turning into false.
            var success = await _registrationProcess.Start(registrationExecutablePath, icaPluginDllPath, perMachine);
            return success;
        }
    }
}
