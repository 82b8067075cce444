namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS2302PlatformInternal Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("A4724DC1-12BC-424B-AB0E-5955258B97C0")]
    [ComVisible(true)]
    [Description("IPmDS2302PlatformInternal Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS2302RegisterInfo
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
