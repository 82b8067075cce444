/*
 * Chooses a port for communication and locates the port file in the temp directory. Initialize
 * must run before GetAvailablePort: without it PortRandomizer is null, the NullReferenceException
 * is caught and the default port 11000 is returned. GetAvailablePort draws random ports until it
 * finds one that no active TCP connection uses as its local port. PortFileReader and
 * PortFileWriter inherit PathToPortFile, so all three classes agree on the file location.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Port
{
	/// <summary>
	/// provider to get the port used for the communication
	/// </summary>
	public class PortProvider : IPortProvider
	{
		public PortProvider(ILogger logger)
		{
			Logger = logger;
		}

		private int PortRangeStart { get; set; }

		private int PortRangeEnd { get; set; }

		private Random PortRandomizer { get; set; }

		public void Initialize()
		{
			try
			{
				PortRangeStart = 1025;
				// Random.Next excludes its upper bound, so candidates range from 1025 to 65533.
				PortRangeEnd = 65534;
				PortRandomizer = new Random();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		protected ILogger Logger { get; set; }

		public string PathToPortFile()
		{
			// The path is empty on failure; callers such as PortFileReader test for that before
			// use.
			var result = string.Empty;
			try
			{
				var tempDir = Path.GetTempPath();
				result = Path.Combine(tempDir, CommunicationSettings.PortFilename);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}

			return result;
		}

		public int GetAvailablePort()
		{
			try
			{
				var portCandidate = PortRandomizer.Next(PortRangeStart, PortRangeEnd);
				var portFound = false;
				// There is no limit on attempts; the loop ends only when a candidate passes
				// IsPortAvailable.
				while (!portFound)
				{
					portCandidate = PortRandomizer.Next(PortRangeStart, PortRangeEnd);
					portFound = IsPortAvailable(portCandidate);
				}
				return portCandidate;
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
			return UseDefaultPort();
		}

		private bool IsPortAvailable(int port)
		{
			try
			{
				var tcpConnInfoArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
				// A port counts as taken only when it is the local end of an active TCP
				// connection.
				if (tcpConnInfoArray.Any(tcpConnection => tcpConnection.LocalEndPoint.Port == port))
				{
					return false;
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
			// When the connection table cannot be read, the exception is logged and the port is
			// treated as free.
			return true;
		}

		private int UseDefaultPort()
		{
			Logger.Log($"Using default port: {CommunicationSettings.DefaultPortNumberReceiverToHandler}",
				MessageType.Warning);
			return CommunicationSettings.DefaultPortNumberReceiverToHandler;
		}
	}
}
