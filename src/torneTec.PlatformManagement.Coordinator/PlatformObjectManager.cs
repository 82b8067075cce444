using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml;
using torneTec.Common.Configuration;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.Coordinator
{
    /// <summary>
    /// Creates and keeps the platforms, their unique names and the recent hardware (the register
    /// infos of the platforms registered in this and earlier sessions, kept in the user settings).
    /// </summary>
    public class PlatformObjectManager : IPlatformObjectManager2, IPlatformObjectAccessInternal, IPlatformRegisterInfoServer, IRecentHardware, IPlatformNameServer
    {
        private static readonly Regex ValidName = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        private readonly List<IPlatformObject> platforms = new List<IPlatformObject>();

        private readonly List<IPlatformRegisterInfo> recentHardware;

        private readonly FeatureManager featureManager;

        private readonly IList<PlatformConfiguration> configurations;

        private readonly XmlDocument globalConfiguration;

        internal PlatformObjectManager(FeatureManager featureManager, IList<PlatformConfiguration> configurations, XmlDocument globalConfiguration)
        {
            this.featureManager = featureManager;
            this.configurations = configurations;
            this.globalConfiguration = globalConfiguration;
            var reader = ServiceProviderAccess.GetType<IReadSettings>();
            recentHardware = RecentHardwareConfigurationXmlParser.Parse(reader?.ReadString(PlatformManagementSettings.SectionRecentHardware, PlatformManagementSettings.KeyRecentHardware, string.Empty))
                .Cast<IPlatformRegisterInfo>().ToList();
        }

        public IPlatformRegisterInfoServer PlatformRegisterInfoServer => this;

        public IPlatformNameServer PlatformNameServer => this;

        public IRecentHardware RecentHardware => this;

        internal List<IPlatformObject> Platforms
        {
            get
            {
                lock (platforms)
                {
                    return new List<IPlatformObject>(platforms);
                }
            }
        }

        public IEnumerable<IPlatformRegisterInfo> RegisteredPlatforms
        {
            get
            {
                var names = new HashSet<string>(Platforms.Select(p => p.PoName), StringComparer.OrdinalIgnoreCase);
                lock (recentHardware)
                {
                    return recentHardware.Where(info => names.Contains(info.Name ?? string.Empty)).ToList();
                }
            }
        }

        /// <summary>
        /// Keeps the register infos in the recent hardware as active (one per name) and saves it.
        /// </summary>
        public void AddRegisterInfo(IEnumerable<IPlatformRegisterInfo> registerInfos)
        {
            lock (recentHardware)
            {
                foreach (var info in registerInfos)
                {
                    recentHardware.RemoveAll(known => string.Equals(known.Name, info.Name, StringComparison.OrdinalIgnoreCase));
                    info.Active = true;
                    recentHardware.Add(info);
                }
            }
            SaveRecentHardware();
        }

        public IEnumerable<IPlatformRegisterInfo> GetItems(IEnumerable<PlatformType> platformTypes, bool includeChildren = false)
        {
            List<IPlatformRegisterInfo> items;
            lock (recentHardware)
            {
                items = new List<IPlatformRegisterInfo>(recentHardware);
            }
            if (includeChildren)
            {
                items.AddRange(items.SelectMany(info => info.Children ?? Enumerable.Empty<IPlatformRegisterInfo>()).ToList());
            }
            if (platformTypes != null)
            {
                var types = platformTypes.ToList();
                items = items.Where(info => PlatformManagementPlatformTypes.TryParse(info.PlatformType, out PlatformType type) && types.Contains(type)).ToList();
            }
            return items;
        }

        /// <summary>
        /// The default name of the type in the global configuration, else the type's name.
        /// </summary>
        public void UpdateItems(IEnumerable<IPlatformRegisterInfo> registerInfos) => AddRegisterInfo(registerInfos);

        public string GetDefaultName(PlatformType platformType)
        {
            if (globalConfiguration != null)
            {
                foreach (XmlElement type in globalConfiguration.SelectNodes("/Configuration/PlatformTypes/PlatformType"))
                {
                    if (PlatformManagementPlatformTypes.TryParse(type.GetAttribute("Type"), out PlatformType configured) && configured == platformType
                        && type.SelectSingleNode("Property[@Name='DefaultName']") is XmlElement property)
                    {
                        return property.GetAttribute("Value");
                    }
                }
            }
            return platformType.ToString();
        }

        public string CreatePlatformName(string name) => CreatePlatformName(name, known => true);

        /// <summary>
        /// The name, else the first of name_2, name_3, ... that no platform of this session holds,
        /// nor a platform of the recent hardware unless it is the board to be registered.
        /// </summary>
        private string CreatePlatformName(string name, Func<IPlatformRegisterInfo, bool> isTheBoard)
        {
            var taken = new HashSet<string>(Platforms.Select(p => p.PoName), StringComparer.OrdinalIgnoreCase);
            lock (recentHardware)
            {
                taken.UnionWith(recentHardware.Where(known => known.Name != null && !isTheBoard(known)).Select(known => known.Name));
            }
            if (!taken.Contains(name))
            {
                return name;
            }
            int number = 2;
            while (taken.Contains(name + "_" + number))
            {
                number++;
            }
            return name + "_" + number;
        }

        /// <summary>
        /// True for a custom platform name: a letter or underscore, then letters, digits, underscores.
        /// </summary>
        public static bool IsValidCustomName(string name) => name != null && ValidName.IsMatch(name);

        /// <summary>
        /// Creates the platform of the type (the class that the configuration names) under the name
        /// (a new unique one where none is given), sets it up with the feature manager and the
        /// settings of its type and keeps it. Null where the name is no valid one or taken, or the
        /// platform can't be created; the reason is logged, and nothing is kept.
        /// </summary>
        /// <summary>
        /// Sends a magic packet (6 bytes 0xFF, then the MAC address 16 times) for each platform
        /// with a MAC address, as a UDP datagram to the broadcast address, port 9, unless the
        /// user settings name another (section <c>WakeOnLan</c>, keys <c>Address</c>, <c>Port</c>).
        /// </summary>
        public void SendCallWakeOnLan(IEnumerable<IPlatformRegisterInfo> platforms)
        {
            var reader = ServiceProviderAccess.GetType<IReadSettings>();
            var address = IPAddress.Parse(reader?.ReadString(PlatformManagementSettings.SectionWakeOnLan, PlatformManagementSettings.KeyWakeOnLanAddress, IPAddress.Broadcast.ToString()) ?? IPAddress.Broadcast.ToString());
            var port = reader?.ReadInt32(PlatformManagementSettings.SectionWakeOnLan, PlatformManagementSettings.KeyWakeOnLanPort, 9) ?? 9;
            using (var client = new UdpClient { EnableBroadcast = true })
            {
                foreach (var platform in platforms.Where(p => !string.IsNullOrEmpty(p.MACAddress)))
                {
                    var packet = CreateMagicPacket(platform.MACAddress);
                    client.Send(packet, packet.Length, new IPEndPoint(address, port));
                }
            }
        }

        /// <summary>
        /// The magic packet of the MAC address (12 hex digits, separated by ':' or '-' or not).
        /// </summary>
        public static byte[] CreateMagicPacket(string macAddress)
        {
            var digits = macAddress.Replace(":", string.Empty).Replace("-", string.Empty);
            if (!Regex.IsMatch(digits, "^[0-9A-Fa-f]{12}$"))
            {
                throw new FormatException("'" + macAddress + "' is no MAC address.");
            }
            var mac = Enumerable.Range(0, 6).Select(i => Convert.ToByte(digits.Substring(2 * i, 2), 16)).ToArray();
            return Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(b => b)).ToArray();
        }

        public IPlatformObject CreateNamedPlatform(PlatformType platformType, IPlatformCreationInfo creationInfo, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                var board = creationInfo?.CreationInfo ?? new Dictionary<string, object>();
                name = CreatePlatformName(GetDefaultName(platformType), known => PlatformManagementPlatformTypes.TryParse(known.PlatformType, out PlatformType type) && type == platformType
                    && Equals(known.IPAddress, board.TryGetValue("IPAddress", out object address) ? address : null) && Equals(known.ConnectionType, board.TryGetValue("ConnectionType", out object connection) ? connection : null)
                    && Equals(known.PortAddress, board.TryGetValue("PortAddress", out object port) ? port : null));
            }
            else if (!IsValidCustomName(name) || Platforms.Any(p => string.Equals(p.PoName, name, StringComparison.OrdinalIgnoreCase)))
            {
                Trace.TraceError("Platform management: the platform name '{0}' is not valid or is taken.", name);
                return null;
            }
            var configuration = configurations.FirstOrDefault(c => c.PlatformType == platformType);
            var platformClass = PlatformConfiguration.FindClass(configuration?.PlatformClass);
            if (platformClass == null)
            {
                Trace.TraceError("Platform management: no platform class for the type {0}.", platformType);
                return null;
            }
            IPlatformObject platform = null;
            try
            {
                platform = (IPlatformObject)Activator.CreateInstance(platformClass, creationInfo, name);
                if (platform.Create(featureManager, new Dictionary<string, string>(configuration.Settings)))
                {
                    lock (platforms)
                    {
                        platforms.Add(platform);
                    }
                    return platform;
                }
                Trace.TraceError("Platform management: the platform {0} could not be created.", name);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Platform management: the platform {0} could not be created: {1}", name, (ex.InnerException ?? ex).Message);
            }
            platform?.Dispose();
            return null;
        }

        public IEnumerable<IPlatformObject> GetPlatformObjects(PlatformObjectType type, Func<IPlatformObject, bool> predicate) => Platforms.Where(p => predicate == null || predicate(p)).ToList();

        public IPlatformObject FindPlatform(PlatformObjectType type, Func<IPlatformObject, bool> predicate) => GetPlatformObjects(type, predicate).FirstOrDefault();

        public IEnumerable<IPlatformObject> GetRegisteredPlatforms(Func<IPlatformObject, bool> predicate) => GetPlatformObjects(PlatformObjectType.All, predicate);

        /// <summary>
        /// Drops and disposes the platform; where asked, its register info turns inactive.
        /// </summary>
        internal void Unregister(IPlatformObject platform, bool deactivate)
        {
            lock (platforms)
            {
                platforms.Remove(platform);
            }
            if (deactivate)
            {
                lock (recentHardware)
                {
                    foreach (var info in recentHardware.Where(i => string.Equals(i.Name, platform.PoName, StringComparison.OrdinalIgnoreCase)))
                    {
                        info.Active = false;
                    }
                }
                SaveRecentHardware();
            }
            platform.Dispose();
        }

        internal void RemoveRecentHardware(Predicate<IPlatformRegisterInfo> match)
        {
            lock (recentHardware)
            {
                recentHardware.RemoveAll(match);
            }
            SaveRecentHardware();
        }

        internal void SaveRecentHardware()
        {
            var writer = ServiceProviderAccess.GetType<IWriteSettings>() ?? new WriteSettings();
            if (writer != null)
            {
                string xml;
                lock (recentHardware)
                {
                    xml = RecentHardwareConfigurationXmlParser.ToXml(recentHardware);
                }
                writer.WriteString(PlatformManagementSettings.SectionRecentHardware, PlatformManagementSettings.KeyRecentHardware, xml);
                (writer as WriteSettings)?.Save();
            }
        }
    }
}
