using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace torneTec.SessionManager.Licensing
{
	/// <summary>
	/// Represents a CmContainer.
	/// </summary>
	internal class CmContainerInfo
	{
		#region Private variables

		/// <summary>
		/// Shared by all instances and never cleared, so a host name resolved once is reused for
		/// the rest of the process; failed lookups are not stored, and the next instance with that
		/// address tries again.
		/// </summary>
		private static readonly Dictionary<string, string> AddressToName = new Dictionary<string, string>();
		private readonly CodeMeter.CmBoxInfo wrappedItem;
		private readonly string serverAddress;
		private readonly string serverName = string.Empty;
		private readonly CmContainerType containerType;
		private readonly CmContainerLocation containerLocation;

		#endregion

		#region Constructor

		internal CmContainerInfo(CodeMeter.CmBoxInfo wrappedItem, CmContainerType containerType, CmContainerLocation containerLocation, string serverAddress = "")
		{
			this.wrappedItem = wrappedItem;
			this.serverAddress = serverAddress;
			this.containerType = containerType;
			this.containerLocation = containerLocation;

			// Local containers start as "localhost"; if an address is passed, its DNS name still
			// replaces this below.
			if (containerLocation == CmContainerLocation.Local)
			{
				this.serverName = "localhost";
			}

			try
			{
				// With no address, the first IPv4 address of this machine is used and no name
				// lookup is done; if there is no IPv4 address, ServerAddress stays empty.
				if (string.IsNullOrEmpty(serverAddress))
				{
					// No IP address passed -> Get POT's IP
					IPHostEntry host;
					host = Dns.GetHostEntry(Dns.GetHostName());

					foreach (IPAddress ip in host.AddressList)
					{
						if (ip.AddressFamily == AddressFamily.InterNetwork)
						{
							this.serverAddress = ip.ToString();
							break;
						}
					}
				}
				else
				{
					try
					{
						if (AddressToName.ContainsKey(this.ServerAddress))
						{
							this.serverName = AddressToName[this.ServerAddress];
						}
						else
						{
							// A failed reverse lookup leaves ServerName empty rather than failing
							// the constructor.
							this.serverName = Dns.GetHostEntry(this.serverAddress).HostName;
							AddressToName.Add(this.ServerAddress, this.serverName);
						}
					}
					catch (Exception)
					{
						// Cannot find a name from IP Address. Missing DNS Record.
						this.serverName = string.Empty;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged; the instance keeps whatever address and name were set
				// before the failure.
				SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, ".ctor");
			}
		}

		#endregion

		#region Internal properties

		internal CodeMeter.CmBoxInfo WrappedItem { get { return this.wrappedItem; } }

		/// <summary>
		/// Gets the access type.
		/// </summary>
		internal CmContainerType Type { get { return this.containerType; } }

		/// <summary>
		/// Gets the access location.
		/// </summary>
		internal CmContainerLocation Location { get { return this.containerLocation; } }

		/// <summary>
		/// Gets a bit mask for the licensable device.
		/// The bit mask specifies the type of licensable device.
		/// </summary>
		internal ushort BoxMask { get { return this.wrappedItem.BoxMask; } }

		/// <summary>
		/// Gets the serial number.
		/// </summary>
		internal uint SerialNumber { get { return this.wrappedItem.SerialNumber; } }

		/// <summary>
		/// Gets the server IP address.
		/// </summary>
		internal string ServerAddress { get { return this.serverAddress; } }

		public string ServerName { get { return this.serverName; } }

		/// <summary>
		/// Gets the major version number of the firmware of the licensable device.
		/// </summary>
		internal byte MajorVersion { get { return this.wrappedItem.MajorVersion; } }

		/// <summary>
		/// Gets the minor version number of the firmware of the licensable device.
		/// </summary>
		internal byte MinorVersion { get { return this.wrappedItem.MinorVersion; } }

		#endregion
	}
}
