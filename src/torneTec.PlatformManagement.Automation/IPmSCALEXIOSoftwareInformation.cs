using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.InterfaceDefinition.Attributes;

namespace torneTec.PlatformManagement.Automation {

[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[Description("IPmSCALEXIOSoftwareInformation interface (RCP/HIL device).")]
[Guid("bc7cd240-0c27-4f38-8bee-9f43a91bc522")]
[ComVisible(true)]
public interface IPmSCALEXIOSoftwareInformation
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string BIOSVersion { [Description("Gets the version of the BIOS")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string FPGACoreVersion { [Description("Gets the version of the core FPGA.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string FPGAVersion { [Description("Gets the version of the FPGA.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string FirmwareVersion { [Description("Gets the version of the firmware.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string LastFPGAUpdate { [Description("Gets the date of the last FPGA update as a string.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOSoftwareInformationInternal))]    string LastFirmwareUpdate { [Description("Gets the date of the last firmware update as a string.")] get; }
}
}
