/*
 * Collects scanning plugin files from two places and returns them as one list: the file names
 * stored as values under the Plugins registry key, then the DLLs in a Plugins folder under the
 * client's install path. Entries found in both places are not merged, so the same plugin can
 * appear twice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Win32;
using Beldemex.Library.DataAccess;
using Beldemex.Library.ScrewDriverFiles;
using DIR = System.IO.Directory;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    public class PluginsRegistryAccessor : IDataSource<IEnumerable<ScrewDriverFile>>
    {
        public const string REG_KEY_SCAN_PLUGINS_ROOT = Definitions.REG_KEY_SCAN_CLIENT_ROOT + "\\Plugins";
        /// <summary>
        /// Each registry-listed plugin name is appended directly to this folder path, which ends
        /// with a backslash.
        /// </summary>
        static readonly string PLUGINS_PATH = Utilities.ProgramDataBeldemexPath() + @"\Plugins\Scanning\";
        static readonly string PLUGINS_INSTALL_PATH_EXTENSION = "Plugins";

        public async Task<IEnumerable<ScrewDriverFile>> Load()
        {
            var plugins = new List<ScrewDriverFile>();

            plugins.AddRange(await GetRegistryPlugins());
            plugins.AddRange(await GetInstallPathPlugins());

            return plugins;
        }

        private async Task<IEnumerable<ScrewDriverFile>> GetRegistryPlugins()
        {
            var plugins = new List<ScrewDriverFile>();

            RegistryKey key = null;
            try
            {
                // Always opened with true and false, whatever admin flag the client settings
                // accessor uses.
                key = await Utilities.CreateSubKeyAsync(REG_KEY_SCAN_PLUGINS_ROOT, true, false);

                if (key != null)
                {
                    foreach (var valueName in key.GetValueNames())
                    {
                        // Each value is turned into a string, and values that convert to an empty
                        // string are skipped.
                        var pluginFileName = await Task.Run(() => key.GetValue(valueName, string.Empty).ToString());

                        if (pluginFileName != string.Empty)
                        {
                            var fullPath = PLUGINS_PATH + pluginFileName;

                            plugins.Add(new ScrewDriverFile { Name = pluginFileName, Path = fullPath, Version = FileUtility.GetFileVersion(fullPath) });
                        }
                    }
                }
            }
            finally
            {
                key?.Close();
            }

            return plugins;
        }

        private async Task<IEnumerable<ScrewDriverFile>> GetInstallPathPlugins()
        {
            var plugins = new List<ScrewDriverFile>();

            var client = new ClientSettingsRegistryAccessor(true);

            var settings = await client.Load();

            // Plain concatenation relies on InstallPath ending with a separator; with the default
            // install path this gives ...\Scanning Client\Plugins.
            var pluginPath = settings.InstallPath + PLUGINS_INSTALL_PATH_EXTENSION;
            if (DIR.Exists(pluginPath))
            {
                // Lists only the files directly in the folder; subfolders are not searched.
                var files = await Task.Run(() => DIR.GetFiles(pluginPath, "*.dll"));
                foreach (var file in files)
                    plugins.Add(new ScrewDriverFile { Name = FileUtility.GetFileName(file), Path = file, Version = FileUtility.GetFileVersion(file) });
            }

            return plugins;
        }
    }
}
