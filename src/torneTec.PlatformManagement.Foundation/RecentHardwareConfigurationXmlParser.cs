/*
 * Converts the recent hardware list between its XML text and register infos. Parse reads each top
 * Platform element through Read, and ToXml writes each info through Write. Both recurse into
 * nested Platform elements for cluster members. Alias, board name and DS number are neither
 * written nor read, so they come back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Foundation
{
    /// <summary>
    /// Reads and writes the recent hardware as kept in the user settings:
    /// <c>&lt;RecentHardware&gt;&lt;Platform Name Type IPAddress ConnectionType PortAddress SerialNumber Active&gt;</c>
    /// with <c>&lt;Setting Name Value/&gt;</c> and the member platforms as children.
    /// </summary>
    public static class RecentHardwareConfigurationXmlParser
    {
        /// <summary>
        /// The register infos of the text; none for empty or broken text.
        /// </summary>
        public static List<PlatformRegisterInfo> Parse(string xml)
        {
            try
            {
                // Null or empty text returns an empty list without parsing. Only the root's
                // Platform children are read, and the root's own name is not checked.
                return string.IsNullOrEmpty(xml) ? new List<PlatformRegisterInfo>() : XElement.Parse(xml).Elements("Platform").Select(Read).ToList();
            }
            catch (System.Xml.XmlException)
            {
                // Only XmlException is caught. A PortAddress of "abc" makes the int? cast throw
                // FormatException, which reaches the caller.
                return new List<PlatformRegisterInfo>();
            }
        }

        public static string ToXml(IEnumerable<IPlatformRegisterInfo> registerInfos)
        {
            return new XElement("RecentHardware", registerInfos.Select(Write)).ToString(SaveOptions.DisableFormatting);
        }

        private static PlatformRegisterInfo Read(XElement element)
        {
            // A missing attribute leaves a null string, port 0, Active false or an empty MAC
            // address.
            var info = new PlatformRegisterInfo
            {
                Name = (string)element.Attribute("Name"),
                PlatformType = (string)element.Attribute("Type"),
                IPAddress = (string)element.Attribute("IPAddress"),
                PortAddress = (int?)element.Attribute("PortAddress") ?? 0,
                SerialNumber = (string)element.Attribute("SerialNumber"),
                MACAddress = (string)element.Attribute("MACAddress") ?? string.Empty,
                Active = (bool?)element.Attribute("Active") ?? false,
            };
            // Parsing is case-sensitive. An unknown or missing name leaves the enum's default
            // value.
            if (Enum.TryParse((string)element.Attribute("ConnectionType"), out InterfaceConnectionType connectionType))
            {
                info.ConnectionType = connectionType;
            }
            foreach (var setting in element.Elements("Setting"))
            {
                // A later Setting with the same Name overwrites the earlier one.
                info.Configuration[(string)setting.Attribute("Name")] = (string)setting.Attribute("Value");
            }
            foreach (var child in element.Elements("Platform"))
            {
                info.AddChild(Read(child));
            }
            return info;
        }

        private static XElement Write(IPlatformRegisterInfo info)
        {
            // A null Name or Type is written as an empty attribute. A null IP address or serial
            // number, or an empty MAC address, is left out, so Read gives null or empty back.
            // Setting values pass through Convert.ToString, so 5 reads back as "5".
            return new XElement("Platform",
                new XAttribute("Name", info.Name ?? string.Empty),
                new XAttribute("Type", info.PlatformType ?? string.Empty),
                info.IPAddress == null ? null : new XAttribute("IPAddress", info.IPAddress),
                new XAttribute("ConnectionType", info.ConnectionType),
                new XAttribute("PortAddress", info.PortAddress),
                info.SerialNumber == null ? null : new XAttribute("SerialNumber", info.SerialNumber),
                string.IsNullOrEmpty(info.MACAddress) ? null : new XAttribute("MACAddress", info.MACAddress),
                new XAttribute("Active", info.Active),
                info.Configuration.Select(s => new XElement("Setting", new XAttribute("Name", s.Key), new XAttribute("Value", Convert.ToString(s.Value) ?? string.Empty))),
                (info.Children ?? Enumerable.Empty<IPlatformRegisterInfo>()).Select(Write));
        }
    }
}
