/*
 * Holds a collection of Ethernet switches with the same shape as the adapter collection: Count,
 * Item and Contains keyed by an object index, and an enumerator.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmEthernetSwitches", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface representing a collection of ethernet switches.")]
    public interface IPmEthernetSwitchesInternal
    {
        int Count
        { [System.ComponentModel.Description("Gets the number of ethernet switches in the collection.")] get; }

        /// <summary>
        /// Index is object, so callers can pass any key kind the implementation accepts; Contains
        /// reports whether that key is present.
        /// </summary>
        [System.ComponentModel.Description("Returns the ethernet switch from the collection specified by the index.")]
        IPmEthernetSwitch Item(object Index);

        /// <summary>
        /// Returns the non-generic IEnumerator, so items come out as object and must be cast to
        /// IPmEthernetSwitch.
        /// </summary>
        [System.ComponentModel.Description("Returns an enumerator for the ethernet switches.")]
        System.Collections.IEnumerator GetEnumerator();

        [System.ComponentModel.Description("Checks whether an athernet switch with the specified index exists in the collection.")]
        bool Contains(object Index);
    }
}
