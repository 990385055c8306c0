/*
 * Lists the files directly in one folder, leaving out subfolders, as ScrewDriverFile entries with
 * name, path and version.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;

namespace Beldemex.Library.ScrewDriverFiles
{
    /// <summary>
    /// Every file directly in the folder; none when the folder does not exist.
    /// </summary>
    public class AllFilesScrewDriverFileSources : IDataSource<IEnumerable<ScrewDriverFile>>
    {
        private readonly string _folder;

        public AllFilesScrewDriverFileSources(string folder)
        {
            _folder = folder;
        }

        public Task<IEnumerable<ScrewDriverFile>> Load()
        {
            // ToList makes each file's version read happen inside Task.Run, not later when the
            // result is enumerated.
            return Task.Run(() => Directory.Exists(_folder)
                ? Directory.GetFiles(_folder).Select(ScrewDriverFile.FromPath).ToList()
                : (IEnumerable<ScrewDriverFile>)new List<ScrewDriverFile>());
        }
    }
}
