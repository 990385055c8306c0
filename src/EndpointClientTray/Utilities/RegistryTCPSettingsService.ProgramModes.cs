using Microsoft.Win32;
using Beldemex.Library.RegistryAccess;

namespace EndpointClientTray.Utilities
{
    /// <summary>
    /// The program modes of this tray: the products installed are named under the Products key,
    /// the chosen mode is kept with the TCP settings.
    /// </summary>
    public partial class RegistryTCPSettingsService
    {
        private const string REG_VALUE_TCP_PROGRAM_MODE = "ProgramMode";

        /// <summary>
        /// Only with both products installed is there a choice; otherwise the mode is the product
        /// that is installed, or None.
        /// </summary>
        partial void LoadProgramModes(RegistryKey key, RegistryTCPSettings settings)
        {
            bool endpoint = false;
            bool scanning = false;
            using (RegistryKey products = Registry.LocalMachine.OpenSubKey(Definitions.REG_KEY_BELDEMEX_PRODUCTS))
            {
                if (products != null)
                {
                    endpoint = products.GetValue(Definitions.REG_VALUE_ENDPOINT_CLIENT) != null;
                    scanning = products.GetValue(Definitions.REG_VALUE_SCANNING_CLIENT) != null;
                }
            }
            settings.InstalledProgramMode = endpoint && scanning ? RegistryTCPSettings.eProgramMode.Both
                : endpoint ? RegistryTCPSettings.eProgramMode.Endpoint
                : scanning ? RegistryTCPSettings.eProgramMode.Scanning
                : RegistryTCPSettings.eProgramMode.None;

            var stored = (RegistryTCPSettings.eProgramMode)(int)key.GetValue(REG_VALUE_TCP_PROGRAM_MODE, (int)RegistryTCPSettings.eProgramMode.Both);
            bool storedIsChoice = stored >= RegistryTCPSettings.eProgramMode.Endpoint && stored <= RegistryTCPSettings.eProgramMode.Both;
            settings.ProgramMode = settings.InstalledProgramMode == RegistryTCPSettings.eProgramMode.Both && storedIsChoice
                ? stored : settings.InstalledProgramMode;
        }

        partial void SaveProgramMode(RegistryKey key, RegistryTCPSettings settings)
        {
            key.SetValue(REG_VALUE_TCP_PROGRAM_MODE, (int)settings.ProgramMode, RegistryValueKind.DWord);
        }
    }
}
