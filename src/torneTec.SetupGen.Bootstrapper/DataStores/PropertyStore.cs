using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The properties of a bootstrapper run: the MSI properties that go to the Windows Installer
    /// and the bootstrapper's own ones (names starting with "_Bs", or added as default properties),
    /// which stay in the bootstrapper. Names are compared without case.
    /// </summary>
    public class PropertyStore
    {
        private static readonly PropertyStore globalProperties = new PropertyStore();

        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> defaultNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The store of the running bootstrapper.
        /// </summary>
        public static PropertyStore GlobalProperties
        {
            get { return globalProperties; }
        }

        /// <summary>
        /// The properties that are handed to the Windows Installer, as a new dictionary.
        /// </summary>
        public IDictionary<string, string> NonBootstrapperProperties
        {
            get
            {
                return properties.Where(p => !IsBootstrapperProperty(p.Key))
                                 .ToDictionary(p => p.Key, p => p.Value, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// All properties with the names of the default ones, for saving.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, string>> All
        {
            get { return properties; }
        }

        internal bool IsDefault(string name)
        {
            return defaultNames.Contains(name);
        }

        public void AddProperty(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// Sets a bootstrapper property, which is never handed to the Windows Installer.
        /// </summary>
        public void AddDefaultProperty(string name, string value)
        {
            properties[name] = value;
            defaultNames.Add(name);
        }

        /// <summary>
        /// The value of the property, or null when it is not set.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        public bool Contains(string name)
        {
            return properties.ContainsKey(name);
        }

        public void DeleteProperty(string name)
        {
            properties.Remove(name);
            defaultNames.Remove(name);
        }

        private bool IsBootstrapperProperty(string name)
        {
            return name.StartsWith("_Bs", StringComparison.OrdinalIgnoreCase) || defaultNames.Contains(name);
        }
    }
}
