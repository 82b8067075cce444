namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS2301PlatformInternal Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("52400644-8955-4D58-B18A-40509A03EC8D")]
    [ComVisible(true)]
    [Description("IPmDS2301PlatformInternal Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS2301RegisterInfo
    {

        [MethodOriginAttribute(typeof(IPmRegisterInfoBase))]
        PlatformType Type
        {
            [Description("Returns the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisterInfoConnection))]
        InterfaceConnectionType ConnectionType
        {
            get; set;
        }

        [MethodOriginAttribute(typeof(IPmRegisterInfoNetClient))]
        string NetClient
        {
            get; set;
        }

        [MethodOriginAttribute(typeof(IPmRegisterInfoPortAddress))]
        int PortAddress
        {
            [Description("Gets or sets the port address.")]
            get; set;
        }
    }
}
