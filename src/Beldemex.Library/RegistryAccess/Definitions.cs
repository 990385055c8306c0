/*
 * Registry key paths, value names and numeric codes for reading and writing the product's settings
 * under relative SOFTWARE paths. It also declares the internal IRegistryAccessor contract for
 * types that load and save options asynchronously.
 */
namespace Beldemex.Library.RegistryAccess
{
    public static class Definitions
    {
        /// <summary>
        /// COMMON, both Printers keys and the Wow6432Node logs key end with a backslash, while the
        /// other keys do not. Code that joins subkey names must allow for both forms.
        /// </summary>
        public const string REG_KEY_BELDEMEX_COMMON = "SOFTWARE\\Beldemex\\Common\\";
        public const string REG_KEY_BELDEMEX_LICENSING = "SOFTWARE\\Beldemex\\Licensing";
        public const string REG_KEY_BELDEMEX_PRODUCTS = "SOFTWARE\\Beldemex\\Products";

        public const string REG_KEY_SP = @"SOFTWARE\Beldemex\ScrewDrivers\Printing";

        public const string REG_KEY_SP_SD_CLIENT = @"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client";
        public const string REG_KEY_SP_SD_SERVER = @"SOFTWARE\Beldemex\ScrewDrivers\Endpoint";

        public const string REG_KEY_SCAN_SERVER_ROOT = @"SOFTWARE\Beldemex\ScrewDrivers\Scanning";
        public const string REG_KEY_SCAN_CLIENT_ROOT = @"SOFTWARE\Beldemex\ScrewDrivers\Scanning Client";
        public const string REG_KEY_SP_PRINTERS  = @"SOFTWARE\Beldemex\ScrewDrivers\Printing\Printers\";

        public const string REG_KEY_SP_SD_PRINT_SERVER = @"SOFTWARE\Beldemex\ScrewDrivers\Print Server";

        public const string REG_KEY_SP_DRIVERS = @"SOFTWARE\Beldemex\ScrewDrivers\Printing\Drivers";

        /// <summary>
        /// This is the same string as REG_KEY_SP_SD_CLIENT, so the two constants can be used
        /// interchangeably.
        /// </summary>
        public const string REG_KEY_SCREWDRIVERS_ENDPOINT_CLIENT = @"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client";
        public const string REG_KEY_SCREWDRIVERS_CLIENT_TCP = @"SOFTWARE\Beldemex\ScrewDrivers\TCP Client";
        public const string REG_KEY_SD_REPORTS = @"SOFTWARE\Beldemex\ScrewDrivers\Reports";
        public const string REG_KEY_SCREWDRIVERS_ADMINISTRATION = @"SOFTWARE\Beldemex\ScrewDrivers\Administration";
        public const string REG_KEY_SCREWDRIVERS_NOTIFY_TRAY = @"SOFTWARE\Beldemex\ScrewDrivers\Notify Tray";
        /// <summary>
        /// Wow6432Node is the registry view that 32-bit programs see on 64-bit Windows. These keys
        /// mirror the native paths above for settings that are written through that view.
        /// </summary>
        public const string REG_KEY_WOW64_SP = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers";

        public const string REG_KEY_WOW64_SP_SD_CLIENT = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Endpoint Client";

        public const string REG_KEY_WOW64_SP_PRINTERS = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Printing\Printers\";

        public const string REG_KEY_WOW64_SL_LOGS = @"SOFTWARE\Wow6432Node\Beldemex\Logging\Logs\";

        public const string REG_KEY_WOW64_SCAN_SERVER_ROOT = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Scanning";
        public const string REG_KEY_WOW64_SCAN_CLIENT_ROOT = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Scanning Client";

        // Installation --------------------------------------------------------
        public const string REG_VALUE_INSTALL_PATH = "InstallPath";
        public const string REG_VALUE_VERSION = "Version";
        public const string REG_VALUE_ENDPOINT_CLIENT = "EndpointClient";
        public const string REG_VALUE_SCANNING_CLIENT = "ScanningClient";
        public const string REG_VALUE_TCP_CLIENT = "TCPClient";

        /// <summary>
        /// Each notify value is a distinct power of two, so any set of them ORs into a unique
        /// number. For example, default plus add gives 1 | 2 = 3.
        /// </summary>
        public const int REG_PRINTER_NOTIFY_DEFAULT = 1;
        public const int REG_PRINTER_NOTIFY_ADD = 2;
        public const int REG_PRINTER_NOTIFY_REMOVE = 4;
        public const int REG_PRINTER_NOTIFY_INFO = 8;

        /// <summary>
        /// Cache method codes start at 1, so zero matches none of them.
        /// </summary>
        public const int REG_CACHE_METHOD_REGISTRY = 1;
        public const int REG_CACHE_METHOD_NONE = 2;
        public const int REG_CACHE_METHOD_PRINTER = 3;
        public const int REG_CACHE_METHOD_FILE = 4;

        public const int REG_PRINT_AS_IMAGE_SAMEASPRINTER = 20;
        public const int REG_PRINT_AS_IMAGE_DRAFTFAX = 21;
        public const int REG_PRINT_AS_IMAGE_FINEFAX = 22;
        public const int REG_PRINT_AS_IMAGE_75DPI = 23;
        public const int REG_PRINT_AS_IMAGE_150DPI = 24;
        public const int REG_PRINT_AS_IMAGE_300DPI = 25;
        public const int REG_PRINT_AS_IMAGE_600DPI = 26;

        public const int REG_EMBED_ALL = 0;
        public const int REG_EMBED_PRERENDER_EMBEDDED = 1;
        public const int REG_EMBED_PRERENDER_ALL = 2;

        /// <summary>
        /// Color depth codes are 24, 16, 8 and 1 rather than consecutive indices. A range check or
        /// array lookup cannot assume contiguous values.
        /// </summary>
        public const int REG_COLOR_DEPTH_HIGH = 24;
        public const int REG_COLOR_DEPTH_MEDIUM = 16;
        public const int REG_COLOR_DEPTH_LOW = 8;
        public const int REG_COLOR_DEPTH_MONOCHROME = 1;

        public const int REG_RESTRICTION_NONE = 0;
        public const int REG_RESTRICTION_FORCE = 1;
        public const int REG_RESTRICTION_DENY = 2;

        /// <summary>
        /// This is the same string as REG_VALUE_INSTALL_PATH.
        /// </summary>
        public const string REG_SD_INSTALL_PATH = "InstallPath";

        /// <summary>
        /// This is the same string as REG_VALUE_VERSION. The general and printer options below are
        /// value names, not key paths.
        /// </summary>
        public const string REG_OPTION_GENERAL_VERSION = "Version";
        public const string REG_OPTION_GENERAL_DEFAULT_PRINTER = "DefaultPrinter";
        public const string REG_OPTION_GENERAL_SERIALIZE_JOBS = "SerializeJobs";
        public const string REG_OPTION_GENERAL_SPOOFING = "Spoofing";
        public const string REG_OPTION_GENERAL_NOTIFY = "Notify";
        public const string REG_OPTION_GENERAL_CACHE_METHOD = "CacheMethod";

        /// <summary>
        /// Several options come as a pair of a b-prefixed name and a dw-prefixed name: print as
        /// image, font embed and color depth. The color depth setting is named dwColorDepthSetting.
        /// </summary>
        public const string REG_OPTION_PRINTER_RESTRICTIONS = "Restrictions";
        public const string REG_OPTION_PRINTER_PRIORITY = "Priority";
        public const string REG_OPTION_PRINTER_SEC_DLG = "bSecondDialog";
        public const string REG_OPTION_PRINTER_SEP_PAGE = "bSeparatorPage";
        public const string REG_OPTION_PRINTER_PRINT_AS_IMG = "bPrintAsImage";
        /// <summary>
        /// bSecondDialog, bPrintAsImage, dwPrintAsImageDPI, dwFontEmbed, bCompressImages, bMinSpool
        /// and bGrayscale match SDPrinterInfo408W field names. That struct instead has dwColorDepth
        /// and has no bSeparatorPage, bFontEmbed or bColorDepth field.
        /// </summary>
        public const string REG_OPTION_PRINTER_PRINT_AS_IMG_VALUE = "dwPrintAsImageDPI";
        public const string REG_OPTION_PRINTER_FONT_EMBED = "bFontEmbed";
        public const string REG_OPTION_PRINTER_FONT_EMBED_VALUE = "dwFontEmbed";
        public const string REG_OPTION_PRINTER_COLOR_DEPTH = "bColorDepth";
        public const string REG_OPTION_PRINTER_COLOR_DEPTH_VALUE = "dwColorDepthSetting";
        public const string REG_OPTION_PRINTER_COMPRESS_IMG = "bCompressImages";
        public const string REG_OPTION_PRINTER_MIN_SPOOL = "bMinSpool";
        public const string REG_OPTION_PRINTER_GRAY_SCALE = "bGrayscale";
    }

    // ReSharper disable once InconsistentNaming
    internal interface IRegistryAccessor
    {
        /// <summary>
        /// Both methods return a bool for success. The interface is internal, so it is not part of
        /// the library's public surface.
        /// </summary>
        System.Threading.Tasks.Task<bool> ReadOptionsAsync();
        System.Threading.Tasks.Task<bool> SaveOptionsAsync();
    }
}
