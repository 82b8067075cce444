/*
 * Writes the chosen port as a single line to the temp-directory file that PortFileReader parses,
 * and deletes that file. Errors in either step are logged instead of thrown.
 */
using System;
using System.IO;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Port
{
	/// <summary>
	/// provider to persist the port used for the communication, using a text file
	/// </summary>
	public class PortFileWriter : PortProvider, IPortFileWriter
	{
		public PortFileWriter(ILogger logger) : base(logger)
		{
			Logger = logger;
		}


		public void Write(int port)
		{
			try
			{
				// The file is created or overwritten. If PathToPortFile returned an empty string,
				// this constructor throws and the catch below logs it.
				using (var streamWriter = new StreamWriter(PathToPortFile()))
				{
					streamWriter.WriteLine(port);
				}
				Logger.Log($"{port} to: {PathToPortFile()}", MessageType.Info);
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		public void DeletePortFile()
		{
			try
			{
				// Deleting a file that does not exist is skipped, so calling this twice is
				// harmless.
				if (File.Exists(PathToPortFile()))
				{
					File.Delete(PathToPortFile());
					Logger.Log("Deleted", MessageType.Info);
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}
	}
}
