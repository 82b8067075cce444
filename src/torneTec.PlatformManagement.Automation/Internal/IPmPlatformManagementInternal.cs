namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmPlatformManagementInternal Interface </summary>
		[ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmPlatformManagement",
			ComInterfaceType.InterfaceIsIDispatch)]
		[AutomationEventSourceAttribute(typeof(PlatformManagement.Automation.COMEvents.IPmPlatformManagementEvents))]
		[Description("IPmPlatformManagement Interface")]
		public interface IPmPlatformManagementInternal
		{
			/// <summary>
			/// Returns the platform collection.
			/// </summary>
			PlatformManagement.Automation.IPmSeekedPlatforms Platforms { [Description("Returns the platform collection.")] get; }

			/// <summary>
			/// Enables or disables synchronization. 
			/// </summary>
			bool ResynchronizationEnabled { [Description("Enables or disables synchronization.")] get; set; }

			/// <summary>
			/// Gets or sets the resynchronization rate.
			/// </summary>
			int ResynchronizationRate { [Description("Gets or sets the resynchronization rate.")] get; set; }
		
			/// <summary>
			/// Enable or disable balancing of connected parameters only. 
			/// </summary>
			bool BalanceConnectedParametersOnly { [Description("Enable or disable balancing of connected parameters only.")] get; set; }

			/// <summary>
			/// Enable or disable searching for network platforms.
			/// </summary>
			bool SeekNetworkPlatformsOnStartup { [Description("Enable or disable searching for network platforms.")] get; set; }

			/// <summary>
			/// Enable or disable searching for platforms on startup. 
			/// </summary>
			bool SeekPlatformsOnStartup { [Description("Enable or disable searching for platforms on startup.")] get; set; }

			/// <summary>
			/// Returns True if the search has finished. Otherwise, returns False.
			/// </summary>
			bool IsPlatformSearchFinished { [Description("Returns True if the search has finished. Otherwise, returns False.")] get; }

			/// <summary>
			/// Refresh hardware connections of configured platforms.
			/// </summary>
			[Description("Refresh hardware connections of configured platforms.")]
			void RefreshPlatformConfiguration();
		
			/// <summary>
			/// This method creates a platform registration information object.
			/// </summary>
			[Description("This method creates a platform registration information object.")]
			object CreatePlatformRegistrationInfo(PlatformManagement.Automation.PlatformType PlatformType);
		
			/// <summary>
			/// This method registers a platform.
			/// </summary>
			[Description("This method registers a platform.")]
			object RegisterPlatform(object RegisterInfo);
		
			/// <summary>
			/// Create support info file
			/// </summary>
			[Description("Create support info file")]
			void CreateSupportInfoFile();
	
			/// <summary>
			/// Enable or disable displaying of platform message dialogs.
			/// </summary>
			bool DisplayPlatformMessageDialogs { [Description("Enable or disable displaying of platform message dialogs.")] get; set; }
	
			/// <summary>
			/// Gets the collection of recent platforms.
			/// </summary>
			PlatformManagement.Automation.IPmRecentPlatformConfiguration RecentPlatformConfiguration { [Description("Gets the collection of recent platforms.")] get; }
	
			/// <summary>
			/// Refreshes the hardware interface connections. ForceDriverReset is passed through
			/// unchanged; what a reset involves is left to the implementation. Unlike its
			/// neighbours, this member has no Description attribute, so it declares no help text.
			/// </summary>
			void RefreshInterfaceConnections(bool ForceDriverReset);
	
			/// <summary>
			/// Takes the same ForceDriverReset flag as RefreshInterfaceConnections. Callers should
			/// pass false unless they intend a driver reset. Like the member above, it declares no
			/// Description text.
			/// </summary>
			void ClearSystem(bool ForceDriverReset);
	
			/// <summary>
			/// Gets the VariableObserver update rate
			/// </summary>
			PlatformManagement.Automation.VariableObserverRates VariableObserverRate { [Description("Gets the VariableObserver update rate")] get; [Description("Sets the VariableObserver update rate. ")] set; }
	
			/// <summary>
			/// This is a settable version marker of the automation API, typed by the common
			/// AutomationAPIVersion. Neither accessor carries a Description attribute, unlike the
			/// other properties here.
			/// </summary>
			torneTec.Common.Types.Automation.AutomationAPIVersion PlatformAutomationAPIVersion { get; set; }
											
			/// <summary>
			/// Enables or disables searching for platforms on automated startup.
			/// </summary>
			bool SeekPlatformsOnAutomatedStartup { [Description("Enables or disables searching for platforms on automated startup.")] get; set;}

			/// <summary>
			/// Enables or disables searching for network platforms on automated startup.
			/// </summary>
			bool SeekNetworkPlatformsOnAutomatedStartup { [Description("Enables or disables searching for network platforms on automated startup.")] get; set;}

			/// <summary>
			/// Enables or disables Variable Observer.
			/// </summary>
			bool VariableObserverEnabled { [Description("Enables or disables Variable Observer.")] get; set; }
		}
}
