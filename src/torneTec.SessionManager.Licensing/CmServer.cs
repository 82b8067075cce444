namespace torneTec.SessionManager.Licensing
{
	/// <summary>
	/// Access to static information about the configured Code Meter Servers in the .WibuCmNet-server.ini
	/// This ini file must always be modified manually!
	/// WIBU description: https://www.wibu.com/support/user/user-software/article/lan-license-use.html?tx_patnews_newsdetail%5Baction%5D=show&tx_patnews_newsdetail%5Bcontroller%5D=News&tx_patnews_newsdetail%5Bnews%5D=1110&cHash=e77656e26b27a95f657e2218c5a44e61#idManualChanges
	/// </summary>
	static internal class CmServer
	{
		#region Private variables

		/// <summary>
		/// Separate from the instance in CmLicenseEntry; created on first use and kept for the rest
		/// of the process.
		/// </summary>
		private static CodeMeter.Api codeMeterApi;

		#endregion

		#region Local Methods

		/// <summary>
		/// Gets the CodeMeter API.
		/// </summary>
		private static CodeMeter.Api CodeMeterApi
		{
			get
			{
				if (codeMeterApi == null)
				{
					codeMeterApi = new CodeMeter.Api();
					SessionManagerLogging.WriteInfoLogEntry("Property " +
						"tornetec.SessionManager.Licensing.CmServer.CodeMeterApi: " +
						"Created CodeMeter.Api instance.");
				}

				return codeMeterApi;
			}
		}

		/// <summary>
		/// Gets the IP addresses of all Code Meter Servers that have been configured for use (from WibuCmNet-server.ini)
		/// </summary>
		internal static string[] GetServerAddresses()
		{
			// CmGetServersInformation is modified to include LAN devices always, even if WibuCmNet-server.INI has LAN=0
			// Code Meter Serever services are queried to include CodeMeter Linux servers via SSL
			ulong cmGetServerOption = (ulong)CodeMeter.CmGetServersOption.IncludeLAN |
						(ulong)CodeMeter.CmGetServersOption.IncludeRunningWibuCmServices |
						(ulong)CodeMeter.CmGetServersOption.IncludeMulticast |
						(ulong)CodeMeter.CmGetServersOption.ResolveIP |
						(ulong)CodeMeter.CmGetServersOption.RetryOnFail;

			// The flags are combined as ulong and cast back to the enum; the result count is not
			// used.
			return CodeMeterApi.CmGetServers((CodeMeter.CmGetServersOption)cmGetServerOption, out int resultCount);
		}

		/// <summary>
		/// Gets the names of all Code Meter Servers that have been configured for use (from WibuCmNet-server.ini)
		/// </summary>
		internal static string[] GetServerNames()
		{
			// CmGetServersInformation is modified to include LAN devices always, even if WibuCmNet-server.INI has LAN=0
			// Code Meter Serever services are queried to include CodeMeter Linux servers via SSL
			ulong cmGetServerOption = (ulong)CodeMeter.CmGetServersOption.IncludeLAN |
						(ulong)CodeMeter.CmGetServersOption.IncludeNames |
						(ulong)CodeMeter.CmGetServersOption.IncludeRunningWibuCmServices |
						(ulong)CodeMeter.CmGetServersOption.IncludeMulticast |
						(ulong)CodeMeter.CmGetServersOption.ResolveIP |
						(ulong)CodeMeter.CmGetServersOption.RetryOnFail |
						(ulong)CodeMeter.CmGetServersOption.IncludeSsl;

			// Same flags as GetServerAddresses plus IncludeNames and IncludeSsl.
			return CodeMeterApi.CmGetServers((CodeMeter.CmGetServersOption)cmGetServerOption, out int resultCount);
		}

		#endregion

		/// <summary>
		/// Gets the IP addresses of all Code Meter Servers, that have been configured on the RTSP (WibuCmNet.INI or from WibuCmNet-server.ini)
		/// Does NOT include Code Meter service of the PC running the Session Manager (compare BcSMHubServiceSource.BcsmHubAvailableServers)
		/// </summary>
		internal static string[] GetServers(CodeMeter.CmGetServersOption serversOption)
		{
			// The caller's flags are passed unchanged; none of the LAN, multicast or retry flags
			// used above are added.
			return CodeMeterApi.CmGetServers(serversOption);
		}
	}
}
