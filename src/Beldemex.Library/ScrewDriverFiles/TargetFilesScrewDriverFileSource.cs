/*
 * Lists only the given file names within one folder, skipping any that are not on disk, as
 * ScrewDriverFile entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;

namespace Beldemex.Library.ScrewDriverFiles
{
    /// <summary>
    /// Those of the named files that exist in the folder.
    /// </summary>
    public class TargetFilesScrewDriverFileSource : IDataSource<IEnumerable<ScrewDriverFile>>
    {
        private readonly string _folder;
        private readonly IEnumerable<string> _fileNames;

        public TargetFilesScrewDriverFileSource(string folder, IEnumerable<string> fileNames)
        {
            _folder = folder;
            _fileNames = fileNames;
        }

        public Task<IEnumerable<ScrewDriverFile>> Load()
        {
            // Names keep their given order. Path.Combine lets a rooted name replace the folder.
            // ToList runs the existence checks and the version reads inside Task.Run.
            return Task.Run(() => (IEnumerable<ScrewDriverFile>)_fileNames
                .Select(name => Path.Combine(_folder, name))
                .Where(File.Exists)
                .Select(ScrewDriverFile.FromPath)
                .ToList());
        }
    }
}
