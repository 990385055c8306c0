/*
 * Holds the license product codes and display names: four-character feature codes for V7 and V6, a
 * code-to-name map for each version, a merged map that names any code, and a map from the
 * ScrewDriversProducts enum to edition names. UsagesReader looks up feature codes from LMX in
 * PRODUCT_NAME and compares feature comments against the edition name constants. All maps are
 * built by static field initializers, so they depend on the order in which they are declared.
 */
using System.Collections.Generic;
using System.Linq;

namespace Beldemex.Library.Licensing.Models
{
    public class LicenseProducts
    {
        /// <summary>
        /// Feature codes that UsagesReader looks up by a feature's name; the V6 block below follows
        /// the same pattern with a v6 suffix, except for txv2.
        /// </summary>
        public const string V7_PRODUCT_SCREWDRIVERS = "sdv7";
        public const string V7_PRODUCT_SIMPLIFY_SCANNING = "scv7";
        public const string V7_PRODUCT_SIMPLIFY_PRINTING = "spv7";
        public const string V7_PRODUCT_SERVICE_BASED_PRINTING = "bpv7";
        public const string V7_PRODUCT_SIMPLIFY_DRIVER_MANAGEMENT = "dmv7";
        public const string V7_PRODUCT_PRINT_JOB_REPORTING = "pjv7";
        public const string V7_PRODUCT_CLOUD_CONNECTOR = "ccv7";
        public const string V7_PRODUCT_MOBILE_PRINTING = "smv7";
        public const string V7_PRODUCT_PRINT_JOB_HOLD = "phv7";

        //V6
        public const string V6_PRODUCT_SCREWDRIVERS = "sdv6";
        public const string V6_PRODUCT_SIMPLIFY_SUITE = "ssv6";
        public const string V6_PRODUCT_SIMPLIFY_SCANNING = "scv6";
        public const string V6_PRODUCT_SIMPLIFY_PRINTING_TX = "txv2";
        public const string V6_PRODUCT_SIMPLIFY_PROFILES = "sfv6";
        public const string V6_PRODUCT_SIMPLIFY_PRINTING = "spv6";
        public const string V6_PRODUCT_SIMPLIFY_DESKTOP = "skv6";
        public const string V6_PRODUCT_SIMPLIFY_LOCKDOWN = "slv6";
        public const string V6_PRODUCT_SERVICE_BASED_PRINTING = "bpv6";
        public const string V6_PRODUCT_SIMPLIFY_DRIVER_MANAGEMENT = "dmv6";
        public const string V6_PRODUCT_PRINT_JOB_REPORTING = "pjv6";

        /// <summary>
        /// Equals the length of every code in this class; for example, "sdv7" has four characters.
        /// </summary>
        public const int PRODUCT_LENGTH = 4;
        /// <summary>
        /// Edition names that GetLicensedProduct compares, ordinally and case-sensitively, against
        /// each feature's comment; they also fill SD_PRODUCT_NAME.
        /// </summary>
        public const string PRODUCT_SD_ESSENTIALS = "ScrewDrivers Essentials";
        public const string PRODUCT_SD_PRO = "ScrewDrivers Pro";
        public const string PRODUCT_SD_ENTERPRISE = "ScrewDrivers Enterprise";
        public const string PRODUCT_SD_REPORTS = "ScrewDrivers Reports";

		// Maps license strings to product names
        public static Dictionary<string, string> V7_PRODUCT_NAME = new Dictionary<string, string>
        {
            { V7_PRODUCT_SCREWDRIVERS, "ScrewDrivers Endpoint" },
            { V7_PRODUCT_SIMPLIFY_SCANNING, "ScrewDrivers Scanning" },
            { V7_PRODUCT_SIMPLIFY_PRINTING, "ScrewDrivers Print Server" },
            { V7_PRODUCT_SERVICE_BASED_PRINTING, "ScrewDrivers System Printers" },
            { V7_PRODUCT_SIMPLIFY_DRIVER_MANAGEMENT, "ScrewDrivers Direct IP" },
            { V7_PRODUCT_PRINT_JOB_REPORTING, "ScrewDrivers Reports" },
            { V7_PRODUCT_CLOUD_CONNECTOR, "ScrewDrivers Cloud Connector" },
            { V7_PRODUCT_MOBILE_PRINTING, "ScrewDrivers Mobile" },
            { V7_PRODUCT_PRINT_JOB_HOLD, "ScrewDrivers Print Job Hold" },
        };

        public static Dictionary<string, string> V6_PRODUCT_NAME = new Dictionary<string, string>
        {
            { V6_PRODUCT_SCREWDRIVERS, "ScrewDrivers" },
            { V6_PRODUCT_SIMPLIFY_SUITE, "Simplify Suite" },
            { V6_PRODUCT_SIMPLIFY_SCANNING, "Simplify Scanning" },
            { V6_PRODUCT_SIMPLIFY_PRINTING_TX, "Simplify Printing TX" },
            { V6_PRODUCT_SIMPLIFY_PROFILES, "Simplify Profiles" },
            { V6_PRODUCT_SIMPLIFY_PRINTING, "Simplify Printing" },
            { V6_PRODUCT_SIMPLIFY_DESKTOP, "Simplify Desktop" },
            { V6_PRODUCT_SIMPLIFY_LOCKDOWN, "Simplify Lockdown" },
            { V6_PRODUCT_SERVICE_BASED_PRINTING, "Service Based Printing" },
            { V6_PRODUCT_SIMPLIFY_DRIVER_MANAGEMENT, "Simplify Driver Management" },
            { V6_PRODUCT_PRINT_JOB_REPORTING, "Print Job Reporting" },
        };

        /// <summary>
        /// V6 is listed first, so its name wins if a code ever appears in both maps. This field
        /// must stay below both maps, because static initializers run in textual order and an
        /// earlier position would capture null.
        /// </summary>
        static List<Dictionary<string, string>> m_Dictionaries =
            new List<Dictionary<string, string>>
            {
                V6_PRODUCT_NAME,
                V7_PRODUCT_NAME,
            };

        /// <summary>
        /// Flattens both maps into one. Grouping with ToLookup first keeps ToDictionary from
        /// throwing on a duplicate code, and First() picks the V6 name. This is a copy made when
        /// the type is initialized, so later edits to V6_PRODUCT_NAME or V7_PRODUCT_NAME do not
        /// show up here. Keys are compared case-sensitively.
        /// </summary>
        public static Dictionary<string, string> PRODUCT_NAME =
            m_Dictionaries.SelectMany(dict => dict)
                 .ToLookup(pair => pair.Key, pair => pair.Value)
                 .ToDictionary(group => group.Key, group => group.First());

		// Map a product code to a product name
        public static Dictionary<ScrewDriversProducts, string> SD_PRODUCT_NAME = new Dictionary<ScrewDriversProducts, string>
        {
            { ScrewDriversProducts.Unknown, Properties.Resources.Unknown },
            { ScrewDriversProducts.Essentials, PRODUCT_SD_ESSENTIALS },
            { ScrewDriversProducts.Pro, PRODUCT_SD_PRO },
            { ScrewDriversProducts.Enterprise, PRODUCT_SD_ENTERPRISE },
            { ScrewDriversProducts.Reports, PRODUCT_SD_REPORTS },
        };
    }
}
