namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS4505IOPlatform Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("79147DBD-B54E-4E2E-8822-2CD615A6C6B9")]
    [ComVisible(true)]
    [Description("IPmDS4505IOPlatform Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS4505IOPlatform
    {

        [MethodOriginAttribute(typeof(IPmDS4505IOPlatformInternal))]
        [Description("Returns a description of the specified channel.")]
        string ModuleDescription(int Channel);

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        string Name
        {
            [Description("Gets the name of the I/O platform used as a unique identifier.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        string DisplayName
        {
            [Description("Gets the name of the I/O platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        IOPlatformType Type
        {
            [Description("Gets the type of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        int SerialNumber
        {
            [Description("Gets the serial number of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        string BoardRevision
        {
            [Description("Gets the revision of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        string Description
        {
            [Description("Gets a description of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmBaseIOPlatform))]
        IPmProperties Properties
        {
            [Description("Gets the supported property collection of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmPHSSupportingIOPlatform))]
        string PHSBusAddress
        {
            [Description("Gets the PHS-bus address of the I/O board.")]
            get;
        }
    }
}
