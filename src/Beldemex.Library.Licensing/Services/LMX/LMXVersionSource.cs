/*
 * Supplies the LMX version as a string, querying it once through the wrapper and reusing the
 * result afterwards.
 */
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;
using XFormation;

namespace Beldemex.Library.Licensing.Services.LMX
{
    public class LMXVersionSource : IDataSource<string>
    {
        private readonly IDataSource<string> _licensePathSource;
        private readonly LMXWrapper _lmx;

        /// <summary>
        /// Null means not loaded yet; if the path lookup or the wrapper throws, it stays null and
        /// the next Load tries again.
        /// </summary>
        private string _cachedVersion;


        public LMXVersionSource(LMXWrapper lmx, IDataSource<string> licensePathSource)
        {
           _licensePathSource = licensePathSource;
            _lmx = lmx;
        }

        public async Task<string> Load()
        {
            // After the first success the path source is not consulted again, so a later path
            // change does not alter the returned version.
            if( _cachedVersion == null )
            {
                var licensePath = await _licensePathSource.Load();
                _cachedVersion = await _lmx.GetVersion(licensePath);
            }
            return _cachedVersion;
        }
    }
}
