namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.Automation;
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("1c07dba1-7a92-42c7-b5a3-92ba83bc1308")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("")]
    [InterfaceAccess(AccessMemberType.Constructor, "torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
    public interface IPmCalibrationPlatformProtocolLogging
    {
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformProtocolLoggingInternal))]
        ProtocolCommunicationLogging Communication { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformProtocolLoggingInternal))]
        ProtocolConfigurationLogging Configuration { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformProtocolLoggingInternal))]
        string LogFilesDirectoryName { [System.ComponentModel.Description("")] get; set; }
        
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformProtocolLoggingInternal))]
        int MaximumFileSize { [System.ComponentModel.Description("")] get; set; }
    }
}
