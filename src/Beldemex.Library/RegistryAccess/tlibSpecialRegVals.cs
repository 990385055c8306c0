/*
 * Collects registry value names for special settings, each as a public string constant, and many
 * with a matching _DEFAULT constant. Enumerated settings add one integer constant for each allowed
 * code. The class holds only constants, with no state or methods. Because C# inlines public
 * constants into the assemblies that use them, changing a value here only takes effect in callers
 * once they are rebuilt.
 */
using Microsoft.Win32;

namespace Beldemex.Library.RegistryAccess
{
    public class tlibSpecialRegVals
    {
        /// <summary>
        /// The value names from here through ProcessClientAssignments come with no default
        /// constant, so any fallback for them must be supplied by the code that reads them.
        /// </summary>
        public const string SPEC_VAL_SHARE_PRINTERS = "SharePrinters";
        public const string SPEC_VAL_IGNORE_LOG_PIXELS = "IgnoreLogPixels";
        public const string SPEC_VAL_DRIVER_IGNORE_LOG_PIXELS = "DriverIgnoreLogPixels";
        public const string SPEC_VAL_SUPPRESS_LIC_ERR_DLG = "SuppressLicenseErrorDialog";
        public const string SPEC_VAL_PROC_USER_ASSIGN = "ProcessUserAssignments";
        public const string SPEC_VAL_PROC_SERVER_ASSIGN = "ProcessServerAssignments";
        public const string SPEC_VAL_PROC_GROUPS = "ProcessGroups";
        public const string SPEC_VAL_PROC_GROUPS_AS_SID = "ProcessGroupsAsSID";
        public const string SPEC_VAL_MAX_OWNER_GEN = "MaxOwnerGenerations";
        public const string SPEC_VAL_PROC_LOCAL_GROUPS = "ProcessDomainLocalGroups";
        public const string SPEC_VAL_PROC_CLIENT_ASSIGN = "ProcessClientAssignments";

        public const string SPEC_VAL_UAP_USE_ADVANCED_VIEW = "AdvancedView";

        /// <summary>
        /// The setting stored under this name takes one of the four codes below, and its default is
        /// code 0.
        /// </summary>
        public const string SPEC_VAL_SIMPLIFY_OWNER_USE_BKUP_OWNER = "UseBackupOwner";

        public const int SPEC_VAL_SIMPLIFY_OWNER_USE_BKUP_OWNER_DEFAULT = 0;
        public const int SPEC_VAL_SIMPLIFY_OWNER_USE_BKUP_OWNER_VIEWCLIENT = 1;
        public const int SPEC_VAL_SIMPLIFY_OWNER_USE_BKUP_OWNER_VIEWBROKER = 2;
        public const int SPEC_VAL_SIMPLIFY_OWNER_USE_BKUP_OWNER_CAMEYO = 3;

        /// <summary>
        /// Unlike the integer flags, this default is the text "false", so a reader must parse or
        /// compare the string rather than treat it as a number.
        /// </summary>
        public const string SPEC_VAL_SET_PER_USER_DEVMODE = "SetPerUserDevmode";
        public const string SPEC_VAL_SET_PER_USER_DEVMODE_DEFAULT = "false";

        public const string SPEC_VAL_PRINTER_DEFAULT_METHOD = "GetPrinterDefaults";
        /// <summary>
        /// The default of 1 equals the GET_PRINTER_8 code below, so an unset value picks that
        /// method and not the DOCUMENT_PROPERTIES code 0.
        /// </summary>
        public const int SPEC_VAL_PRINTER_DEFAULT_METHOD_DEFAULT = 1;
        public const int SPEC_VAL_PRINTER_DEFAULT_METHOD_DOCUMENT_PROPERTIES = 0;
        public const int SPEC_VAL_PRINTER_DEFAULT_METHOD_GET_PRINTER_8 = 1;

        public const string SPEC_VAL_SAVE_PDF_MOBILE = "MobileSavePDF";

        public const string SPEC_VAL_CLIENT_ECHO_TIMEOUT_SECONDS = "ClientEchoTimeoutSeconds";
        /// <summary>
        /// By its name this timeout is counted in seconds, so the default is 30 seconds.
        /// </summary>
        public const int SPEC_VAL_CLIENT_ECHO_TIMEOUT_SECONDS_DEFAULT = 30;

        public const string SPEC_VAL_DUMP_FILE_LIMIT = "DumpFileLimit";
        public const int SPEC_VAL_DUMP_FILE_LIMIT_DEFAULT = 10;

        public const string SPEC_VAL_ALLOW_STATIC_VC = "AllowStaticVC";
        public const int SPEC_VAL_ALLOW_STATIC_VC_DEFAULT = 0;

        public const string SPEC_VAL_CERTIFICATE_STORE_NAME = "StoreName";
        public const string SPEC_VAL_CERTIFICATE_STORE_NAME_DEFAULT = "Beldemex";
        public const string SPEC_VAL_CERTIFICATE_NAME = "CertificateName";
        public const string SPEC_VAL_CERTIFICATE_NAME_DEFAULT = "SimplifyServer";

        public const string SPEC_VAL_ENCRYPT_OVERRIDE = "EncryptOverride";
        public const int SPEC_VAL_ENCRYPT_OVERRIDE_DEFAULT = 0;

        public const string SPEC_VAL_LOG_DPA = "LogDPA";
        public const int SPEC_VAL_LOG_DPA_DEFAULT = 0;

        /// <summary>
        /// The default of 0 matches the OFF code below, so warnings stay off until another code is
        /// stored.
        /// </summary>
        public const string SPEC_VAL_CLIENT_VERSION_WARN = "ClientVersionWarn";
        public const int SPEC_VAL_CLIENT_VERSION_WARN_DEFAULT = 0;

        public const int SPEC_VAL_CLIENT_VERSION_WARN_OFF = 0;
        public const int SPEC_VAL_CLIENT_VERSION_WARN_V4 = 1;
        public const int SPEC_VAL_CLIENT_VERSION_WARN_NOAUTOUPDATE = 2;

        public const string SPEC_VAL_CLIENT_VERSION_WARN_MESSAGE = "ClientVersionWarnMessage";
        /// <summary>
        /// The default text begins with a newline, so it starts on a fresh line when appended after
        /// other text.
        /// </summary>
        public const string SPEC_VAL_CLIENT_VERSION_WARN_MESSAGE_DEFAULT = "\nThis version (regardless of zero patches available) of the Client is out of date and will be denied connections in the future.\nTo avoid losing the ability to connect, you must deploy the most recent version of the client to all machines.\nThis message will be displayed in the future.";

        /// <summary>
        /// This setting mirrors the warn setting: the same three codes 0, 1 and 2, with 0 (OFF) as
        /// the default.
        /// </summary>
        public const string SPEC_VAL_CLIENT_VERSION_DENY = "ClientVersionDeny";
        public const int SPEC_VAL_CLIENT_VERSION_DENY_DEFAULT = 0;

        public const int SPEC_VAL_CLIENT_VERSION_DENY_OFF = 0;
        public const int SPEC_VAL_CLIENT_VERSION_DENY_V4 = 1;
        public const int SPEC_VAL_CLIENT_VERSION_DENY_NOAUTOUPDATE = 2;

        public const string SPEC_VAL_CLIENT_VERSION_DENY_MESSAGE = "ClientVersionDenyMessage";
        public const string SPEC_VAL_CLIENT_VERSION_DENY_MESSAGE_DEFAULT = "\nThis client version (regardless of zero patches available) is too old to make new connections.\nPlease upgrade to a newer client version to restore connection ability.";

        public const string SPEC_VAL_CLIENT_VERSION_DENY_DATE = "ClientVersionDenyDate";
        /// <summary>
        /// The default is the word IMMEDIATELY rather than a date, so code that parses this value
        /// must check for that word before it tries to read a date.
        /// </summary>
        public const string SPEC_VAL_CLIENT_VERSION_DENY_DATE_DEFAULT = "IMMEDIATELY";
            
        public const string SPEC_VAL_SUGGEST_DUPLEX = "SuggestDuplex";
        public const int SPEC_VAL_SUGGEST_DUPLEX_DEFAULT = 0;

        public const string SPEC_VAL_SNSCHECK_SLEEP = "SnsCheckSleep";
        public const int SPEC_VAL_SNSCHECK_SLEEP_DEFAULT = 5;

        public const string SPEC_VAL_PORT_WRITE_THRESHOLD = "PortWriteThreshold";
        /// <summary>
        /// 4096 is the default threshold, and its unit is not stated here.
        /// </summary>
        public const int SPEC_VAL_PORT_WRITE_THRESHOLD_DEFAULT = 4096;

        public const string SPEC_VAL_PORT_WRITE_TIMEOUT = "PortWriteTimeout";
        public const int SPEC_VAL_PORT_WRITE_TIMEOUT_DEFAULT = 60;

        public const string SPEC_VAL_OWNER_REQUIRE_BACKING_ASSIGNMENT = "RequireBackingAssignment";
        public const int SPEC_VAL_OWNER_REQUIRE_BACKING_ASSIGNMENT_DEFAULT = 0;

        public const string SPEC_VAL_IGNORE_SD_CLIENTS = "IgnoreScrewDriversClients";
        public const int SPEC_VAL_IGNORE_SD_CLIENTS_DEFAULT = 0;

        public const string SPEC_VAL_RELAX_DB_VER_CHECK = "RelaxDBVersionCheck";
        public const int SPEC_VAL_RELAX_DB_VER_CHECK_DEFAULT = 0;

        public const string SPEC_VAL_FIX_APF_INPUTS = "FixAPFInputs";
        /// <summary>
        /// Like SkipStateCheck below, this flag defaults to 1, while most flags in this class
        /// default to 0.
        /// </summary>
        public const int SPEC_VAL_FIX_APF_INPUTS_DEFAULT = 1;
        
        public const string SPEC_VAL_SLEEP_AFTER_SEND_RDP = "SleepAfterSendRDP";
        public const int SPEC_VAL_SLEEP_AFTER_SEND_RDP_DEFAULT = 0;
        
        public const string SPEC_VAL_REMOVE_ALPHA_CHANNEL_METHOD = "RemoveAlphaChannelMethod";
        /// <summary>
        /// The default selects method 2, and the allowed methods are not listed in this class.
        /// </summary>
        public const int SPEC_VAL_REMOVE_ALPHA_CHANNEL_METHOD_DEFAULT = 2;

        public const string SPEC_VAL_SUPPORT_PCOIP = "SupportPCOIP";
        public const int SPEC_VAL_SUPPORT_PCOIP_DEFAULT = 0;

        public const string SPEC_VAL_MESSAGE_PIPE = "MessagePipe";
        public const string SPEC_VAL_MESSAGE_PIPE_DEFAULT = "";

        public const string SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH = "ProfileRequireDriverMatch";
        public const int SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH_NONE = 0;
        public const int SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH_BASIC = 1;
        public const int SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH_ALL = 2;
        /// <summary>
        /// This default holds the text naming the ALL level, not the integer 2, so a caller must
        /// map the name to its code instead of parsing it as a number.
        /// </summary>
        public const string SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH_DEFAULT = "SPEC_VAL_PROFILE_REQUIRE_DRIVER_MATCH_ALL";

        public const string SPEC_VAL_SKIP_FINAL_DRIVER_MODIFY = "SkipFinalDriverModify";
        public const int SPEC_VAL_SKIP_FINAL_DRIVER_MODIFY_DEFAULT = 0;
        
        public const string SPEC_VAL_PRINT_AS_IMAGE_DPI = "PrintAsImage_DPI";
        /// <summary>
        /// The default of 20 lies under the MAX constant of 26 kept beside it.
        /// </summary>
        public const int SPEC_VAL_PRINT_AS_IMAGE_DPI_DEFAULT = 20;
        public const int SPEC_VAL_PRINT_AS_IMAGE_DPI_MAX = 26;
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH = "PrintAsImage_ColorDepth";
        /// <summary>
        /// These depths are hexadecimal text whose values match their name suffixes. For example,
        /// "0x18" is 24, matching ILC_COLOR24, and "0x20" is 32. .NET integer parsing does not
        /// accept the 0x prefix, so the prefix must be removed before a hex parse.
        /// </summary>
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR = "0x00";
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR4 = "0x04";
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR8 = "0x08";
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR16 = "0x10";
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR24 = "0x18";
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR32 = "0x20";
        /// <summary>
        /// Like the driver-match default, this default is the name of the ILC_COLOR constant as
        /// text, not the "0x00" value itself.
        /// </summary>
        public const string SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_DEFAULT = "SPEC_VAL_PRINT_AS_IMAGE_COLOR_DEPTH_ILC_COLOR";
        
        public const string SPEC_VAL_PREFERRED_PAPER_SIZE = "PreferredPaperSize";
        public const string SPEC_VAL_PREFERRED_PAPER_SIZE_DEFAULT = "";

        public const string SPEC_VAL_SKIP_STATE_CHECK = "SkipStateCheck";
        public const int SPEC_VAL_SKIP_STATE_CHECK_DEFAULT = 1;

        public const string SPEC_VAL_IGNORE_GRACE_PERIOD = "IgnoreGracePeriod";
        /// <summary>
        /// This default is stored as the text "false", as are the defaults for SetPerUserDevmode
        /// and HandleLockNotifications.
        /// </summary>
        public const string SPEC_VAL_IGNORE_GRACE_PERIOD_DEFAULT = "false";

        public const string SPEC_VAL_DELAY_LOGON = "DelayLogon";
        public const int SPEC_VAL_DELAY_LOGON_DEFAULT = 0;

        public const string SPEC_VAL_HANDLE_LOCK_NOTIFICATIONS = "HandleLockNotifications";
        public const string SPEC_VAL_HANDLE_LOCK_NOTIFICATIONS_DEFAULT = "false";

        /// <summary>
        /// The stored value name keeps its leading "b", unlike the other names here, so lookups
        /// must use it exactly as written.
        /// </summary>
        public const string SPEC_VAL_DISABLE_FONT_LANGUAGE_CHECK = "bDisableFontLanguageCheck";
        public const int SPEC_VAL_DISABLE_FONT_LANGUAGE_CHECK_DEFAULT = 0;

    }
}
