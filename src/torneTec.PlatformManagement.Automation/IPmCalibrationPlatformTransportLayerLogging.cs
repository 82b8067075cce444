namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.Automation;
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("02746f36-c7ac-4089-b640-28b646ba53fd")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("")]
    [InterfaceAccess(AccessMemberType.Constructor, "torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
    public interface IPmCalibrationPlatformTransportLayerLogging
    {
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformTransportLayerLoggingInternal))]
        TransportLayerCommunicationLogging Communication { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformTransportLayerLoggingInternal))]
        TransportLayerConfigurationLogging Configuration { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformTransportLayerLoggingInternal))]
        string LogFilesDirectoryName { [System.ComponentModel.Description("")] get; set; }
        
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformTransportLayerLoggingInternal))]
        int MaximumFileSize { [System.ComponentModel.Description("")] get; set; }
    }
}
