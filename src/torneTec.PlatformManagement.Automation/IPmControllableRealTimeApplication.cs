namespace torneTec.PlatformManagement.Automation
{
    using System;
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmControllableRealTimeApplicationInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("4491678e-f680-4400-a5cf-dd1ebd416483")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmControllableRealTimeApplicationInternal Interface")]
    public interface IPmControllableRealTimeApplication
    {
        
        /// <summary>Start the real-time application on the platform</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmControllableRealTimeApplicationInternal))]
        void Start();
        
        /// <summary>Stop  the real-time application on the platform</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmControllableRealTimeApplicationInternal))]
        void Stop();
        
        /// <summary>Unload the real-time application on the platform</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmControllableRealTimeApplicationInternal))]
        void Unload();
        
        /// <summary>application parts of real-time application</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmControllableRealTimeApplicationInternal))]
        IPmApplicationParts ApplicationParts { get; }
        
        /// <summary>State of real-time application</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmControllableRealTimeApplicationInternal))]
        ApplicationState State { get; }
        
        /// <summary>Returns the full path of the real-time application that will be loaded.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]
        string FullPath { get; }
        
        /// <summary>Returns the name of the real-time application that will be loaded.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]
        string Name { get; }
        
        /// <summary>Gets the last build date and time.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]
        DateTime BuildDateTime { get; }
        
        /// <summary>Gets the supported property collection of the realtimeapplication properties.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]
        IPmProperties Properties { [System.ComponentModel.Description("Gets the supported property collection of the realtimeapplication properties.")] get; }
    }
}
