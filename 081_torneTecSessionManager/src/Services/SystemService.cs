using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace torneTec.SessionManager.Services
{
    /// <summary>
    /// Information about the machine that the session manager runs on.
    /// </summary>
    internal static class SystemService
    {
        /// <summary>
        /// The first IPv4 address of this machine, or the loopback address when it has none.
        /// </summary>
        internal static string GetLocalIpAddress()
        {
            IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (address ?? IPAddress.Loopback).ToString();
        }
    }
}
