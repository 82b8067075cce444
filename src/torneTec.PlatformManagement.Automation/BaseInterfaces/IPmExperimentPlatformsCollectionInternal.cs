using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.Common.Types.Automation;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmPlatformsSmartExtensionInternal Interface
    /// </summary>
    [ComVisible(false)]
    [Description("IPmPlatformsSmartExtensionInternal Interface")]
    [BaseInterfaces("IPmPlatformsCollectionInternal")]
    [InterfaceDeclaration("torneTec.PlatformManagement.Automation", 
                          "IPmExperimentPlatformsCollection", 
                           ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmExperimentPlatformsCollectionInternal
    {
        /// <summary>
        /// Renames an existing platform/device.
        /// </summary>
        /// <param name="Index">Index of the platform/device that shall be renamed.</param>
        /// <param name="NewPlatformName">The new platform/device name.</param>
        [Description("Renames an existing platform/device..")]
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        void Rename(object Index, String NewPlatformName);
    }
}
