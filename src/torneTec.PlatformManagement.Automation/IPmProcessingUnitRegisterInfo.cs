using torneTec.Common.Types.InterfaceGenerator;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Provides access to the registration info of a processing unit.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("4F964D11-6795-4E43-8FB7-AA2C3FE1852A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmProcessingUnitRegisterInfo Interface")]
    public interface IPmProcessingUnitRegisterInfo
    {
        /// <summary>
        /// Gets or sets the alias name.
        /// </summary>
        /// <remarks>
        /// If you like to address the platform by an unique alias name, which
        /// is independent from hardware setup, you would use the alias name property.
        /// </remarks>
        [MethodOrigin(typeof(IPmRegisterInfoAlias))]
        string AliasName { get; set; }

        /// <summary>
        /// Gets or sets the board name.
        /// </summary>
        /// <remarks>
        /// Set the board name to control the mapping of a platform to a physical board
        /// in the network.
        ///  
        /// Please note that the platform name is not identical with the board name.
        /// </remarks>
        [MethodOrigin(typeof(IPmRegisterInfoBoardName))]
        string BoardName { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <remarks>
        /// Set the IP address to control the mapping of a platform to a physical board
        /// in the network.
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRegisterInfoIPAddress))]
        string IPAddress { [Description("Gets or sets the IP address.")] get; set; }

        /// <summary>
        /// Gets or sets the MAC address.
        /// </summary>
        [MethodOrigin(typeof(IPmRegisterInfoMACAddress))]
        string MACAddress { [Description("Gets or sets the MAC address.")] get; set; }

        /// <summary>
        /// Gets or sets the custom platform, processing unit or processor board name.
        /// </summary>
        /// <remarks>
        /// Setting this property gives processing units descriptive names (e.g. Engine_ECU), instead
        /// of internal names based on hardware type (e.g. DS1401).
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRegisterInfoName))]
        string Name
        {
            [Description("Gets the custom platform, processing unit or processor board name.")]
            get;
            [Description("Sets the custom platform, processing unit or processor board name.")]
            set;
        }

        /// <summary>
        /// Returns the type of the platform.
        /// </summary>
        [MethodOrigin(typeof(IPmRegisterInfoBase))]
        PlatformType Type { [Description("Returns the type of the platform.")] get; }
    }
}
