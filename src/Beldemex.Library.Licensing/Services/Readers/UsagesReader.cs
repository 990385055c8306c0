/*
 * Reads licensed features from LMX and turns them into product information. GetLicensedProduct
 * builds its own source chain (licensing options, path source, license info source on the shared
 * wrapper) and works out the ScrewDrivers edition from feature comments, optionally collecting
 * product names along the way. ReadUsageData takes license records the caller has already loaded
 * and produces one display row per feature, using GetLicenseType to describe each license.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.Licensing.Models;
using Beldemex.Library.Licensing.Services.Data;
using Beldemex.Library.Licensing.Services.LMX;
using Beldemex.Library.Licensing.Properties;

using static Beldemex.Library.Licensing.Models.LicenseProducts;
using Beldemex.Library.RegistryAccess;
using XFormation;

namespace Beldemex.Library.Licensing.Services.Readers
{
    public class UsagesReader
    {
        /// <summary>
        /// Separator placed between the parts of the license type text.
        /// </summary>
        const string LMX_LICENSING_TEXT_HYPEN = " - ";
        /// <summary>
        /// Share code that GetLicenseType compares against to label a license Server rather than
        /// User.
        /// </summary>
        const int LMX_SHARED_ID_HOST = 4097;

        /// <summary>
        /// When features is given, product names are appended to it, so the list must be writable.
        /// A new LicensingOptions is read on every call.
        /// </summary>
        public static async Task<ScrewDriversProducts> GetLicensedProduct(IList<string> features = null)
        {
            ScrewDriversProducts product = ScrewDriversProducts.Unknown;

            var options = new LicensingOptions();
            var lmx = LMXWrapper.Instance;
            var licensePathSource = new LicensePathSource(options);
            var licenseInfoSource = new LMXLicenseInfoSource(lmx, licensePathSource);

            var licenseInfos = await licenseInfoSource.Load();
            foreach (var licenseInfo in licenseInfos)
                foreach (var lmxFeatureInfo in licenseInfo
                    .FeatureList.Where(x => !string.IsNullOrEmpty(x.strComment)))
                {
                    // Only features with a non-empty comment reach this point, for both name
                    // collection and edition detection. Codes missing from PRODUCT_NAME are
                    // skipped, and a code seen in several licenses is added once for each
                    // occurrence.
                    if (features != null)
                    {
                        var feature = string.Empty;
                        if (PRODUCT_NAME.TryGetValue(lmxFeatureInfo.strFeatureName, out feature))
                            features.Add(feature);
                    }
                    // Once an edition is found, later features cannot change it, so the first
                    // matching comment decides: "ScrewDrivers Pro" followed by "ScrewDrivers
                    // Enterprise" gives Pro. Math.Max against Unknown (0) simply yields the
                    // matched value.
                    if (product == ScrewDriversProducts.Unknown)
                    {
                        if (lmxFeatureInfo.strComment.Equals(PRODUCT_SD_ESSENTIALS))
                            product = (ScrewDriversProducts)Math.Max((int)product, 1);
                        else if (lmxFeatureInfo.strComment.Equals(PRODUCT_SD_PRO))
                            product = (ScrewDriversProducts)Math.Max((int)product, 2);
                        else if (lmxFeatureInfo.strComment.Equals(PRODUCT_SD_ENTERPRISE))
                            product = (ScrewDriversProducts)Math.Max((int)product, 3);
                        else if (lmxFeatureInfo.strComment.Equals(PRODUCT_SD_REPORTS))
                            product = (ScrewDriversProducts)Math.Max((int)product, 4);
                    }
                }
            // Unknown if no comment matched an edition name.
            return product;
        }

        /// <summary>
        /// Produces one row for each feature across all records, in input order.
        /// </summary>
        public IEnumerable<UsageData> ReadUsageData(IEnumerable<LMX_LICENSE_INFO> licenseInfo)
        {
            var usages = new List<UsageData>();
            foreach (var item in licenseInfo)
            {
                foreach (var lmxFeatureInfo in item.FeatureList)
                {
                    var usageData = new UsageData();
                    // Lowercases the code before lookup because the PRODUCT_NAME keys are
                    // lowercase and compared case-sensitively; a code not in the map throws
                    // KeyNotFoundException.
                    usageData.Name = PRODUCT_NAME[lmxFeatureInfo.strFeatureName.ToLower()];
                    usageData.LicenseType = GetLicenseType(lmxFeatureInfo);
                    // Pads each part to four digits: major 7 and minor 2 give "0007.0002".
                    usageData.Version = string.Format("{0:D4}.{1:D4}", lmxFeatureInfo.nMajorVer, lmxFeatureInfo.nMinorVer);
                    // Shows used over available, so 3 and 10 give "3/10"; an available count of
                    // int.MaxValue shows the Unlimited text instead.
                    usageData.LicenseCount = string.Format("{0}/{1}", lmxFeatureInfo.nUsedLicCount, lmxFeatureInfo.nAvailableLicCount == int.MaxValue ? Resources.Unlimited : lmxFeatureInfo.nAvailableLicCount.ToString());
                    // An empty end date shows the not-applicable text. Otherwise a date that
                    // parses is shown as a short date in the current culture, and anything else,
                    // including a null end date, shows the Error text.
                    if (lmxFeatureInfo.strEndDate == string.Empty)
                        usageData.ExpirationDate = Resources.NotApplicable;
                    else
                        if (DateTime.TryParse(lmxFeatureInfo.strEndDate, out var tDateTime))
                            usageData.ExpirationDate = tDateTime.ToString("d", CultureInfo.CurrentCulture);
                    else
                        usageData.ExpirationDate = Resources.Error;
                    usages.Add(usageData);

                }
            }

            return usages;
        }

        /// <summary>
        /// Joins three parts with " - ": Concurrent when nUserBasedCount is 0 and Named otherwise,
        /// Server when the share code is LMX_SHARED_ID_HOST and User otherwise, and Perpetual for
        /// an empty end date and Subscription otherwise (a null end date counts as Subscription).
        /// For example, count 0, share code 4097 and no end date give the Concurrent, Server and
        /// Perpetual texts in that order.
        /// </summary>
        private static string GetLicenseType(XFormation.LMX_FEATURE_INFO lmxFeatureInfo)
        {
            var licenseType = string.Empty;
            if(lmxFeatureInfo.nUserBasedCount == 0)
            {
                licenseType = Resources.Concurrent + LMX_LICENSING_TEXT_HYPEN;
            }
            else
            {
                licenseType = Resources.Named + LMX_LICENSING_TEXT_HYPEN;
            }

            if(lmxFeatureInfo.nShareCode == LMX_SHARED_ID_HOST)
            {
                licenseType = licenseType + Resources.Server + LMX_LICENSING_TEXT_HYPEN;
            }
            else
            {
                licenseType = licenseType + Resources.User + LMX_LICENSING_TEXT_HYPEN;
            }

            if(lmxFeatureInfo.strEndDate == string.Empty)
            {
                licenseType = licenseType + Resources.Perpetual;
            }
            else
            {
                licenseType = licenseType + Resources.Subscription;
            }

            return licenseType;
        }
    }
}
