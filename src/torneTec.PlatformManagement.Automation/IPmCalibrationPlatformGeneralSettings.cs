namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.Automation;
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("8330b627-78c5-4bc3-8e75-40815a0c1a80")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("")]
    [InterfaceAccess(AccessMemberType.Constructor, "torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
    public interface IPmCalibrationPlatformGeneralSettings
    {
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformGeneralSettingsInternal))]
        bool ConfirmAutomaticPageSwitch { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformGeneralSettingsInternal))]
        bool CrossRead { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformGeneralSettingsInternal))]
        InitialPageType InitialPage { [System.ComponentModel.Description("")] get; set; }
            
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmCalibrationPlatformGeneralSettingsInternal))]
        bool VerifyPageConsistency { [System.ComponentModel.Description("")] get; set; }

        /// <summary>Gets or sets whether dialogs are displayed when the interface connection is
        /// lost or reestablished.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDisplayStatusInformationSupportingPlatform))]
        [System.ComponentModel.Description("Gets or sets whether dialogs are displayed when the interface connection is lost or reestablished.")]
        bool DisplayStatusInformation { get; set; }

        /// <summary>Checks whether the specified resuming behavior is supported by the platform.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmResumeOnlineCalibrationBehaviorSettings))]
        [System.ComponentModel.Description("Checks whether the specified resuming behavior is supported by the platform.")]
        bool SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior Behavior);

        /// <summary>Gets or sets the platform&apos;s behavior when resuming online calibration
        /// after reestablishing the interface connection.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmResumeOnlineCalibrationBehaviorSettings))]
        [System.ComponentModel.Description("Gets or sets the platform's behavior when resuming online calibration after reestablishing the interface connection.")]
        OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior { get; set; }

        /// <summary>Gets or sets the platform&apos;s behavior when the interface connection is
        /// lost/reestablished.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmResumeOnlineCalibrationBehaviorSettings))]
        [System.ComponentModel.Description("Gets or sets the platform's behavior when the interface connection is lost/reestablished.")]
        AutomaticReconnectBehavior AutomaticReconnectBehavior { get; set; }

        /// <summary>Gets or sets the platform&apos;s local resynchonization when global
        /// resynchonization is enabled.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmResynchronisationSettings))]
        [System.ComponentModel.Description("Gets or sets the platform's local resynchonization when global resynchonization is enabled.")]
        bool EnableResynchronizePlatform { get; set; }
        
        /// <summary>Enables / disables the platform / device.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmResynchronisationSettings))]
        [System.ComponentModel.Description("Enables / disables the platform / device.")]
        bool EnablePlatform { get; set; }

        /// <summary>Checks whether the specified online transition behavior is supported by
        /// the platform.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmStartOnlineCalibrationBehaviorSettings))]
        [System.ComponentModel.Description("Checks whether the specified online transition behavior is supported by the platform.")]
        bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior Behavior);
        
        /// <summary>Gets or sets the platform&apos;s behavior during online transition.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmStartOnlineCalibrationBehaviorSettings))]
        [System.ComponentModel.Description("Gets or sets the platform's behavior during online transition.")]
        OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }
    }
}
