namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1006PlatformInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("ab652a6e-718a-4983-b1d2-668a8957613d")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1006PlatformInternal Interface")]
    public interface IPmDS1006RegisterInfo
    {
        /// <summary>Returns the type of the platform.</summary>
        [MethodOrigin(typeof(IPmRegisterInfoBase))]
        PlatformType Type { [System.ComponentModel.Description("Returns the type of the platform.")] get; }
        
        [MethodOrigin(typeof(IPmRegisterInfoConnection))]
        InterfaceConnectionType ConnectionType { get; set; }
        
        [MethodOrigin(typeof(IPmRegisterInfoNetClient))]
        string NetClient { get; set; }
        
        /// <summary>Gets or sets the port address.</summary>
        [MethodOrigin(typeof(IPmRegisterInfoPortAddress))]
        int PortAddress { [System.ComponentModel.Description("Gets or sets the port address.")] get; set; }

        /// <summary>Property to specify the processor name.</summary>
        [MethodOrigin(typeof(IPmRegisterInfoProcessorName))]
        string ProcessorName { [System.ComponentModel.Description("Property to specify the processor name.")] get; set; }
    }
}
