/*
 * Derives fixed process IDs from the version of the running OS.
 */
using System;

namespace Beldemex.Library.WinApi
{
    internal static class WinApiHelper
    {
        /// <summary>
        /// True for a major version below 5 or for exactly 5.0, so 5.1 and anything newer give
        /// false.
        /// </summary>
        public static bool IsOSOlderThanXP
        {
            get
            {
                if (Environment.OSVersion.Version.Major < 5)
                    return true;

                if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Depends on IsOSOlderThanXP, so 5.0 yields 8 and 5.1 yields 4.
        /// </summary>
        public static int SystemProcessID
        {
            get
            {
                if (IsOSOlderThanXP)
                    return 8; //Windows 2000 or earlier

                return 4; //XP and later
            }
        }

        public static int IdleProcessID
        {
            get
            {
                return 0; //System Idle Process
            }
        }

    }
}
