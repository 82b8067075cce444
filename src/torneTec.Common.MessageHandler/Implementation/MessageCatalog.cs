using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// One entry of a message catalog: the text (with placeholders %1, %2, ... for the parameters),
    /// title, category and help file of a message code.
    /// </summary>
    internal sealed class MessageCatalogEntry
    {
        internal string Text { get; set; }

        internal string Title { get; set; }

        internal string Category { get; set; }

        internal string HelpFile { get; set; }
    }

    /// <summary>
    /// The message texts of all modules. The texts of a module (main and sub module number) are in the
    /// XML file MessageCatalog.MAIN.SUB.xml in one of the resource paths, searched in the order they were
    /// added, then in the folder of this library:
    /// &lt;Messages&gt;&lt;Message Code="1" Title=".." Category=".." HelpFile=".."&gt;text&lt;/Message&gt;&lt;/Messages&gt;.
    /// </summary>
    internal sealed class MessageCatalog
    {
        private readonly List<string> resourcePaths = new List<string>();
        private readonly Dictionary<Tuple<int, int>, Dictionary<int, MessageCatalogEntry>> modules = new Dictionary<Tuple<int, int>, Dictionary<int, MessageCatalogEntry>>();

        internal static string GetFileName(int mainModuleNumber, int subModuleNumber)
        {
            return string.Format(CultureInfo.InvariantCulture, "MessageCatalog.{0}.{1}.xml", mainModuleNumber, subModuleNumber);
        }

        internal void AddResourcePath(string resourcePath)
        {
            lock (modules)
            {
                if (!string.IsNullOrEmpty(resourcePath) && !resourcePaths.Contains(resourcePath, StringComparer.OrdinalIgnoreCase))
                {
                    resourcePaths.Add(resourcePath);
                    // Modules not found before may be found in the new path.
                    foreach (var key in modules.Where(m => m.Value.Count == 0).Select(m => m.Key).ToList())
                    {
                        modules.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// The entry of the message, or null when no catalog holds it.
        /// </summary>
        internal MessageCatalogEntry Find(int mainModuleNumber, int subModuleNumber, int messageCode)
        {
            Dictionary<int, MessageCatalogEntry> entries;
            lock (modules)
            {
                var key = Tuple.Create(mainModuleNumber, subModuleNumber);
                if (!modules.TryGetValue(key, out entries))
                {
                    modules[key] = entries = Load(mainModuleNumber, subModuleNumber);
                }
            }
            return entries.TryGetValue(messageCode, out var entry) ? entry : null;
        }

        private Dictionary<int, MessageCatalogEntry> Load(int mainModuleNumber, int subModuleNumber)
        {
            var entries = new Dictionary<int, MessageCatalogEntry>();
            string fileName = GetFileName(mainModuleNumber, subModuleNumber);
            var paths = resourcePaths.Concat(new[] { Path.GetDirectoryName(typeof(MessageCatalog).Assembly.Location) });
            string file = paths.Select(p => Path.Combine(p, fileName)).FirstOrDefault(File.Exists);
            if (file != null)
            {
                foreach (var message in XDocument.Load(file).Root.Elements("Message"))
                {
                    entries[(int)message.Attribute("Code")] = new MessageCatalogEntry
                    {
                        Text = message.Value,
                        Title = (string)message.Attribute("Title"),
                        Category = (string)message.Attribute("Category"),
                        HelpFile = (string)message.Attribute("HelpFile")
                    };
                }
            }
            return entries;
        }
    }
}
