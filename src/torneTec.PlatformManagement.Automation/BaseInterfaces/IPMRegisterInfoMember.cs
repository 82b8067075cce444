using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.PlatformManagement;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPMRegisterInfoMember Interface
    /// </summary>
    [ComVisible(false)]
    [Description("IPMRegisterInfoMember Interface")]
    internal interface IPMRegisterInfoMember
    {
        /// <summary>
        ///  Handles the available spots which can be assigned to a platform (device)
        /// </summary>
        object RegisterInfos { get; }

        /// <summary>
        /// Adds a device to the configuration.
        /// </summary>
        /// <param name="PlatformType">Type of the device.</param>
        /// <returns>The device that was added.</returns>
        object Add(PlatformType PlatformType);

        /// <summary>
        /// Adds a device to the configuration.
        /// </summary>
        /// <param name="PlatformType">Type of the device.</param>
        /// <param name="ProcessorName">User defined name</param>
        /// <returns>The device that was added.</returns>
        object AddWithCustomName(PlatformType PlatformType, String ProcessorName);
    }
}
