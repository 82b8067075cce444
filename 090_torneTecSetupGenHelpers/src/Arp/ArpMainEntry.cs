using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using torneTec.SetupGen.Bootstrapper.DataStores;

namespace torneTec.SetupGen.Helpers.Arp
{
    /// <summary>
    /// The Add/Remove-Programs entry of an installed product instance:
    /// HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall\{main product code}, marked with
    /// the value torneTecCreated, with the MSI product codes that the instance installed.
    /// </summary>
    public class ArpMainEntry
    {
        public const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        private readonly Dictionary<string, string> info = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads the entry of the main product code from the registry.
        /// </summary>
        public ArpMainEntry(string mainProductCode)
        {
            ProductCode = mainProductCode;
            InstalledMsiProductCodes = new List<string>();
            Values = new Dictionary<string, RegistryData>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey + @"\" + mainProductCode, false))
            {
                if (null == key)
                {
                    return;
                }

                RegKeyExists = true;
                foreach (string name in key.GetValueNames())
                {
                    object value = key.GetValue(name);
                    if (value is string[] codes && "InstalledMsiProductCodes" == name)
                    {
                        InstalledMsiProductCodes.AddRange(codes);
                    }
                    else if (value is string text)
                    {
                        info[name] = text;
                    }
                    else
                    {
                        Values[name] = new RegistryData(key.GetValueKind(name), value);
                    }
                }
            }
        }

        /// <summary>
        /// A new entry from the setup information of the product.
        /// </summary>
        public ArpMainEntry(string mainProductCode, IDictionary<string, string> setupInfo, List<string> installedMsiProductCodes)
        {
            ProductCode = mainProductCode;
            foreach (KeyValuePair<string, string> item in setupInfo)
            {
                info[item.Key] = item.Value;
            }

            InstalledMsiProductCodes = installedMsiProductCodes;
            Values = new Dictionary<string, RegistryData>();
        }

        public string ProductCode { get; private set; }

        public bool RegKeyExists { get; private set; }

        /// <summary>
        /// True when the instance is installed by a torneTec setup.
        /// </summary>
        public bool IsActiveInstance => RegKeyExists && Values.ContainsKey("torneTecCreated");

        public string InstallLocation => Get("InstallLocation");

        public string UninstallString => Get("UninstallString");

        public string DisplayName => Get("DisplayName");

        public MsiVersion Version => new MsiVersion(Get("DisplayVersion") ?? "0");

        public List<string> InstalledMsiProductCodes { get; private set; }

        /// <summary>
        /// Values of other kinds than text (DWORD counters, ...).
        /// </summary>
        public IDictionary<string, RegistryData> Values { get; private set; }

        /// <summary>
        /// Writes the entry; the bootstrapper given is the one that modifies and removes the
        /// instance. Returns the key name (the main product code).
        /// </summary>
        public string WriteArpEntryToRegistry(string bootstrapperPathName)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + ProductCode))
            {
                foreach (KeyValuePair<string, string> item in info)
                {
                    key.SetValue(item.Key, item.Value ?? string.Empty, RegistryValueKind.String);
                }

                foreach (KeyValuePair<string, RegistryData> item in Values)
                {
                    key.SetValue(item.Key, item.Value.Value, item.Value.Kind);
                }

                key.SetValue("InstalledMsiProductCodes", InstalledMsiProductCodes.ToArray(), RegistryValueKind.MultiString);
                key.SetValue("UninstallString", "\"" + bootstrapperPathName + "\" --uninstall " + ProductCode, RegistryValueKind.String);
                key.SetValue("torneTecCreated", 1, RegistryValueKind.DWord);
            }

            return ProductCode;
        }

        public void RemoveArpEntryFromRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + @"\" + ProductCode, false);
        }

        /// <summary>
        /// The installed instances of the product: the entries whose code differs from the main
        /// product code in the last digit only.
        /// </summary>
        public static List<ArpMainEntry> GetAllInstalledInstances(string mainProductCode)
        {
            string stem = mainProductCode.TrimEnd('}');
            stem = stem.Substring(0, stem.Length - 1);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey, false))
            {
                if (null == key)
                {
                    return new List<ArpMainEntry>();
                }

                return key.GetSubKeyNames()
                          .Where(name => name.Length == mainProductCode.Length && name.StartsWith(stem, StringComparison.OrdinalIgnoreCase))
                          .Select(name => new ArpMainEntry(name))
                          .Where(entry => entry.IsActiveInstance)
                          .ToList();
            }
        }

        private string Get(string name)
        {
            string value;
            return info.TryGetValue(name, out value) ? value : null;
        }
    }
}
