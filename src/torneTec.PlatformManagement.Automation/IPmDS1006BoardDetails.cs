namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1006BoardDetailsInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("a0c64c3e-2658-4212-a919-f8858b264032")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1006BoardDetailsInternal Interface")]
    public interface IPmDS1006BoardDetails
    {
        /// <summary>Returns the processor temperature.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1006BoardDetailsInternal))]
        double ProcessorTemperature { [System.ComponentModel.Description("Returns the processor temperature.")] get; }
        
        /// <summary>Returns the port address.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        int PortAddress { get; }
        
        /// <summary>Returns the processor type.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        string ProcessorType { get; }
        
        /// <summary>Returns the state of the processor.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        ProcessorState ProcessorState { get; }
        
        /// <summary>Returns the frequency of the processor</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        double ProcessorFrequency { get; }
        
        /// <summary>Returns the serial number of the board.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        int SerialNumber { get; }
        
        /// <summary>Returns the board version.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        string BoardVersion { get; }
        
        /// <summary>Returns the frequency of the bus.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
        double BusFrequency { get; }
        
        /// <summary>Gets a value indicating whether the hardware is multicore.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMultiCoreHardwareInformationInternal))]
        bool IsMultiCoreHardware { [System.ComponentModel.Description("Gets a value indicating whether the hardware is multicore.")] get; }
        
        /// <summary>Gets the number of available cores.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMultiCoreHardwareInformationInternal))]
        int NumberOfAvailableCores { [System.ComponentModel.Description("Gets the number of available cores.")] get; }
    }
}
