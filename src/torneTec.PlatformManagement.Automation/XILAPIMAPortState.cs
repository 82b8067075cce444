using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;
namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// XIL API state enumeration
    /// </summary>
    [ComVisible(true)]
    [Description("XIL API state enumeration")]
    public enum XILAPIMAPortState
    {
        /// <summary>
        /// Experiment Software disconnected with hardware board
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_XILAPIMAPort_STATE_DISCONNECTED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Disconnected = 0,
        
        /// <summary>
        /// Simulation in the hardware board is started
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_XILAPIMAPort_STATE_START_SIMULATION", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        SimulationStarted = 1,

        /// <summary>
        /// Simulation in the hardware board is stopped
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_XILAPIMAPort_STATE_STOP_SIMULATION", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        SimulationStopped = 2,

        /// <summary>
        /// Configured: the simulation in the hardware board is stopped
        /// </summary>
        Configured = SimulationStopped,
        
#pragma warning restore 1591 // missing XML comment
    }
}
