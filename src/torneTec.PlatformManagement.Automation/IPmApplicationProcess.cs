namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    /// <summary>IPmApplicationProcessInternal interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("8a5d5bab-b470-4c38-8758-5599f7975b71")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmApplicationProcessInternal interface")]
    public interface IPmApplicationProcess
    {
        /// <summary>Gets the name of the platform, including type information, as shown in the navigator.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBaseSmartPlatform))]
        string DisplayName { [System.ComponentModel.Description("Gets the name of the platform, including type information, as shown in the navigator.")] get; }

        /// <summary>Gets the name of the platform used in an experiment.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBaseSmartPlatform))]
        string Name { [System.ComponentModel.Description("Gets the name of the platform used in an experiment.")] get; }

        /// <summary>Gets the type of the platform.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBaseSmartPlatform))]
        PlatformType Type { [System.ComponentModel.Description("Gets the type of the platform.")] get; }

        /// <summary>Gets the name of the platform used in the Platform Manager.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBaseSmartPlatform))]
        string UniqueName { [System.ComponentModel.Description("Gets the name of the platform used in the Platform Manager.")] get; }

        /// <summary>Returns the list of variable descriptions available for the platform.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVariableDescriptionSupportingPlatform))]
        object VariableDescriptions { [System.ComponentModel.Description("Returns the list of variable descriptions available for the platform.")] get; }
        
        /// <summary>Returns the platform&apos;s active variable description.</summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVariableDescriptionSupportingPlatform))]
        object ActiveVariableDescription { [System.ComponentModel.Description("Returns the platform's active variable description.")] get; }
    }
}
