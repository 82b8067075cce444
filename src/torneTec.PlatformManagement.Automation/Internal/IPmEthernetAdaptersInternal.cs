/*
 * Holds a collection of Ethernet adapters in automation style: a Count, an Item lookup and a
 * Contains check, both keyed by an object index, and an enumerator.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmEthernetAdapters", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface representing a collection of Ethernet adapters.")]
    public interface IPmEthernetAdaptersInternal
    {
        int Count
        { [System.ComponentModel.Description("Gets the number of Ethernet adapters in the collection.")] get; }

        /// <summary>
        /// Index is object, so the kinds of key accepted are left to the implementation. Checking
        /// Contains first avoids depending on how Item reacts to a missing index.
        /// </summary>
        [System.ComponentModel.Description("Returns the Ethernet adapter from the collection specified by the index.")]
        IPmEthernetAdapter Item(object Index);

        [System.ComponentModel.Description("ethernetAdapter _NewEnum")]
        System.Collections.IEnumerator GetEnumerator();

        [System.ComponentModel.Description("Checks whether an Ethernet adapter with a specified index exists in the collection.")]
        bool Contains(object Index);
    }
}
