namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS1403ProcessingUnitInternal Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("9FF7D6A6-12B0-40D2-B314-F7DF29F866F0")]
    [ComVisible(true)]
    [Description("IPmDS1403ProcessingUnitInternal Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS1403ProcessingUnit
    {

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmApplicationParts ApplicationParts
        {
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmDS1403HardwareInformation BoardHardware
        {
            [Description("Gets the hardware information object.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmEthernetAdapters EthernetAdapters
        {
            [Description("Gets the ethernet adapter collection of the ethernet adapters.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmEthernetSwitches EthernetSwitches
        {
            [Description("Returns a collection including the ethernet switches of processing unit\'s IO platforms.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmHostInterfaceInformation HostInterface
        {
            [Description("Gets the software information object.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmDS1403IdentificationInformation Identification
        {
            [Description("Gets the identification information object.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmProperties Properties
        {
            [Description("Gets the supported property collection of the pu properties.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmDS1403ProcessingUnitInternal))]
        IPmDS1403SoftwareInformation Software
        {
            [Description("Gets the software information object.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmEditableBoardNameOwningHardwareElement))]
        void SetBoardName(string Name);

        [MethodOriginAttribute(typeof(IPmEditableBoardNameOwningHardwareElement))]
        string BoardName
        {
            [Description("Gets the board name.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms
        {
            [Description("Gets the connected I/O platforms.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform))]
        ConnectionState ConnectionState
        {
            [Description("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform))]
        string DisplayName
        {
            [Description("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform))]
        PlatformType Type
        {
            [Description("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform))]
        string UniqueName
        {
            [Description("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }
}
