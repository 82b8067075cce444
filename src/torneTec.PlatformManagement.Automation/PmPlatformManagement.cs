/*
 * Defines the COM-visible contract for platform management as an abstract base whose properties,
 * methods and events are all abstract, so a derived class must supply every behavior. The interop
 * attributes decide how COM clients see it: calls go through the IPmPlatformManagement interface,
 * and notifications go out through an IPmPlatformManagementEvents connection point. Because the
 * type is abstract, it cannot be instantiated itself.
 */
namespace torneTec.PlatformManagement.Automation
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;
	using torneTec.PlatformManagement.Automation.COMEvents;

	#region PmPlatformManagement Class

	/// <summary>
	/// No class interface is generated, so COM clients reach members only through the default
	/// interface named next. ComSourceInterfaces binds each method of the events interface to the
	/// managed event with the same name, so renaming an event on either side silently stops that
	/// delivery.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IPmPlatformManagement))]
	[ComSourceInterfaces(typeof(torneTec.PlatformManagement.Automation.COMEvents.IPmPlatformManagementEvents))]
	[ComVisible(true)]
	public abstract class PmPlatformManagement : IPmPlatformManagement, IPmPlatformManagementEvents
	{
		#region Interface IPmPlatformManagement

		public abstract bool BalanceConnectedParametersOnly { set; get; }

		public abstract bool DisplayPlatformMessageDialogs { set; get; }

		public abstract bool IsPlatformSearchFinished { get; }

		public abstract AutomationAPIVersion PlatformAutomationAPIVersion { set; get; }

		public abstract IPmSeekedPlatforms Platforms { get; }

		public abstract IPmRecentPlatformConfiguration RecentPlatformConfiguration { get; }

		public abstract bool ResynchronizationEnabled { set; get; }

		public abstract int ResynchronizationRate { set; get; }

		public abstract bool SeekNetworkPlatformsOnAutomatedStartup { set; get; }

		public abstract bool SeekNetworkPlatformsOnStartup { set; get; }

		public abstract bool SeekPlatformsOnAutomatedStartup { set; get; }

		public abstract bool SeekPlatformsOnStartup { set; get; }

		public abstract bool VariableObserverEnabled { set; get; }

		public abstract VariableObserverRates VariableObserverRate { set; get; }

		/// <summary>
		/// VariantBool marshals the flag as a VARIANT_BOOL, where true is -1 and false is 0, as
		/// automation clients expect, rather than as the default four-byte Win32 BOOL.
		/// </summary>
		public abstract void ClearSystem( [MarshalAs( UnmanagedType.VariantBool )] bool ForceDriverReset );

		/// <summary>
		/// The object result reaches COM clients as a VARIANT.
		/// </summary>
		public abstract object CreatePlatformRegistrationInfo( PlatformType PlatformType );

		public abstract void CreateSupportInfoFile();

		public abstract void RefreshInterfaceConnections( [MarshalAs( UnmanagedType.VariantBool )] bool ForceDriverReset );

		public abstract void RefreshPlatformConfiguration();

		/// <summary>
		/// Both the argument and the result cross COM as VARIANTs, so callers get no compile-time
		/// type check.
		/// </summary>
		public abstract object RegisterPlatform( object RegisterInfo );

		#endregion

		#region Event Declarations

		/// <summary>
		/// A derived class must raise these events itself, because nothing in this type fires them.
		/// </summary>
		public abstract event IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler InterfaceConnectionRefreshed;

		public abstract event IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler InterfaceConnectionRefreshing;

		public abstract event IPmPlatformManagementEvents_PlatformAdded_EventHandler PlatformAdded;

		public abstract event IPmPlatformManagementEvents_PlatformConnected_EventHandler PlatformConnected;

		public abstract event IPmPlatformManagementEvents_PlatformDisconnected_EventHandler PlatformDisconnected;

		public abstract event IPmPlatformManagementEvents_PlatformPlugged_EventHandler PlatformPlugged;

		public abstract event IPmPlatformManagementEvents_PlatformRemoving_EventHandler PlatformRemoving;

		public abstract event IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler PlatformSearchFinished;

		public abstract event IPmPlatformManagementEvents_PlatformUnplugged_EventHandler PlatformUnplugged;

		public abstract event IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler RealTimeApplicationLoaded;

		public abstract event IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler RealTimeApplicationPaused;

		public abstract event IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler RealTimeApplicationStarted;

		public abstract event IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler RealTimeApplicationStopped;

		public abstract event IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler RealTimeApplicationUnloaded;

		#endregion
	}

	#endregion
}
