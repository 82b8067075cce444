using System;
using System.Collections.Generic;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The setup information of a product (the CT_BS_Info table of its MSI files: DisplayName,
    /// MsiInstallSequence, Transformations, ...); the ARP entry is written from it.
    /// </summary>
    public class InfoStore
    {
        private readonly Dictionary<string, string> info = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IDictionary<string, string> Info
        {
            get { return info; }
        }
    }
}
