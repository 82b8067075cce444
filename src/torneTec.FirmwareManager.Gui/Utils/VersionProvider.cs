using System;
using System.Diagnostics;
using System.Reflection;

namespace torneTec.FirmwareManager.Gui.Utils
{
    /// <summary>
    /// The Firmware Manager's version, read from its assembly.
    /// </summary>
    public static class VersionProvider
    {
        private static Assembly Assembly
        {
            get { return typeof(VersionProvider).Assembly; }
        }

        /// <summary>
        /// The file version information of the assembly; throws where the assembly has none.
        /// </summary>
        public static FileVersionInfo GetAssemblyInformation()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.Location);
            if (string.IsNullOrEmpty(info.FileVersion))
            {
                throw new InvalidOperationException(string.Format("The assembly {0} holds no version information.", Assembly.Location));
            }
            return info;
        }

        public static string GetAssemblyVersion()
        {
            return Assembly.GetName().Version.ToString();
        }

        public static int GetAssemblyMajorVersion()
        {
            return Assembly.GetName().Version.Major;
        }

        public static int GetAssemblyMinorVersion()
        {
            return Assembly.GetName().Version.Minor;
        }
    }
}
