using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// AutomationAPIVersion enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("AutomationAPIVersion enumeration type.")]
    public enum AutomationAPIVersion
    {
        /// <summary>APIVersion 1.x enum.</summary>
        APIVersion1 = 1,

        /// <summary>APIVersion 2.x enum.</summary>
        APIVersion2,
    }
}
