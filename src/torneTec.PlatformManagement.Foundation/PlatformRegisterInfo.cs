using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Foundation
{
    /// <summary>
    /// A plain register info: what a platform is registered from and kept in the recent hardware
    /// with; a cluster holds its members as children.
    /// </summary>
    public class PlatformRegisterInfo : IPlatformRegistrationInfo, ICloneable
    {
        private readonly List<IPlatformRegisterInfo> children = new List<IPlatformRegisterInfo>();

        public virtual string Name { get; set; }

        public virtual string PlatformType { get; set; }

        public virtual string IPAddress { get; set; }

        public virtual InterfaceConnectionType ConnectionType { get; set; }

        public virtual int PortAddress { get; set; }

        public virtual string SerialNumber { get; set; }

        public virtual bool Active { get; set; }

        public virtual string MACAddress { get; set; } = string.Empty;

        public virtual string AliasName { get; set; } = string.Empty;

        public virtual string BoardName { get; set; } = string.Empty;

        public virtual string DSNumber { get; set; } = string.Empty;

        public IDictionary<string, object> Configuration { get; } = new Dictionary<string, object>();

        public virtual IEnumerable<IPlatformRegisterInfo> Children => children;

        public void AddChild(IPlatformRegisterInfo child)
        {
            children.Add(child);
        }

        /// <summary>A copy of the register info (null stays null).</summary>
        public static PlatformRegisterInfo Create(IPlatformRegisterInfo source)
        {
            if (source == null)
            {
                return null;
            }
            var copy = new PlatformRegisterInfo { Name = source.Name, PlatformType = source.PlatformType, IPAddress = source.IPAddress, ConnectionType = source.ConnectionType, PortAddress = source.PortAddress, SerialNumber = source.SerialNumber, Active = source.Active, MACAddress = source.MACAddress, AliasName = source.AliasName, BoardName = source.BoardName, DSNumber = source.DSNumber };
            foreach (var child in source.Children)
            {
                copy.AddChild(Create(child));
            }
            return copy;
        }

        public object Clone() => Create(this);
    }

    /// <summary>
    /// What a platform is created from: its register info's values and what its seeker adds.
    /// </summary>
    public class PlatformCreationInfo : IPlatformCreationInfo
    {
        public IDictionary<string, object> CreationInfo { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// The platform type names of the register infos beside the names of <see cref="PlatformType"/>:
    /// the clusters of the network platforms.
    /// </summary>
    public static class PlatformManagementPlatformTypes
    {
        public const string SCALEXIO = "SCALEXIO";

        public const string SCALEXIOCLUSTER = "SCALEXIOCLUSTER";

        public const string DS1007 = "DS1007";

        public const string DS1007CLUSTER = "DS1007CLUSTER";

        public const string DS1202 = "DS1202";

        public const string DS1202CLUSTER = "DS1202CLUSTER";

        public const string DS1403 = "DS1403";

        public const string DS1403CLUSTER = "DS1403CLUSTER";

        /// <summary>
        /// The platform type that the name stands for, by value (a type of several names reads
        /// back under any of them); a cluster stands for its members' type; false for another name.
        /// </summary>
        public static bool TryParse(string name, out PlatformType platformType)
        {
            if (name != null && name.EndsWith("CLUSTER", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - "CLUSTER".Length);
            }
            return Enum.TryParse(name, true, out platformType) && Enum.IsDefined(typeof(PlatformType), platformType);
        }
    }
}
