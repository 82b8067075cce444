namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface for accessing an Ethernet adapter.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("CC6F1611-13FD-49B3-B634-01C1B662A818")]
    [ComVisible(true)]
    [Description("Interface for accessing an Ethernet adapter.")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEthernetAdapter
    {

        [MethodOriginAttribute(typeof(IPmEthernetAdapterInternal))]
        string ID
        {
            [Description("Returns the ID.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmEthernetAdapterInternal))]
        string MACAddress
        {
            [Description("Gets the MAC address.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmEthernetAdapterInternal))]
        string Name
        {
            [Description("Gets or sets the name.")]
            get;
            set;
        }

        [MethodOriginAttribute(typeof(IPmEthernetAdapterInternal))]
        object Owner
        {
            [Description("Gets the owner processing unit if it\'s an onboard ethernet adapter. Otherwise gets the owner IO platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmEthernetAdapterInternal))]
        IPmProperties Properties
        {
            [Description("Gets the property collection of the Ethernet adapter.")]
            get;
        }
    }
}
