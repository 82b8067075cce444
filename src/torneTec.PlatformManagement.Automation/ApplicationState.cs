using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Real-time application state enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("Real-time application state enumeration")]
    public enum ApplicationState
    {
        /// <summary>
        /// Undefined state (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Undefined:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_UNDEFINED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Undefined = 0,

        /// <summary>
        /// Application is currently running (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Running:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_RUNNING",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Running = 1,

        /// <summary>
        /// The application is not running; it is ready and can be started with "Go" (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Stopped:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_STOPPED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Stopped = 2,

        /// <summary>
        /// Real-time application is terminated and can not be started. Load a new application to be able to use it again (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Terminated:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_TERMINATED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Terminated = 3,

        /// <summary>
        /// Application is currently running from flash memory (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/RunningFromFlash:1.0). 
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_RUNNINGFROMFLASH",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        RunningFromFlash = 4,

        /// <summary>
        /// The application is paused (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Paused:1.0). Applies only to HIL/VEOS. To use the
        /// application again, resume it.
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_PAUSED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Paused = 5,

        /// <summary>
        /// ApplicationState Unknown (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Unknown:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_UNKNOWN",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Unknown = 6,

        /// <summary>
        /// Application is currently stopped (from flash memory) (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/StoppedFromFlash:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_STOPPEDFROMFLASH",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        StoppedFromFlash = 7,

        /// <summary>
        /// The application is initialized (IDL:PlatformManagement/AutomationBaseTypes/ApplicationState/Initialized:1.0). 
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_APPLICATION_STATE_INITIALIZED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Initialized = 8,
        Ready = Stopped,
        Loaded = Initialized,
        Unloaded = 9,
        UnLoaded = Unloaded,
        NotLoaded = Unloaded,
    }
}
