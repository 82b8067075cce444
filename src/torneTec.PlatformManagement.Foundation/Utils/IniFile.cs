using System.Collections.Generic;
using System.IO;
using System.Text;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// An INI file: its path and its sections in order.
    /// </summary>
    public interface IIniFile
    {
        string Path { get; set; }

        IList<Section> Sections { get; }
    }

    /// <summary>
    /// An INI file held in memory until <see cref="IniFileWriter"/> writes it.
    /// </summary>
    public class IniFile : IIniFile
    {
        public IniFile(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public IList<Section> Sections { get; } = new List<Section>();

        public void AddSection(Section section)
        {
            Sections.Add(section);
        }
    }

    /// <summary>
    /// A section of an INI file: its name and its key=value lines in order (a key may repeat).
    /// </summary>
    public class Section
    {
        public Section(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IList<KeyValuePair<string, string>> Properties { get; } = new List<KeyValuePair<string, string>>();

        public void AddProperty(KeyValuePair<string, string> property)
        {
            Properties.Add(property);
        }
    }

    /// <summary>
    /// Writes an INI file to its path: "[Name]" per section, then "Key=Value" per line.
    /// </summary>
    public static class IniFileWriter
    {
        public static void Write(IIniFile iniFile, bool append)
        {
            var text = new StringBuilder();
            foreach (Section section in iniFile.Sections)
            {
                text.Append('[').Append(section.Name).Append("]\r\n");
                foreach (var property in section.Properties)
                {
                    text.Append(property.Key).Append('=').Append(property.Value).Append("\r\n");
                }
                text.Append("\r\n");
            }
            string folder = System.IO.Path.GetDirectoryName(iniFile.Path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            if (append)
            {
                File.AppendAllText(iniFile.Path, text.ToString());
            }
            else
            {
                File.WriteAllText(iniFile.Path, text.ToString());
            }
        }
    }
}
