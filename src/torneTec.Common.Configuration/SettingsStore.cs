/*
 * Keeps one store per settings file and process, cached under the case-insensitive full path. Each
 * store loads its file once, in its constructor, into a case-insensitive map from section to name
 * to text. Get, Set and Save all lock the section map, so threads sharing a store can call them at
 * the same time. Save rewrites the whole file from memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// One settings file, shared by every reader and writer of the process that names it. The file is
    /// XML: &lt;Settings&gt;&lt;Section Name=".."&gt;&lt;Value Name=".."&gt;text&lt;/Value&gt;...; a missing or
    /// corrupt file reads as empty.
    /// </summary>
    internal sealed class SettingsStore
    {
        /// <summary>
        /// Keyed by full path with case ignored, so "a\Settings.xml" and "A\SETTINGS.XML" share one
        /// store.
        /// </summary>
        private static readonly Dictionary<string, SettingsStore> stores = new Dictionary<string, SettingsStore>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        private SettingsStore(string fileName)
        {
            FileName = fileName;
            try
            {
                if (File.Exists(fileName))
                {
                    // A Section or Value element without a Name attribute is stored under the
                    // empty name. When a name repeats, the later value wins.
                    foreach (var section in XDocument.Load(fileName).Root.Elements("Section"))
                    {
                        foreach (var value in section.Elements("Value"))
                        {
                            Set((string)section.Attribute("Name"), (string)value.Attribute("Name"), value.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any load failure empties the partly filled map, so the store reads as empty. A
                // later Save then replaces the file with only the values set since.
                sections.Clear();
            }
        }

        internal string FileName { get; }

        internal static SettingsStore Open(string fileName)
        {
            lock (stores)
            {
                // Relative names are resolved against the current directory. An invalid path
                // throws here, and no store is cached for it.
                string key = Path.GetFullPath(fileName);
                if (!stores.TryGetValue(key, out SettingsStore store))
                {
                    stores[key] = store = new SettingsStore(key);
                }
                return store;
            }
        }

        internal string Get(string section, string name)
        {
            lock (sections)
            {
                // A null section or name is looked up as "", the same key Set uses for it.
                return sections.TryGetValue(section ?? string.Empty, out var values) && values.TryGetValue(name ?? string.Empty, out var value) ? value : null;
            }
        }

        internal void Set(string section, string name, string value)
        {
            lock (sections)
            {
                if (!sections.TryGetValue(section ?? string.Empty, out var values))
                {
                    sections[section ?? string.Empty] = values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                values[name ?? string.Empty] = value;
            }
        }

        internal void Save()
        {
            lock (sections)
            {
                var root = new XElement("Settings",
                    sections.Select(s => new XElement("Section", new XAttribute("Name", s.Key),
                        s.Value.Select(v => new XElement("Value", new XAttribute("Name", v.Key), v.Value ?? string.Empty)))));
                // Creates the settings folder if it is missing. The lock stays held during the
                // file write, so no Set can interleave with it.
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                new XDocument(root).Save(FileName);
            }
        }
    }
}
