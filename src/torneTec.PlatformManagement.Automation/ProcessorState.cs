/*
 * Lists the COM-visible states a platform processor can report. Values 0 to 4 each carry a
 * resource key for their localized description, and two further values at 10 and 11 have no such
 * key. All values are distinct integers, so a test for one state never matches another by
 * accident. Undefined (0) is what an uninitialized field holds.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Enumeration for ProcessorState
    /// </summary>
    [ComVisible(true)]
    [Description("Enumeration for ProcessorState")]
    public enum ProcessorState
    {
        /// <summary>
        /// undefined state
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROCESSOR_STATE_UNDEFINED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Undefined = 0,

        /// <summary>
        /// running state
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROCESSOR_STATE_RUNNING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Running = 1,

        /// <summary>
        /// reset state
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROCESSOR_STATE_RESET", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Reset = 2,

        /// <summary>
        /// The hardware is in detection loop
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROCESSOR_STATE_DETECTIONLOOP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        DetectionLoop = 3,

        /// <summary>
        /// The hardware is booted from flash memory
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROCESSOR_STATE_RUNNINGFLASH", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        RunningFromFlash = 4,
        /// <summary>
        /// A separate value from Running (1), so a check for Running does not match 10, and 5 to 9
        /// are unused.
        /// </summary>
        PsRun = 10,
        /// <summary>
        /// Distinct from Undefined (0), so a default-initialized field is never PsUnknown.
        /// </summary>
        PsUnknown = 11,
    }
}
