namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface representing a collection of ethernet switches.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("A6E7ECBE-2BC3-4DFF-AF77-70C51496D38E")]
    [ComVisible(true)]
    [Description("Interface representing a collection of ethernet switches.")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEthernetSwitches
    {

        [MethodOriginAttribute(typeof(IPmEthernetSwitchesInternal))]
        [Description("Checks whether an athernet switch with the specified index exists in the collection.")]
        bool Contains(object Index);

        [MethodOriginAttribute(typeof(IPmEthernetSwitchesInternal))]
        [Description("Returns an enumerator for the ethernet switches.")]
        IEnumerator GetEnumerator();

        [MethodOriginAttribute(typeof(IPmEthernetSwitchesInternal))]
        [Description("Returns the ethernet switch from the collection specified by the index.")]
        IPmEthernetSwitch Item(object Index);

        [MethodOriginAttribute(typeof(IPmEthernetSwitchesInternal))]
        int Count
        {
            [Description("Gets the number of ethernet switches in the collection.")]
            get;
        }
    }
}
