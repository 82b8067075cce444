namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1005MemoryInfo Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("8ddcf2d2-b8bc-49a0-8196-8821ae3415e4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1005MemoryInfo Interface")]
    public interface IPmDS1005MemoryInfo
    {
        /// <summary>Returns the flash EPROM size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1005MemoryInfoInternal))]
        int FlashEPROMSize { get; }
        
        /// <summary>Returns the global RAM size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1005MemoryInfoInternal))]
        int GlobalRAMSize { get; }
        
        /// <summary>Returns the L2 cache size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1005MemoryInfoInternal))]
        int L2CacheSize { get; }
    }
}
