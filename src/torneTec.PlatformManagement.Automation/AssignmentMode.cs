using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Assignment mode enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("Assignment mode enumeration")]
    public enum AssignmentMode
    {
        /// <summary>Use the first available platform (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AssignmentMode/UseFirstAvailablePlatform:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_ASSIGNMENT_MODE_FIRSTAVAILABLE",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        UseFirstAvailablePlatform = 0,

        /// <summary>Use the first equal platform with more than 0 open connections (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AssignmentMode/UseEqualPlatform:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_ASSIGNMENT_MODE_EQUAL",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        UseEqualPlatform = 1,

        /// <summary>Use the first identical platform with 0 open connections (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AssignmentMode/UseIdenticalPlatform:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_ASSIGNMENT_MODE_IDENTICAL",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        UseIdenticalPlatform = 2,

        /// <summary>Find or register the platform that the assignment's properties name.</summary>
        Automatic = 3,

        /// <summary>The platform is chosen beforehand.</summary>
        Preselected = 4,

        /// <summary>Take the first assignable platform.</summary>
        Explicit = 5,
    }
}
