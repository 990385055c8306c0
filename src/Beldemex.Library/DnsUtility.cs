using System;
using System.Net;

namespace Beldemex.Library
{
    public static class DnsUtility
    {
        public static string GetHostName()
        {
            string hostName = "127.0.0.1";

            // If the lookup fails for any reason, the loopback address text is returned.
            try
            {
                hostName = Dns.GetHostName();
            }
            catch (Exception)
            {

            }

            return hostName;
        }
    }
}
