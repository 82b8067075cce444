namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmEmbeddedIOPlatform interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("C611A21B-ECA6-4672-82C3-85ECCA6B37A2")]
    [ComVisible(true)]
    [Description("IPmEmbeddedIOPlatform interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEmbeddedIOPlatform
    {

        [MethodOriginAttribute(typeof(IPmEmbeddedIOPlatformInternal))]
        IPmProperties Properties
        {
            [Description("Gets the supported property collection of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmEmbeddedIOPlatformInternal))]
        IOPlatformType Type
        {
            [Description("Gets the type of the I/O platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmIOModuleOwningPlatformInternal))]
        IPmIOModules IOModules
        {
            [Description("Gets the connected I/O modules.")]
            get;
        }
    }
}
