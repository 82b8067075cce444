using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// Connection Type Enumeration
	///</summary>
	[Description("Connection Type Enumeration")]
	[ComVisible(true)]
	public enum InterfaceConnectionType
	{
		/// <summary>
		/// Scripts see this enum through COM as the numbers Bus 0 and Net 1. Renumbering would
		/// silently change stored or scripted choices.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_INTERFACE_CONNECTION_TYPE_BUS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Bus = 0,

		[LocalizableEnumDescription("IDS_ENUM_INTERFACE_CONNECTION_TYPE_NET", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Net = 1,
		LocalComputer = 2,
		XIL = 3,
		NoConnection = 4,

		/// <summary>
		/// A board reached over its own network cable (FwManagerCmd looks for it in the recent hardware).
		/// </summary>
		CableConnection = 5,
		Ethernet = Net
	}
}
