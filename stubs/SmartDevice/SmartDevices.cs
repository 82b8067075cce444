// Stand-in: the smart devices (SCALEXIO, DS1007, DS1202 MicroLabBox, DS1403 MicroAutoBox III units on
// Ethernet) that the CorePlatformManagement back end and 012's SmartDeviceHandleWrapper talk to. There is
// no device and no network here: the units are Board entries of the simulated-hardware file (the file and
// lock of stubs/SimulatedHardware, read and written through it), whose loaded applications and their states are kept between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace torneTec.Simulation
{
    /// <summary>
    /// The smart units: <c>&lt;Board Type="SCALEXIO" Address="ip" Serial Firmware [Cluster]&gt;</c> with
    /// <c>IOUnit</c>, <c>EthernetAdapter</c>, <c>EthernetSwitch</c> children and the loaded
    /// <c>&lt;Application Name Path Memory="RAM|Flash" State="Stopped|Running" Started&gt;</c> (its
    /// <c>Message</c>s copied from the application file). Boards with the same Cluster form one platform.
    /// </summary>
    public static class SmartDevices
    {
        public static readonly string[] Types = { "SCALEXIO", "DS1007", "DS1202", "DS1403" };

        /// <summary>The smart units of the file, of one type where it is given.</summary>
        public static IEnumerable<XElement> Units(XDocument document, string type = null)
        {
            return document.Root.Elements("Board").Where(b => Types.Contains((string)b.Attribute("Type")) && b.Attribute("Address") != null
                && (type == null || (string)b.Attribute("Type") == type));
        }

        /// <summary>The unit that answers at the address, or null.</summary>
        public static XElement FindUnit(XDocument document, IPAddress address)
        {
            return Units(document).FirstOrDefault(b => IPAddress.TryParse((string)b.Attribute("Address"), out var a) && a.Equals(address));
        }

        /// <summary>The units of the unit's cluster, the unit first where it stands alone.</summary>
        public static IList<XElement> Cluster(XElement unit)
        {
            var cluster = (string)unit.Attribute("Cluster");
            return cluster == null ? new List<XElement> { unit } : Units(unit.Document).Where(b => (string)b.Attribute("Cluster") == cluster).ToList();
        }

        /// <summary>
        /// Loads an application file (<c>&lt;RealTimeApplication Board Name BuildTime&gt;</c>, optional
        /// <c>&lt;Message Severity AfterSeconds&gt;</c>) to the unit's RAM or flash; stopped. Null, or the reason.
        /// </summary>
        public static string Load(XElement unit, string applicationFile, bool flash)
        {
            XElement application;
            try
            {
                application = XDocument.Load(applicationFile).Root;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                return "The application file '" + applicationFile + "' can't be read: " + e.Message;
            }
            if (application.Name != "RealTimeApplication" || (string)application.Attribute("Board") != (string)unit.Attribute("Type"))
            {
                return "The application '" + applicationFile + "' is not built for a " + (string)unit.Attribute("Type") + " unit.";
            }
            unit.Elements("Application").Remove();
            unit.Add(new XElement("Application", new XAttribute("Name", (string)application.Attribute("Name") ?? Path.GetFileNameWithoutExtension(applicationFile)),
                new XAttribute("Path", Path.GetFullPath(applicationFile)), new XAttribute("BuildTime", (string)application.Attribute("BuildTime") ?? ""),
                new XAttribute("Memory", flash ? "Flash" : "RAM"), new XAttribute("State", "Stopped"), application.Elements("Message")));
            return null;
        }

        /// <summary>Starts or stops the unit's application; false where none is loaded.</summary>
        public static bool SetRunning(XElement unit, bool running)
        {
            var application = unit.Element("Application");
            if (application == null)
            {
                return false;
            }
            application.SetAttributeValue("State", running ? "Running" : "Stopped");
            application.SetAttributeValue("Started", running ? DateTime.UtcNow.ToString("o") : null);
            application.Elements("Message").Attributes("Sent").Remove();
            return true;
        }

        /// <summary>
        /// The messages of the running applications whose AfterSeconds have passed, each once, with the
        /// unit's serial.
        /// </summary>
        public static IList<KeyValuePair<XElement, string>> TakeMessages(IEnumerable<string> serials)
        {
            var taken = new List<KeyValuePair<XElement, string>>();
            var now = DateTime.UtcNow;
            SimulatedHardware.Update(document =>
            {
                foreach (var unit in Units(document).Where(u => serials.Contains((string)u.Attribute("Serial"))))
                {
                    var application = unit.Elements("Application").FirstOrDefault(a => (string)a.Attribute("State") == "Running");
                    if (application == null || !DateTime.TryParse((string)application.Attribute("Started"), null, System.Globalization.DateTimeStyles.RoundtripKind, out var started))
                    {
                        continue;
                    }
                    foreach (var message in application.Elements("Message").Where(m => m.Attribute("Sent") == null && started.AddSeconds((double?)m.Attribute("AfterSeconds") ?? 0) <= now))
                    {
                        message.SetAttributeValue("Sent", "true");
                        taken.Add(new KeyValuePair<XElement, string>(new XElement(message), (string)unit.Attribute("Serial")));
                    }
                }
            });
            return taken;
        }
    }
}
