/*
 * Flags enum whose members combine into one value for handling a compatibility mismatch; each
 * member is a single bit that can be OR-ed, so FixReducedIncompatibility | IgnoreIncompleteIO
 * gives 0x5. Abort is 0, meaning no bit is set, so a HasFlag(Abort) test is true for every value.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// ReducedCompatibilityBehavior type enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("ReducedCompatibilityBehavior type enumeration.")]
    [Flags]
    public enum ReducedCompatibilityBehavior
    {
        /// <summary>
        /// An error is raised, and the experiment is deactivated.
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_REDUCEDCOMPATIBILITY_BEHAVIOR_ABORT", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Abort = 0,

        /// <summary>
        /// Reduced incompatibility fixed
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_REDUCEDCOMPATIBILITY_BEHAVIOR_FIX", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        FixReducedIncompatibility = 0x1,

        /// <summary>
        /// Reduced incompatibility ignored
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_REDUCEDCOMPATIBILITY_BEHAVIOR_IGNORE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        IgnoreReducedIncompatibility = 0x2,
        /// <summary>
        /// Bit 0x4; the bits 0x1 to 0x20 do not overlap, so any combination decodes without
        /// ambiguity.
        /// </summary>
        IgnoreIncompleteIO = 0x4,
        IgnoreIncompatibleIOSettings = 0x8,

        ReducedPlatformValidation = 0x10,
        Bypass = 0x20,
        /// <summary>
        /// Alias for bit 0x1, so a test against BehaviorV1 gives the same result as a test against
        /// FixReducedIncompatibility.
        /// </summary>
        BehaviorV1 = FixReducedIncompatibility,
        /// <summary>
        /// Alias for bit 0x2, the same value as IgnoreReducedIncompatibility.
        /// </summary>
        BehaviorV2 = IgnoreReducedIncompatibility,
#pragma warning restore 1591 // missing XML comment
    }
}
