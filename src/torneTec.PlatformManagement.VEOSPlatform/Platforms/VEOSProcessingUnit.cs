/*
 * Presents one hardware node as a processing unit. Every value is read live from the node's
 * properties, its parent, or the hardware tree the node belongs to, and nothing is cached.
 * ApplicationParts is rebuilt on each read by searching the whole owning tree for "VPU" and
 * "VEcuVPU" nodes. Each match is paired with this node's network address and the path of the first
 * "OfflineSimulation" node. VeosComProcessingUnits is a COM-facing collection that holds exactly
 * one such unit.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ComAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.Common.Automation;

namespace torneTec.PlatformManagement.Platforms
{
    public class VEOSProcessingUnit : IProcessingUnit, IHardwareTree, IPlatformInformation, IComAccessibleProcessingUnit
    {
        /// <summary>
        /// The wrapped node. Getters read from it on every call.
        /// </summary>
        private IHardwareNode Source { get; set; }

        public VEOSProcessingUnit(IHardwareNode node)
        {
            Source = node;
        }

        /// <summary>
        /// Searches Source.HardwareTree, so parts are found anywhere in the tree, not only below
        /// this node. For example, a tree with two VPU nodes and one OfflineSimulation node yields
        /// two parts that share the same path and IP.
        /// </summary>
        public IEnumerable<IRealTimeApplicationPart> ApplicationParts
        {
            get
            {
                var tmp = new List<IRealTimeApplicationPart>();

                var nodes = Source.HardwareTree.FindNodes(x => (x.HardwareType == "VPU") || (x.HardwareType == "VEcuVPU"));
                var oSims = Source.HardwareTree.FindNodes(x => (x.HardwareType == "OfflineSimulation"));
                foreach (var node in nodes)
                {
                    // Convert.ToUInt32 throws OverflowException for values below zero or above
                    // uint.MaxValue.
                    var id = Convert.ToUInt32(node.GetProperty("ApplicationPartID").Value);
                    var name = (string)node.GetProperty("Name").Value;
                    var hash = (string)node.GetProperty("ApplicationPartGuid").Value;
                    // The address comes from this unit's node, not the VPU node, so all parts
                    // share it.
                    var ip = (string)Source.GetProperty("NetClient").Value;
                    // Uses an empty path when no OfflineSimulation node exists. If there are
                    // several, only the first is used.
                    var path = oSims.FirstOrDefault() != null ? oSims.First().GetProperty("ApplicationFullPath").Value.ToString() : string.Empty;

                    var rta = new RealTimeApplicationPart(id, name, hash, path, ip);
                    tmp.Add(rta);
                }

                return (tmp);
}

        }

        public string BoardType
        {
            get { return (string.Empty); }
        }

        public string IPAddress
        {
            get { return (string)Source.GetProperty("NetClient").Value; }
        }

        public bool IsConnected
        {
            // Connection state is read from the parent node, and the cast requires a boxed bool.
            get { return (bool)Source.Parent.GetProperty("Connected").Value; }
        }

        IComAccessibleApplicationParts IComAccessibleProcessingUnit.ApplicationParts
        {
            // Passes a delegate rather than a built list, leaving it to the wrapper when
            // ApplicationParts is evaluated.
            get { return (new RealTimeApplicationParts(() => ApplicationParts)); }
        }

        public string MACAddress
        {
            get { return (string.Empty); }
        }

        public IPlatformRegisterInfo RegisterInfo
        {
            get
            {
                // Requires the hardware tree to be a BasePlatform, otherwise the cast throws
                // InvalidCastException. The name becomes PoName plus " Simulator Kernel", so
                // PoName "Sim" gives "Sim Simulator Kernel".
                var ri = PlatformRegisterInfo.Create(((BasePlatform)Source.HardwareTree).RegistrationInfo as IPlatformRegisterInfo);
                ri.Name = ((BasePlatform)Source.HardwareTree).PoName + " Simulator Kernel";
                return ri;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IEnumerable<IHardwareNode> FindNodes(Predicate<IHardwareNode> match)
        {
            // Unlike ApplicationParts, this searches only Source and its descendants via Flatten
            // over Children. Because of Where, the predicate runs when the result is enumerated.
            return (new[] { Source }.Flatten(x => x.Children).Where(x => match(x)));
        }

        /// <summary>
        /// Only DSNumber is answered, and every other request yields null, matching
        /// HasPlatformInformation.
        /// </summary>
        public object GetPlatformInformation(PlatformInformation poInformation)
        {
            object result = null;

            switch (poInformation)
            {
                case PlatformInformation.DSNumber:
                    result = this.DSNumber;
                    break;

                default:
                    result = null;
                    break;
            }

            return (result);
        }

        public bool HasPlatformInformation(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.DSNumber:
                    return (true);

                default:
                    return (false);
            }
        }

        public IPlatformObject OwnerPlatform
        {
            // Null when the hardware tree is not an IPlatformObject.
            get { return (Source.HardwareTree as IPlatformObject); }
        }

        public IHardwareNode Root
        {
            get { return Source; }
        }

        public string DSNumber
        {
            get { return "VEOSPROCESSINGUNIT"; }
        }
    }

    public class VeosComProcessingUnits : IComAccessibleProcessingUnits
    {
        private List<VEOSProcessingUnit> units = new List<VEOSProcessingUnit>();

        /// <summary>
        /// The collection is built around exactly one unit and offers no way to add more.
        /// </summary>
        public VeosComProcessingUnits(VEOSProcessingUnit unit)
        {
            units.Add(unit);
        }

        public IEnumerator GetEnumerator() { return (new GenericEnumeratorWrapper(units.GetEnumerator())); }

        public IComAccessibleProcessingUnit Item(int index)
        {
            // Only index 0 is valid, and any other index throws ArgumentOutOfRangeException from
            // the list indexer.
            return units[index];
        }

        public bool Contains(string name)
        {
            // Matches against the owning platform's PoName with ordinal, case-sensitive
            // comparison, not against the unit itself.
            return units.Any(x => string.Equals(name, x.OwnerPlatform.PoName));
        }

        public int Count
        {
            get { return units.Count(); }
        }
    }
}
