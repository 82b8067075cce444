using System.Collections.Generic;
using torneTec.SetupGen.Helpers.Arp;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The installed instances of the product, as the last check found them.
    /// </summary>
    public static class InstanceStore
    {
        public static List<ArpMainEntry> InstalledInstances { get; set; }
    }
}
