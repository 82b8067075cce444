using torneTec.Common.Types.InterfaceGenerator;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Provides access to the settings and the platforms of Platform Manager.
    /// </summary>
    [AutomationEventSource(typeof(torneTec.PlatformManagement.Automation.COMEvents.IPmPlatformManagementEvents))]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("f1fc7d9b-6018-483d-9d4f-b9de08cbf5a7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformManagement Interface")]
    public interface IPmPlatformManagement
    {
        /// <summary>
        /// Clears the system.
        /// </summary>
        /// <param name="ForceDriverReset">True to force a driver reset.</param>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        void ClearSystem(bool ForceDriverReset);

        /// <summary>
        /// Creates a platform registration information object.
        /// </summary>
        /// <param name="PlatformType">The platform type.</param>
        /// <returns>The registration information object.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        [Description("This method creates a platform registration information object.")]
        object CreatePlatformRegistrationInfo(PlatformType PlatformType);

        /// <summary>
        /// Creates a support info file.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        [Description("Create support info file")]
        void CreateSupportInfoFile();

        /// <summary>
        /// Refreshes the interface connections.
        /// </summary>
        /// <param name="ForceDriverReset">True to force a driver reset.</param>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        void RefreshInterfaceConnections(bool ForceDriverReset);

        /// <summary>
        /// Refreshes the hardware connections of the configured platforms.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        [Description("Refresh hardware connections of configured platforms.")]
        void RefreshPlatformConfiguration();

        /// <summary>
        /// Registers a platform.
        /// </summary>
        /// <param name="RegisterInfo">The registration information of the platform.</param>
        /// <returns>The registered platform.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        [Description("This method registers a platform.")]
        object RegisterPlatform(object RegisterInfo);

        /// <summary>
        /// Enables or disables balancing of connected parameters only.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool BalanceConnectedParametersOnly
        {
            [Description("Enable or disable balancing of connected parameters only.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables displaying of platform message dialogs.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool DisplayPlatformMessageDialogs
        {
            [Description("Enable or disable displaying of platform message dialogs.")]
            get;
            set;
        }

        /// <summary>
        /// Returns True if the platform search has finished, otherwise False.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool IsPlatformSearchFinished
        {
            [Description("Returns True if the search has finished. Otherwise, returns False.")]
            get;
        }

        /// <summary>
        /// Gets or sets the automation API version.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        AutomationAPIVersion PlatformAutomationAPIVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the platform collection.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        IPmSeekedPlatforms Platforms
        {
            [Description("Returns the platform collection.")]
            get;
        }

        /// <summary>
        /// Gets the collection of recent platforms.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        IPmRecentPlatformConfiguration RecentPlatformConfiguration
        {
            [Description("Gets the collection of recent platforms.")]
            get;
        }

        /// <summary>
        /// Enables or disables synchronization.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool ResynchronizationEnabled
        {
            [Description("Enables or disables synchronization.")]
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the resynchronization rate.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        int ResynchronizationRate
        {
            [Description("Gets or sets the resynchronization rate.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables searching for network platforms on automated startup.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool SeekNetworkPlatformsOnAutomatedStartup
        {
            [Description("Enables or disables searching for network platforms on automated startup.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables searching for network platforms.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool SeekNetworkPlatformsOnStartup
        {
            [Description("Enable or disable searching for network platforms.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables searching for platforms on automated startup.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool SeekPlatformsOnAutomatedStartup
        {
            [Description("Enables or disables searching for platforms on automated startup.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables searching for platforms on startup.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool SeekPlatformsOnStartup
        {
            [Description("Enable or disable searching for platforms on startup.")]
            get;
            set;
        }

        /// <summary>
        /// Enables or disables Variable Observer.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        bool VariableObserverEnabled
        {
            [Description("Enables or disables Variable Observer.")]
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Variable Observer update rate.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformManagementInternal))]
        VariableObserverRates VariableObserverRate
        {
            [Description("Gets the VariableObserver update rate")]
            get;
            [Description("Sets the VariableObserver update rate. ")]
            set;
        }
    }

    /// <summary>
    /// Events raised by Platform Manager.
    /// </summary>
    [ComEventInterface(typeof(torneTec.PlatformManagement.Automation.COMEvents.IPmPlatformManagementEvents), typeof(IPmPlatformManagementEvents_EventProvider))]
    public interface IPmPlatformManagementEvents
    {
        event IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler InterfaceConnectionRefreshed;
        event IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler InterfaceConnectionRefreshing;
        event IPmPlatformManagementEvents_PlatformAdded_EventHandler PlatformAdded;
        event IPmPlatformManagementEvents_PlatformConnected_EventHandler PlatformConnected;
        event IPmPlatformManagementEvents_PlatformDisconnected_EventHandler PlatformDisconnected;
        event IPmPlatformManagementEvents_PlatformPlugged_EventHandler PlatformPlugged;
        event IPmPlatformManagementEvents_PlatformRemoving_EventHandler PlatformRemoving;
        event IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler PlatformSearchFinished;
        event IPmPlatformManagementEvents_PlatformUnplugged_EventHandler PlatformUnplugged;
        event IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler RealTimeApplicationLoaded;
        event IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler RealTimeApplicationPaused;
        event IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler RealTimeApplicationStarted;
        event IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler RealTimeApplicationStopped;
        event IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler RealTimeApplicationUnloaded;
    }

    public delegate void IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler();
    public delegate void IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler();
    public delegate void IPmPlatformManagementEvents_PlatformAdded_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_PlatformConnected_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_PlatformDisconnected_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_PlatformPlugged_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_PlatformRemoving_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler();
    public delegate void IPmPlatformManagementEvents_PlatformUnplugged_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler(object Platform);
    public delegate void IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler(object Platform);
}
