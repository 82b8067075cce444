namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1005BoardDetailsInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("79d79779-a7e5-4e63-8023-eb117ffb3dbb")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1005BoardDetailsInternal Interface")]
    public interface IPmDS1005BoardDetails
    {
        /// <summary>Returns the processor temperature.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmDS1005BoardDetailsInternal))]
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
    }
}
