/*
 * Reads the port that another process writes to the temp-directory port file. It first waits up to
 * TimeoutPortRead for the named port-file-written event. If the signal times out, the file is
 * missing, its first line does not parse, or anything throws, it logs and returns the default port
 * 11000.
 */
using System;
using System.Globalization;
using System.IO;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Port
{
	/// <summary>
	/// provider to get the port used for the communication, using a text file
	/// </summary>
	public class PortFileReader : PortProvider
	{
		public PortFileReader(ILogger logger) : base(logger)
		{
			Logger = logger;
		}

		/// <summary>
		/// read port number from file
		/// </summary>
		/// <returns>port number</returns>
		public int Read()
		{
			try
			{
				var signalReader = new SignalReader(Logger, CommunicationSettings.EventGuidPortFileWritten,
					CommunicationSettings.TimeoutPortRead);
				// Read(true) waits with its timeout; false means no writer signalled in time, so
				// the file is not opened.
				if (!signalReader.Read(true))
				{
					Logger.Log("Unable to read port from file.", MessageType.Error);
					return UseDefaultPort();
				}

				if (string.IsNullOrEmpty(PathToPortFile()) || !File.Exists(PathToPortFile()))
				{
					Logger.Log("Port file does not exist.", MessageType.Warning);
				}
				else
				{
					using (var reader = new StreamReader(PathToPortFile()))
					{
						var portString = reader.ReadLine();
						// NumberStyles.None accepts digits only: "12000" parses, while " 12000" or
						// "-1" fails and the method falls through to the default port.
						if (int.TryParse(portString, NumberStyles.None, NumberFormatInfo.CurrentInfo, out var port))
						{
							Logger.Log(port.ToString(), MessageType.Info);
							return port;
						}
					}
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
			// Reached when the file is missing, its line does not parse, or an exception was
			// caught.
			return UseDefaultPort();
		}

		private int UseDefaultPort()
		{
			Logger.Log("Unable to read port from file. " + $"Using default port: {CommunicationSettings.DefaultPortNumberReceiverToHandler}", MessageType.Warning);
			return CommunicationSettings.DefaultPortNumberReceiverToHandler;
		}
	}
}
