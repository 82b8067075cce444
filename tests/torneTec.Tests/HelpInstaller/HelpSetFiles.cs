using System;
using System.IO;
using System.IO.Compression;

namespace torneTec.Tests.HelpInstaller
{
    /// <summary>
    /// Makes help set archives in a temp folder: marker entries named like the ones a help set
    /// carries (id.externalid, release.release, language.language) beside one page.
    /// </summary>
    internal static class HelpSetFiles
    {
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "HelpInstaller-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Create(string folder, string fileName, params string[] entries)
        {
            var path = Path.Combine(folder, fileName);
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                    {
                        writer.Write("<html>help</html>");
                    }
                }
            }

            return path;
        }
    }
}
