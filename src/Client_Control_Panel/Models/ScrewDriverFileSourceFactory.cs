/*
 * Builds a single composite file source from three sources: the four named client libraries in the
 * install folder, every file in its Plugins subfolder, and every file in Plugins\Endpoint under
 * the program-data folder.
 */
using System.IO;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess;
using Beldemex.Library.ScrewDriverFiles;

namespace Client_Control_Panel.Models
{
    public class ScrewDriverFileSourceFactory
    {
        const string SD_FOLDER_PLUGINS = "Plugins";
        const string SD_DOWNLOAD_FOLDER_PLUGINS = "Plugins\\Endpoint";
        /// <summary>
        /// These files are the only ones taken from the install folder itself.
        /// </summary>
        readonly string[] SD_FILES_CLIENT = { "sdrdp64.dll", "sdica64.dll", "sdica32.dll", "sdrdp32.dll" };

        public async Task<IDataSource<System.Collections.Generic.IEnumerable<ScrewDriverFile>>> CreateFileSource()
        {
            var sdInstallPath = await Beldemex.Library.RegistryAccess.Utilities.SDInstallPath();
            var sourceBaseFiles = new TargetFilesScrewDriverFileSource(sdInstallPath, SD_FILES_CLIENT);
            var sdInstallSource = new AllFilesScrewDriverFileSources(Path.Combine(await Beldemex.Library.RegistryAccess.Utilities.SDInstallPath(), SD_FOLDER_PLUGINS));
            var msiSource = new AllFilesScrewDriverFileSources(Path.Combine(Beldemex.Library.RegistryAccess.Utilities.ProgramDataBeldemexPath(), SD_DOWNLOAD_FOLDER_PLUGINS));
            // The array fixes the order in which the three sources are passed to the composite.
            var source = new CompositeScrewDriverFileSource(new IDataSource<System.Collections.Generic.IEnumerable<ScrewDriverFile>>[] { sourceBaseFiles, sdInstallSource, msiSource });

            return source;
        }
    }
}
