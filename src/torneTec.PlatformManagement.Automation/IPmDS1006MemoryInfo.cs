namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1006MemoryInfo Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("f14e6da3-64ff-48ac-9692-392fd402921f")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1006MemoryInfo Interface")]
    public interface IPmDS1006MemoryInfo
    {
        /// <summary>Returns the flash EPROM size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1006MemoryInfoInternal))]
        int FlashEPROMSize { get; }
        
        /// <summary>Returns the global RAM size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1006MemoryInfoInternal))]
        int GlobalRAMSize { get; }
        
        /// <summary>Returns the L2 cache size.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1006MemoryInfoInternal))]
        int L2CacheSize { get; }
    }
}
