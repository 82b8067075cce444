namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface representing an ethernet switch.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("B58263CD-CBEB-4BBB-8D7D-32E98636E3D0")]
    [ComVisible(true)]
    [Description("Interface representing an ethernet switch.")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEthernetSwitch
    {

        [MethodOriginAttribute(typeof(IPmEthernetSwitchInternal))]
        string Name
        {
            [Description("Gets or sets the name of the ethernet switch.")]
            get;
            set;
        }

        [MethodOriginAttribute(typeof(IPmEthernetSwitchInternal))]
        IPmIOPlatform Owner
        {
            [Description("Gets the IO platform the ethernet switch belongs to.")]
            get;
        }
    }
}
