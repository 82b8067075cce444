namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseInterfaces;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IPmDS1403RegistrationInfoInternal Interface
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("64693377-5963-4D06-8919-7B0A7BB99739")]
    [ComVisible(true)]
    [Description("IPmDS1403RegistrationInfoInternal Interface")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmDS1403RegistrationInfo
    {

        [MethodOriginAttribute(typeof(IPmDS1403RegistrationInfoInternal))]
        IPmProcessingUnitRegisterInfos RegistrationInfos
        {
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisterInfoBase))]
        PlatformType Type
        {
            [Description("Returns the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisterInfoName))]
        string Name
        {
            [Description("Gets the custom platform, processing unit or processor board name.")]
            get; [Description("Sets the custom platform, processing unit or processor board name.")]
            set;
        }
    }
}
