namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface representing a collection of Ethernet adapters.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("4835E114-C9B1-4E98-92A7-5F47B4334D1B")]
    [ComVisible(true)]
    [Description("Interface representing a collection of Ethernet adapters.")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmEthernetAdapters
    {

        [MethodOriginAttribute(typeof(IPmEthernetAdaptersInternal))]
        [Description("Checks whether an Ethernet adapter with a specified index exists in the collection.")]
        bool Contains(object Index);

        [MethodOriginAttribute(typeof(IPmEthernetAdaptersInternal))]
        [Description("ethernetAdapter _NewEnum")]
        IEnumerator GetEnumerator();

        [MethodOriginAttribute(typeof(IPmEthernetAdaptersInternal))]
        [Description("Returns the Ethernet adapter from the collection specified by the index.")]
        IPmEthernetAdapter Item(object Index);

        [MethodOriginAttribute(typeof(IPmEthernetAdaptersInternal))]
        int Count
        {
            [Description("Gets the number of Ethernet adapters in the collection.")]
            get;
        }
    }
}
