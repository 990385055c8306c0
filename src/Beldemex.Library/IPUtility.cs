using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Beldemex.Library
{
    public static class IPUtility
    {
        /// <summary>
        /// This machine's first IPv4 address as text, or the loopback address when it has none.
        /// </summary>
        public static string GetOurIP()
        {
            string ip = IPAddress.Loopback.ToString();

            try
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                if (address != null)
                {
                    ip = address.ToString();
                }
            }
            catch (Exception)
            {
            }

            return ip;
        }
    }
}
