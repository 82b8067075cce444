using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace torneTec.SessionManager.Services
{
    /// <summary>
    /// Services of the operating system that the session manager and its plug-ins use.
    /// </summary>
    public static class SystemService
    {
        /// <summary>
        /// Gets the first IPv4 address of an active network interface of this machine, else the
        /// loopback address.
        /// </summary>
        public static string GetLocalIpAddress()
        {
            try
            {
                IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(networkInterface => networkInterface.GetIPProperties().UnicastAddresses)
                    .Select(unicast => unicast.Address)
                    .FirstOrDefault(candidate => candidate.AddressFamily == AddressFamily.InterNetwork);
                return (address ?? IPAddress.Loopback).ToString();
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(SystemService), true, exception, nameof(GetLocalIpAddress));
                return IPAddress.Loopback.ToString();
            }
        }

        /// <summary>
        /// Starts a program, document or folder; false when it could not be started.
        /// </summary>
        public static bool StartExternalProcess(string fileName, string arguments)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(SystemService), $"Starting '{fileName}' with arguments '{arguments}'.", nameof(StartExternalProcess));
                Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = true });
                return true;
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(SystemService), true, exception, nameof(StartExternalProcess));
                return false;
            }
        }
    }
}
