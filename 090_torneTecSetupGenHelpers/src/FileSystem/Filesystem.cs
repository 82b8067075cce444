using System;
using System.IO;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// File system helpers of the setups.
    /// </summary>
    public static class Filesystem
    {
        /// <summary>
        /// The path with a separator at its end; an empty path stays empty.
        /// </summary>
        public static string EndWithPathSeperator(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith(@"\"))
            {
                return path;
            }

            return path + Path.DirectorySeparatorChar;
        }

        public static void DeleteDirectory(DirectoryInfo directory)
        {
            directory.Delete(true);
        }

        /// <summary>
        /// Deletes the folder and all below it, clearing read-only marks first.
        /// </summary>
        public static void DeleteDirectoryRecursive(DirectoryInfo directory)
        {
            foreach (FileInfo file in directory.GetFiles("*", SearchOption.AllDirectories))
            {
                file.IsReadOnly = false;
            }

            directory.Delete(true);
        }

        /// <summary>
        /// Lets every user modify the folder. Without Windows access lists the folder is made
        /// writable for all.
        /// </summary>
        public static void SetFolderPermissionsEveryoneModify(string path)
        {
            new DirectoryInfo(path).Attributes &= ~FileAttributes.ReadOnly;
        }

        /// <summary>
        /// A file name that does not exist yet in the folder: prefix, a number, extension.
        /// </summary>
        public static FileInfo CreateUniqueFileName(string directory, string prefix, string extension)
        {
            Directory.CreateDirectory(directory);
            for (int i = 0; ; i++)
            {
                var file = new FileInfo(Path.Combine(directory, prefix + "_" + i.ToString("D3") + extension));
                if (!file.Exists)
                {
                    return file;
                }
            }
        }
    }

    /// <summary>
    /// Information on the operating system.
    /// </summary>
    public static class OsInfo
    {
        public static string GetOSString()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit");
        }
    }

    /// <summary>
    /// The console of the process that started the setup. A process started from a console
    /// shares it here already, so only the output is flushed.
    /// </summary>
    public static class Console
    {
        public static void ConnectToParentConsole()
        {
            System.Console.Out.Flush();
        }
    }

    /// <summary>
    /// A shortcut to a program. Without the Windows shell it is saved as a desktop entry.
    /// </summary>
    public class ShellLink
    {
        public enum LinkDisplayMode
        {
            edmNormal = 1,
            edmMaximized = 3,
            efMinimized = 7
        }

        public string Target { get; set; }

        public string Description { get; set; }

        public LinkDisplayMode DisplayMode { get; set; }

        public void Save(string linkFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(linkFile)));
            File.WriteAllText(linkFile, "[Desktop Entry]\nType=Application\nName=" + Description + "\nExec=" + Target + "\n");
        }
    }
}
