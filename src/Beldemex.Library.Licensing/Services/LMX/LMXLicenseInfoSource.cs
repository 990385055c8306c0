/*
 * Loads all license records from LMX: it first resolves the license path from the injected path
 * source, then asks the wrapper for the data at that path. Nothing is cached, so every Load
 * resolves the path and queries LMX again, and failures from either step reach the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;
using XFormation;

namespace Beldemex.Library.Licensing.Services.LMX
{
    public class LMXLicenseInfoSource : IDataSource<IEnumerable<LMX_LICENSE_INFO>>
    {
        private readonly LMXWrapper _lmx;
        private readonly IDataSource<string> _licensePathSource;

        public LMXLicenseInfoSource(LMXWrapper lmx, IDataSource<string> licensePathSource)
        {
            _lmx = lmx;
            _licensePathSource = licensePathSource;
        }

        public async Task<IEnumerable<LMX_LICENSE_INFO>> Load()
        {
            var licensePath = await _licensePathSource.Load();
            var licenseInfo = await _lmx.GetLicenseData(licensePath);
            return licenseInfo;
        }
    }
}
