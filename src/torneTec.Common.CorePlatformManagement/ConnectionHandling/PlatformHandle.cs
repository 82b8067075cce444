using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.Simulation;
using ProductFamily = torneTec.Common.CorePlatformManagement.Operations.Platform.ProductFamily;

namespace torneTec.Common.CorePlatformManagement.ConnectionHandling
{
    /// <summary>
    /// The handle of a platform on the network: the addresses (or filter) it was made for, its family and,
    /// once scanned, the serials of the processing units found (a unit and the others of its cluster).
    /// </summary>
    internal sealed class PlatformHandle : IDisposable
    {
        internal PlatformHandle(IEnumerable<IPAddress> addresses, ProductFamily family)
        {
            Addresses = addresses.ToList();
            Family = family;
        }

        internal IList<IPAddress> Addresses { get; }

        internal ProductFamily Family { get; }

        internal IList<string> Serials { get; set; } = new List<string>();

        internal bool Disposed { get; private set; }

        internal readonly List<Action<Platform.NewPlatformEventArgs>> Connected = new List<Action<Platform.NewPlatformEventArgs>>();

        internal readonly List<Action<Platform.PlatformChangedEventArgs>> Changed = new List<Action<Platform.PlatformChangedEventArgs>>();

        internal readonly List<Action<ulong, RealTimeApplication.ApplicationState>> ApplicationChanged = new List<Action<ulong, RealTimeApplication.ApplicationState>>();

        internal readonly List<Action<ulong, RealTimeApplication.ApplicationState>> PartChanged = new List<Action<ulong, RealTimeApplication.ApplicationState>>();

        /// <summary>The family of a device type of the simulated-hardware file.</summary>
        internal static ProductFamily FamilyOf(string type)
        {
            switch (type)
            {
                case "SCALEXIO": return ProductFamily.SCALEXIO;
                case "DS1007": return ProductFamily.DS1007;
                case "DS1202": return ProductFamily.MicroLabBox;
                case "DS1403": return ProductFamily.MicroAutoBox;
                default: return ProductFamily.None;
            }
        }

        /// <summary>The processing units of the platform as the devices are now (none that went away).</summary>
        internal IList<XElement> Units(XDocument document)
        {
            return Serials.Select(s => SmartDevices.Units(document).FirstOrDefault(u => (string)u.Attribute("Serial") == s)).Where(u => u != null).ToList();
        }

        public void Dispose()
        {
            Disposed = true;
        }
    }
}
