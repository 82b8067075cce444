using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using torneTec.SetupGen.Bootstrapper.DataStores;

namespace torneTec.SetupGen.Helpers.Arp
{
    /// <summary>
    /// An entry of the Add/Remove-Programs list: the key
    /// HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall\&lt;name&gt; and its values.
    /// </summary>
    public class ArpEntry
    {
        public const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        public ArpEntry(string keyName) : this(keyName, new Dictionary<string, string>())
        {
        }

        public ArpEntry(string keyName, IDictionary<string, string> values)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                throw new ArgumentException("An Add/Remove-Programs entry needs a key name.", nameof(keyName));
            }

            RegistryKeyName = keyName;
            Values = values;
        }

        public string RegistryKeyName { get; }

        /// <summary>
        /// The values that <see cref="WriteArpEntryToRegistry"/> writes.
        /// </summary>
        public IDictionary<string, string> Values { get; }

        public string KeyPath => UninstallKey + @"\" + RegistryKeyName;

        public bool RegKeyExists
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, false))
                {
                    return key != null;
                }
            }
        }

        public string UninstallString => ReadString("UninstallString");

        public string InstallLocation => ReadString("InstallLocation");

        public void WriteArpEntryToRegistry()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                foreach (var value in Values)
                {
                    key.SetValue(value.Key, value.Value ?? string.Empty, RegistryValueKind.String);
                }
            }
        }

        public void RemoveArpEntryFromRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }

        protected string ReadString(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, false))
            {
                return key?.GetValue(name) as string ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// The Add/Remove-Programs entry of an installed product instance (named by its product
    /// code), as its bootstrapper writes it: the feature reference counts as DWORD values
    /// RefCount#&lt;feature&gt; and the releases that use it in ReferencedReleases (';' between).
    /// </summary>
    public class ArpMainEntry : ArpEntry
    {
        private const string RefCountPrefix = "RefCount#";

        public ArpMainEntry(string productCode) : base(productCode)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, false))
            {
                InstalledMsiProductCodes = (key?.GetValue("InstalledMsiProductCodes") as string[] ?? new string[0]).ToList();
            }
        }

        /// <summary>
        /// A new entry of the bootstrapper: the setup information and the MSI product codes that
        /// the instance installed.
        /// </summary>
        public ArpMainEntry(string productCode, IDictionary<string, string> setupInfo, List<string> installedMsiProductCodes) : base(productCode, setupInfo)
        {
            InstalledMsiProductCodes = installedMsiProductCodes;
        }

        public List<string> InstalledMsiProductCodes { get; }

        /// <summary>
        /// The values of other kinds than text that the bootstrapper writes (reference counters).
        /// </summary>
        public new IDictionary<string, RegistryData> Values { get; } = new Dictionary<string, RegistryData>();

        public MsiVersion Version => new MsiVersion(ReadString("DisplayVersion"));

        /// <summary>
        /// Writes the entry with the bootstrapper that modifies and removes the instance; returns
        /// the key name.
        /// </summary>
        public string WriteArpEntryToRegistry(string bootstrapperPathName)
        {
            WriteArpEntryToRegistry();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                foreach (var value in Values)
                {
                    key.SetValue(value.Key, value.Value.Value, value.Value.Kind);
                }

                key.SetValue("InstalledMsiProductCodes", InstalledMsiProductCodes.ToArray(), RegistryValueKind.MultiString);
                key.SetValue("UninstallString", "\"" + bootstrapperPathName + "\" --uninstall " + RegistryKeyName, RegistryValueKind.String);
                key.SetValue("torneTecCreated", 1, RegistryValueKind.DWord);
            }

            return RegistryKeyName;
        }

        /// <summary>
        /// The active installed instances of the product: the entries whose code differs from the
        /// main product code in the last digit only.
        /// </summary>
        public static List<ArpMainEntry> GetAllInstalledInstances(string mainProductCode)
        {
            string stem = mainProductCode.Substring(0, mainProductCode.TrimEnd('}').Length - 1);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey, false))
            {
                return (key?.GetSubKeyNames() ?? new string[0])
                    .Where(name => name.Length == mainProductCode.Length && name.StartsWith(stem, StringComparison.OrdinalIgnoreCase))
                    .Select(name => new ArpMainEntry(name))
                    .Where(entry => entry.IsActiveInstance)
                    .ToList();
            }
        }

        public string CreationTimestamp => ReadString("CreationTimestamp");

        /// <summary>
        /// False when the entry is missing or marks its instance inactive (IsActive = 0).
        /// </summary>
        public bool IsActiveInstance => RegKeyExists && ReadString("IsActive") != "0";

        public Dictionary<string, int> GetAllFeatureRefCountsFromRegistry()
        {
            var counts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, false))
            {
                foreach (string name in key?.GetValueNames().Where(n => n.StartsWith(RefCountPrefix)) ?? Enumerable.Empty<string>())
                {
                    counts[name.Substring(RefCountPrefix.Length)] = Convert.ToInt32(key.GetValue(name));
                }
            }

            return counts;
        }

        /// <summary>
        /// The count of the feature; 0 when it has none.
        /// </summary>
        public int GetFeatureRefCountFromRegistry(string featurePath)
        {
            int count;
            return GetAllFeatureRefCountsFromRegistry().TryGetValue(featurePath, out count) ? count : 0;
        }

        public void SetFeatureRefCountToRegistry(string featurePath, int count)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue(RefCountPrefix + featurePath, count, RegistryValueKind.DWord);
            }
        }

        public List<string> GetReferencedRelasesFromRegistry()
        {
            return ReadString("ReferencedReleases").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public void SetReferencedReleasesToRegistry(IEnumerable<string> releases)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue("ReferencedReleases", string.Join(";", releases.Distinct()), RegistryValueKind.String);
            }
        }
    }

    /// <summary>
    /// Finds the installed instances of the product family.
    /// </summary>
    public static class Arp
    {
        /// <summary>
        /// The entries of the installed instances 1 to F of the multi-instance products, by
        /// instance product code; with activeOnly the inactive ones are left out.
        /// </summary>
        public static Dictionary<Guid, ArpMainEntry> GetTornetecInstallationArpMainEntries(List<Guid> multiInstanceProductCodes, bool activeOnly)
        {
            var entries = new Dictionary<Guid, ArpMainEntry>();
            foreach (Guid mpc in multiInstanceProductCodes)
            {
                foreach (char digit in "123456789ABCDEF")
                {
                    var code = new Guid(mpc.ToString("B").ToUpper().Replace("0}", digit + "}"));
                    var entry = new ArpMainEntry(code.ToString("B").ToUpper());
                    if (entry.RegKeyExists && (!activeOnly || entry.IsActiveInstance))
                    {
                        entries[code] = entry;
                    }
                }
            }

            return entries;
        }
    }
}
