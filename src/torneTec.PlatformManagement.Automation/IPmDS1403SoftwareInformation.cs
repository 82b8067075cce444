namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS1403SoftwareInformationInternal interface (RCP/HIL device).
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("FEE3228D-6D2B-4036-9D1A-778673B09BBA")]
    [ComVisible(true)]
    [Description("IPmDS1403SoftwareInformationInternal interface (RCP/HIL device).")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS1403SoftwareInformation
    {

        [MethodOriginAttribute(typeof(IPmDS1403SoftwareInformationInternal))]
        string FirmwareVersion
        {
            [Description("Gets the version of the firmware.")]
            get;
        }
    }
}
