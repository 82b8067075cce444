using System;
using System.IO;

namespace torneTec.SetupGen.Helpers
{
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
    /// shares it here already, so only the output is flushed. (Named ParentConsole: a type
    /// Console in this namespace would clash with System.Console where both are imported.)
    /// </summary>
    public static class ParentConsole
    {
        public static void ConnectToParentConsole()
        {
            Console.Out.Flush();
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
