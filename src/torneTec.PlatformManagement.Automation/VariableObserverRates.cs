using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;
namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// VariableObserverRates enumeration
    /// </summary>
    [ComVisible(true)]
    [Description("VariableObserverRates enumeration")]
    public enum VariableObserverRates
    {
        /// <summary>
        /// Enumeration for the observer rate 25 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_25MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate25ms = 25,

        /// <summary>
        /// Enumeration for the observer rate 50 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_50MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate50ms = 50,

        /// <summary>
        /// Enumeration for the observer rate 100 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_100MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate100ms = 100,

        /// <summary>
        /// Enumeration for the observer rate 250 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_250MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate250ms = 250,

        /// <summary>
        /// Enumeration for the observer rate 500 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_500MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate500ms = 500,
        
        /// <summary>
        /// Enumeration for the observer rate 1000 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_1000MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate1000ms = 1000,

        /// <summary>
        /// Enumeration for the observer rate 2000 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_2000MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate2000ms = 2000,

        /// <summary>
        /// Enumeration for the observer rate 5000 milliseconds
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_VARIABLE_OBSERVER_RATE_5000MS", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        VariableObserverRate5000ms = 5000,

#pragma warning restore 1591 // missing XML comment
    }
}
