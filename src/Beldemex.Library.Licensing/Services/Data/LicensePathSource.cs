/*
 * Supplies the configured license path as a data source, reading the licensing options the first
 * time they are needed.
 */
using System;
using System.Threading.Tasks;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess;

namespace Beldemex.Library.Licensing.Services.Data
{
    public class LicensePathSource : IDataSource<string>
    {
        private readonly LicensingOptions _licensingOptions;

        public LicensePathSource(LicensingOptions licensingOptions)
        {
            _licensingOptions = licensingOptions;
        }

        public async Task<string> Load()
        {
            // Options are read only when not yet loaded; a failed read throws rather than
            // returning a path from options that were never read.
            if(!_licensingOptions.IsLoaded)
            {
               bool sucess = await _licensingOptions.ReadOptionsAsync();
               if(!sucess)
               {
                    // Failed to load licensing options.
                    throw new Exception("Failed to load licensing options");
                }
            }


            return _licensingOptions.LicensePath;
        }
    }
}
