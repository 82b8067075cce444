/*
 * Holds the licence borrowing settings as a string dictionary seeded from fixed defaults, and
 * moves them between memory, the machine's XML file, and XML or INI files chosen by the user. Load
 * and both imports read a file into a dictionary. Take lays the known keys over the defaults and
 * adopts the result only when Reason accepts the server address and port. The imports then save
 * the result to the machine file. Every write goes through Write, which turns any exception into
 * false and a message. A new accessor holds only the defaults until Load or an import succeeds, so
 * its IsValid is false because the default server address is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;

namespace LicBConfigManager
{
    /// <summary>
    /// The licence borrowing configuration of this machine: the borrowing server (address, port), the
    /// administrator's password and mail address, the warning period and notification text, and the colours of
    /// the borrowing views. It is kept in
    /// <c>&lt;common application data&gt;/torneTec/InstallationManager/Data/Config/LicBConfiguration.xml</c> and can be
    /// exported to and imported from XML or INI files.
    /// </summary>
    public interface ILicBConfigurationAccessor
    {
        string ServerAddress { get; set; }
        string ServerPort { get; set; }
        string Password { get; set; }
        string Mail { get; set; }
        string WarningPeriod { get; set; }
        string NotificationText { get; set; }
        bool WarningDisabled { get; set; }
        string DisplayColorAlpha { get; set; }
        string DisplayColorRed { get; set; }
        string DisplayColorGreen { get; set; }
        string DisplayColorBlue { get; set; }
        string WarningColorAlpha { get; set; }
        string WarningColorRed { get; set; }
        string WarningColorGreen { get; set; }
        string WarningColorBlue { get; set; }
        string ExpiredColorAlpha { get; set; }
        string ExpiredColorRed { get; set; }
        string ExpiredColorGreen { get; set; }
        string ExpiredColorBlue { get; set; }
        string ModifiedColorAlpha { get; set; }
        string ModifiedColorRed { get; set; }
        string ModifiedColorGreen { get; set; }
        string ModifiedColorBlue { get; set; }

        /// <summary>A server address and a port number are set.</summary>
        bool IsValid { get; }

        /// <summary>
        /// Each of these returns false and a message instead of throwing for the cases the
        /// implementation catches. A rejected read leaves the current values in place.
        /// </summary>
        bool Load(out string invalidReason);
        bool Save(out string failureReason);
        bool ImportXmlFile(string path, out string message);
        bool ImportIniFile(string path, out string message);
        bool ExportXmlFile(string path, out string message);
        bool ExportIniFile(string path, out string message);
    }

    public class LicenseBorrowingConfigManager
    {
        public ILicBConfigurationAccessor CreateConfigAccessor()
        {
            // Each call returns a fresh accessor that holds the defaults. The caller must call
            // Load to read the stored configuration.
            return new LicBConfigurationAccessor(Path.Combine(InstallationSetServer.CommonApplicationDataFolder, "torneTec", "InstallationManager", "Data", "Config", "LicBConfiguration.xml"));
        }
    }

    internal class LicBConfigurationAccessor : ILicBConfigurationAccessor
    {
        /// <summary>
        /// The INI file must begin with this exact line, compared ordinally, and the INI export
        /// writes it first.
        /// </summary>
        private const string IniSection = "[LicenseBorrowing]";

        /// <summary>
        /// These keys form the whole key set. Take drops any key that is not listed here, so a new
        /// setting needs an entry here and a matching property.
        /// </summary>
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "ServerAddress", "" }, { "ServerPort", "" }, { "Password", "" }, { "Mail", "" }, { "WarningPeriod", "14" },
            { "NotificationText", "" }, { "WarningDisabled", "False" },
            { "DisplayColorAlpha", "255" }, { "DisplayColorRed", "0" }, { "DisplayColorGreen", "0" }, { "DisplayColorBlue", "0" },
            { "WarningColorAlpha", "255" }, { "WarningColorRed", "255" }, { "WarningColorGreen", "165" }, { "WarningColorBlue", "0" },
            { "ExpiredColorAlpha", "255" }, { "ExpiredColorRed", "255" }, { "ExpiredColorGreen", "0" }, { "ExpiredColorBlue", "0" },
            { "ModifiedColorAlpha", "255" }, { "ModifiedColorRed", "0" }, { "ModifiedColorGreen", "0" }, { "ModifiedColorBlue", "255" },
        };

        private readonly string path;
        /// <summary>
        /// This starts as a copy of the defaults and is only ever replaced by a merge that also
        /// starts from the defaults, so the property getters always find their key.
        /// </summary>
        private Dictionary<string, string> values = new Dictionary<string, string>(Defaults);

        internal LicBConfigurationAccessor(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The text setters store "" in place of null, so reading such a property back never
        /// returns null.
        /// </summary>
        public string ServerAddress { get => this.values["ServerAddress"]; set => this.values["ServerAddress"] = value ?? ""; }
        public string ServerPort { get => this.values["ServerPort"]; set => this.values["ServerPort"] = value ?? ""; }
        public string Password { get => this.values["Password"]; set => this.values["Password"] = value ?? ""; }
        public string Mail { get => this.values["Mail"]; set => this.values["Mail"] = value ?? ""; }
        public string WarningPeriod { get => this.values["WarningPeriod"]; set => this.values["WarningPeriod"] = value ?? ""; }
        public string NotificationText { get => this.values["NotificationText"]; set => this.values["NotificationText"] = value ?? ""; }
        /// <summary>
        /// Anything that bool.TryParse rejects reads as false. The setter stores "True" or "False".
        /// </summary>
        public bool WarningDisabled { get => bool.TryParse(this.values["WarningDisabled"], out bool disabled) && disabled; set => this.values["WarningDisabled"] = value.ToString(); }
        /// <summary>
        /// The colour setters store the value unchanged, null included. Neither they nor Reason
        /// check for a number or a 0 to 255 range.
        /// </summary>
        public string DisplayColorAlpha { get => this.values["DisplayColorAlpha"]; set => this.values["DisplayColorAlpha"] = value; }
        public string DisplayColorRed { get => this.values["DisplayColorRed"]; set => this.values["DisplayColorRed"] = value; }
        public string DisplayColorGreen { get => this.values["DisplayColorGreen"]; set => this.values["DisplayColorGreen"] = value; }
        public string DisplayColorBlue { get => this.values["DisplayColorBlue"]; set => this.values["DisplayColorBlue"] = value; }
        public string WarningColorAlpha { get => this.values["WarningColorAlpha"]; set => this.values["WarningColorAlpha"] = value; }
        public string WarningColorRed { get => this.values["WarningColorRed"]; set => this.values["WarningColorRed"] = value; }
        public string WarningColorGreen { get => this.values["WarningColorGreen"]; set => this.values["WarningColorGreen"] = value; }
        public string WarningColorBlue { get => this.values["WarningColorBlue"]; set => this.values["WarningColorBlue"] = value; }
        public string ExpiredColorAlpha { get => this.values["ExpiredColorAlpha"]; set => this.values["ExpiredColorAlpha"] = value; }
        public string ExpiredColorRed { get => this.values["ExpiredColorRed"]; set => this.values["ExpiredColorRed"] = value; }
        public string ExpiredColorGreen { get => this.values["ExpiredColorGreen"]; set => this.values["ExpiredColorGreen"] = value; }
        public string ExpiredColorBlue { get => this.values["ExpiredColorBlue"]; set => this.values["ExpiredColorBlue"] = value; }
        public string ModifiedColorAlpha { get => this.values["ModifiedColorAlpha"]; set => this.values["ModifiedColorAlpha"] = value; }
        public string ModifiedColorRed { get => this.values["ModifiedColorRed"]; set => this.values["ModifiedColorRed"] = value; }
        public string ModifiedColorGreen { get => this.values["ModifiedColorGreen"]; set => this.values["ModifiedColorGreen"] = value; }
        public string ModifiedColorBlue { get => this.values["ModifiedColorBlue"]; set => this.values["ModifiedColorBlue"] = value; }

        /// <summary>
        /// This tests the current in-memory values, which the setters can make invalid, and Save
        /// does not check it.
        /// </summary>
        public bool IsValid => Reason(this.values) == null;

        public bool Load(out string invalidReason)
        {
            // A missing file gives false and leaves the values unchanged.
            if (!File.Exists(this.path))
            {
                invalidReason = $"No license borrowing configuration '{this.path}'.";
                return false;
            }
            // Unlike the imports, this call does not catch a malformed file, so the XML parser's
            // exception leaves Load.
            return this.Take(ReadXml(this.path), this.path, out invalidReason);
        }

        public bool Save(out string failureReason)
        {
            // This writes the current values to the machine file even when IsValid is false.
            return Write(() => WriteXml(this.path, this.values), this.path, out failureReason);
        }

        public bool ImportXmlFile(string path, out string message)
        {
            return this.Import(() => ReadXml(path), path, out message);
        }

        public bool ImportIniFile(string path, out string message)
        {
            return this.Import(() => ReadIni(path), path, out message);
        }

        public bool ExportXmlFile(string path, out string message)
        {
            return Write(() => WriteXml(path, this.values), path, out message);
        }

        public bool ExportIniFile(string path, out string message)
        {
            // The INI export writes one "Key=Value" line per setting under the section line, which
            // ReadIni accepts. Surrounding blanks in a value are lost on re-import because ReadIni
            // trims them.
            return Write(() => File.WriteAllLines(path, new[] { IniSection }.Concat(this.values.Select(pair => pair.Key + "=" + pair.Value))), path, out message);
        }

        private bool Import(Func<Dictionary<string, string>> read, string path, out string message)
        {
            Dictionary<string, string> readValues;
            try
            {
                // Any read failure, including a duplicate key thrown by ToDictionary, is reported
                // as a file that is not a configuration.
                readValues = read();
            }
            catch (Exception exception)
            {
                message = $"'{path}' is no license borrowing configuration: {exception.Message}";
                return false;
            }
            // The && means an invalid file is never saved. On success, Save overwrites the message
            // with its own. If Save fails, the new values stay in memory even though the method
            // returns false.
            return this.Take(readValues, path, out message) && this.Save(out message);
        }

        // Takes the values read when they make a valid configuration.
        private bool Take(Dictionary<string, string> read, string path, out string reason)
        {
            // Keys the file omits keep their default. A file with only ServerAddress=srv and
            // ServerPort=8080 still gets WarningPeriod 14 and the default colours. Keys match
            // case-sensitively, so "serverport" is ignored.
            var merged = new Dictionary<string, string>(Defaults);
            foreach (var pair in read.Where(pair => Defaults.ContainsKey(pair.Key)))
            {
                merged[pair.Key] = pair.Value;
            }
            // The merged values are adopted only when they are valid, so a rejected file never
            // changes the current settings.
            reason = Reason(merged);
            if (reason != null)
            {
                reason = $"'{path}': {reason}";
                return false;
            }
            this.values = merged;
            return true;
        }

        /// <summary>
        /// This returns null when the values are valid, otherwise the first problem found. Only the
        /// address and the port are checked.
        /// </summary>
        private static string Reason(Dictionary<string, string> values)
        {
            if (string.IsNullOrWhiteSpace(values["ServerAddress"]))
            {
                return "No license borrowing server is set.";
            }
            // ushort.TryParse rejects "", "abc" and "70000", and the zero check also rejects "0",
            // so the accepted ports are 1 to 65535.
            if (!ushort.TryParse(values["ServerPort"], out ushort port) || port == 0)
            {
                return $"'{values["ServerPort"]}' is no port number.";
            }
            return null;
        }

        private static Dictionary<string, string> ReadXml(string path)
        {
            // The root element's name is not checked. Each direct child gives one key, and its
            // Value joins all of its descendant text.
            return XElement.Load(path).Elements().ToDictionary(element => element.Name.LocalName, element => element.Value);
        }

        private static void WriteXml(string path, Dictionary<string, string> values)
        {
            // Without GetFullPath, a bare file name such as "x.xml" would have an empty directory
            // name, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            new XElement("LicBConfiguration", values.Select(pair => new XElement(pair.Key, pair.Value))).Save(path);
        }

        private static Dictionary<string, string> ReadIni(string path)
        {
            // Surrounding blanks, empty lines and lines starting with ";" are removed before the
            // format is checked.
            string[] lines = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith(";", StringComparison.Ordinal)).ToArray();
            // Only one section is allowed. "[licenseborrowing]" in lower case fails, as does any
            // later line without "=".
            if (lines.Length == 0 || lines[0] != IniSection || lines.Skip(1).Any(line => !line.Contains("=")))
            {
                throw new InvalidDataException($"An INI file with the section {IniSection} and key=value lines is expected.");
            }
            // Each line is split at its first "=", so "NotificationText=a=b" gives the value
            // "a=b". A repeated key throws in ToDictionary.
            return lines.Skip(1).Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
        }

        /// <summary>
        /// Every exception is caught here, and a success is reported as "Written to" followed by
        /// the path.
        /// </summary>
        private static bool Write(Action write, string path, out string message)
        {
            try
            {
                write();
                message = $"Written to '{path}'.";
                return true;
            }
            catch (Exception exception)
            {
                message = $"Writing '{path}' failed: {exception.Message}";
                return false;
            }
        }
    }
}
