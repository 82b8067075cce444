namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmDS1005PlatformInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("7671c795-883b-4789-832c-3b4e45ac7ed0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmDS1005PlatformInternal Interface")]
    public interface IPmDS1005RegisterInfo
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
