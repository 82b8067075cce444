using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.Automation;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmAdvancedBasePlatform interface.
    /// </summary>
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Description("IPmAdvancedBasePlatform interface.")]
    public interface IPmAdvancedBasePlatform
    {
        /// <summary>
        /// Gets the current connection state to indicate whether the device is connected.
        /// </summary>
        ConnectionState ConnectionState
        {
            // The getter takes no arguments, so callers cannot ask for a state at another moment;
            // they can only read the current one.
            [Description("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }

        /// <summary>
        /// Gets the capabilities of the platform.
        /// </summary>
        Capabilities Capabilities
        {
            // The capabilities describe the platform itself and can be read whether or not it is
            // connected.
            [Description("Gets the capabilities of the platform.")]
            get;
        }

        /// <summary>
        /// Connects the platform to the specified (virtual) hardware according to the current configuration settings.
        /// </summary>
        [Description(
            "Connects the platform to the specified (virtual) hardware according to the current configuration settings.")]
        void Connect();


        /// <summary>
        /// Disconnects the platform from the (virtual) hardware.
        /// </summary>
        [Description("Disconnects the platform from the (virtual) hardware.")]
        void Disconnect();


        /// <summary>
        /// Gets the name of the device used in an experiment.
        /// </summary>
        string Name
        {
            // This is the plain device name. The display name below adds the type information and
            // so differs from it.
            [Description("Gets the name of the device used in an experiment.")]
            get;
        }


        /// <summary>
        /// Gets the name of the device, including type information, as shown in the navigator.
        /// </summary>
        string DisplayName
        {
            // This is the text shown in the navigator. Use Name rather than this value when
            // matching a device by name.
            [Description("Gets the name of the device, including type information, as shown in the navigator.")]
            get;
        }
        /// <summary>
        /// Gets the type of the platform.
        /// </summary>
        PlatformType Type
        {
            // Values come from the PlatformType enumeration, so a new platform kind needs a new
            // member there first.
            [Description("Gets the type of the platform.")]
            get;
        }
    }
}
