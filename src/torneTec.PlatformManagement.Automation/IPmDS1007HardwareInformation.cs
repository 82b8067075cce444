namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>Interface to access the DS1007 hardware information.</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("4d67bc10-8fcb-475b-a4d2-8ba7598e2895")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("Interface to access the DS1007 hardware information.")]    
    public interface IPmDS1007HardwareInformation
    {
        /// <summary>Gets the product version of the processor board hardware.</summary>
        [MethodOrigin(typeof(BaseInterfaces.IPmHybridProcessorBoardHardwareInformationInternal))]
        string ProductVersion { [System.ComponentModel.Description("Gets the product version of the processor board hardware.")] get; }
        
        /// <summary>Gets the frequency of the processor board hardware.</summary>
        [MethodOrigin(typeof(BaseInterfaces.IPmHybridProcessorBoardHardwareInformationInternal))]
        double Frequency { [System.ComponentModel.Description("Gets the frequency of the processor board hardware.")] get; }
        
        /// <summary>Gets the CPU type of the processor board hardware.</summary>
        [MethodOrigin(typeof(BaseInterfaces.IPmHybridProcessorBoardHardwareInformationInternal))]
        string CPU { [System.ComponentModel.Description("Gets the CPU type of the processor board hardware.")] get; }

        [MethodOrigin(typeof(BaseInterfaces.IPmHybridProcessorBoardHardwareInformationInternal))]
        int RAMSize { get; }
        
        /// <summary>Gets the flash drive size of the processor board hardware.</summary>
        [MethodOrigin(typeof(BaseInterfaces.IPmHybridProcessorBoardHardwareInformationInternal))]
        long FlashDriveSize { [System.ComponentModel.Description("Gets the flash drive size of the processor board hardware.")] get; }
        
        /// <summary>Gets a value indicating whether the hardware is multicore.</summary>
        [MethodOrigin(typeof(Internal.IPmMultiCoreHardwareInformationInternal))]
        bool IsMultiCoreHardware { [System.ComponentModel.Description("Gets a value indicating whether the hardware is multicore.")] get; }
        
        /// <summary>Gets the number of available cores.</summary>
        [MethodOrigin(typeof(Internal.IPmMultiCoreHardwareInformationInternal))]
        int NumberOfAvailableCores { [System.ComponentModel.Description("Gets the number of available cores.")] get; }
    }
}
