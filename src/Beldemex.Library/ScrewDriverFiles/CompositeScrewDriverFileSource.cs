/*
 * Merges several file sources into one list, loading them one after another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;

namespace Beldemex.Library.ScrewDriverFiles
{
    /// <summary>
    /// The files of all the sources, in their order.
    /// </summary>
    public class CompositeScrewDriverFileSource : IDataSource<IEnumerable<ScrewDriverFile>>
    {
        private readonly IEnumerable<IDataSource<IEnumerable<ScrewDriverFile>>> _sources;

        public CompositeScrewDriverFileSource(IEnumerable<IDataSource<IEnumerable<ScrewDriverFile>>> sources)
        {
            _sources = sources;
        }

        public async Task<IEnumerable<ScrewDriverFile>> Load()
        {
            List<ScrewDriverFile> files = new List<ScrewDriverFile>();
            // Each source is awaited before the next one starts, so the list keeps the sources'
            // order. If one source fails, the loop stops and the whole load faults. The sources
            // are enumerated afresh on each Load.
            foreach (var source in _sources)
            {
                files.AddRange(await source.Load());
            }
            return files;
        }
    }
}
