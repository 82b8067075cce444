namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS230xIOPlatform Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("83AD3EFD-F1FD-4459-83B5-7098557E3B82")]
    [ComVisible(true)]
    [Description("IPmDS230xIOPlatform Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS230xIOPlatform
    {

        [MethodOriginAttribute(typeof(IPmDS230xIOPlatformInternal))]
        [Description("Returns the real-time application loaded on the specified channel.")]
        string GetRealTimeApplication(int Channel);

        [MethodOriginAttribute(typeof(IPmDS230xIOPlatformInternal))]
        [Description("Returns a description of the specified channel.")]
        string ModuleDescription(int Channel);

        [MethodOriginAttribute(typeof(IPmDS230xIOPlatformInternal))]
        int PortAddress
        {
            [Description("Gets and sets the port address of the I/O board.")]
            get;

            set;
        }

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

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void StopRTP();

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        IPmRealTimeApplication RealTimeApplication
        {
            get;
        }
    }
}
