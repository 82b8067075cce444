using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformSeekers
{
    /// <summary>
    /// The seeker of the smart platforms on Ethernet: a register info names the address of one of
    /// the platform's units (as a cluster register info with the unit as its child, or the unit
    /// itself); the seeker looks for the unit on the network and registers its platform as the
    /// cluster of all the units that belong to it (a SCALEXIO system of several real-time PCs, ...).
    /// A unit that does not answer is reported and nothing is registered; so is a unit that the
    /// recent hardware holds as a member of a cluster of several units, named by its address alone
    /// where that is not the cluster's own address (such a cluster is registered by its name or address).
    /// </summary>
    public abstract class SmartPlatformSeeker : BasePlatformSeeker
    {
        protected SmartPlatformSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        public override int DriverType => 0;

        public override bool IsRegisterable => true;

        /// <summary>The product family of the seeker's units.</summary>
        protected abstract Platform.ProductFamily Family { get; }

        /// <summary>The type name of the seeker's units in register infos (the cluster's is it with "CLUSTER").</summary>
        protected abstract string TypeName { get; }

        protected override IEnumerable<IPlatformRegisterInfo> RegisterPlatformsInternal(IEnumerable<IPlatformRegisterInfo> platformRegInfo)
        {
            var result = new List<IPlatformRegisterInfo>();
            foreach (var info in platformRegInfo)
            {
                var addresses = (info.Children.Any() ? info.Children : new[] { info }).Select(unit => unit.IPAddress).Where(address => !string.IsNullOrEmpty(address)).ToList();
                var member = string.IsNullOrEmpty(info.Name) && addresses.Count == 1 ? RegisterInfoServer.RecentHardware.GetItems(new[] { ProvidedPlatformType }, false)
                    .FirstOrDefault(recent => recent.Children.Count() > 1 && recent.IPAddress != addresses[0] && recent.Children.Any(unit => unit.IPAddress == addresses[0])) : null;
                if (member != null)
                {
                    Trace.TraceError("Platform management: the unit at " + addresses[0] + " is a member of " + member.Name + " and is not registered by its address.");
                    continue;
                }
                var handle = addresses.Count == 0 ? null : SmartSynchronizer.Instance.ScanPlatform(addresses, Family);
                if (handle == null)
                {
                    Trace.TraceError("Platform management: no " + ProvidedPlatformType + " unit answers at " + string.Join(", ", addresses) + ".");
                    continue;
                }
                var cluster = new PlatformRegisterInfo
                {
                    Name = info.Name,
                    PlatformType = TypeName + "CLUSTER",
                    ConnectionType = InterfaceConnectionType.Net,
                    PortAddress = 0,
                    Active = true,
                };
                foreach (var unit in SmartSynchronizer.Instance.GetPlatformInformation(handle))
                {
                    var known = info.Children.FirstOrDefault(child => child.IPAddress == unit.Apply("IPAddress") as string);
                    var unitInfo = new PlatformRegisterInfo
                    {
                        Name = unit.Apply("Name") as string,
                        PlatformType = TypeName,
                        IPAddress = unit.Apply("IPAddress") as string,
                        SerialNumber = unit.Apply("SerialNumber") as string,
                        ConnectionType = InterfaceConnectionType.Net,
                        Active = true,
                    };
                    foreach (var setting in known?.Configuration ?? new Dictionary<string, object>())
                    {
                        unitInfo.Configuration[setting.Key] = setting.Value;
                    }
                    cluster.AddChild(unitInfo);
                }
                cluster.IPAddress = cluster.Children.First().IPAddress;
                handle.Dispose();
                result.Add(cluster);
            }
            return result;
        }

        protected override IPlatformCreationInfo GetPlatformCreationInfo(IPlatformRegisterInfo regInfo)
        {
            var creationInfo = base.GetPlatformCreationInfo(regInfo);
            creationInfo.CreationInfo["RegisterInfo"] = regInfo;
            return creationInfo;
        }
    }

    /// <summary>The seeker of SCALEXIO systems.</summary>
    public class SCALEXIOSeeker : SmartPlatformSeeker
    {
        public SCALEXIOSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override Platform.ProductFamily Family => Platform.ProductFamily.SCALEXIO;

        protected override string TypeName => PlatformManagementPlatformTypes.SCALEXIO;
    }

    /// <summary>The seeker of DS1007 processor boards.</summary>
    public class DS1007Seeker : SmartPlatformSeeker
    {
        public DS1007Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override Platform.ProductFamily Family => Platform.ProductFamily.DS1007;

        protected override string TypeName => PlatformManagementPlatformTypes.DS1007;
    }

    /// <summary>The seeker of MicroLabBoxes (DS1202).</summary>
    public class DS1202Seeker : SmartPlatformSeeker
    {
        public DS1202Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override Platform.ProductFamily Family => Platform.ProductFamily.MicroLabBox;

        protected override string TypeName => PlatformManagementPlatformTypes.DS1202;
    }

    /// <summary>The seeker of MicroAutoBox III units (DS1403).</summary>
    public class DS1403Seeker : SmartPlatformSeeker
    {
        public DS1403Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override Platform.ProductFamily Family => Platform.ProductFamily.MicroAutoBox;

        protected override string TypeName => PlatformManagementPlatformTypes.DS1403;
    }
}
