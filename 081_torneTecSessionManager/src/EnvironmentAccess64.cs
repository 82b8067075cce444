using Microsoft.Win32;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Registry access through the 64-bit view, whatever the bitness of the process.
    /// </summary>
    internal static class EnvironmentAccess64
    {
        /// <summary>
        /// The key, opened for reading, or null when it does not exist.
        /// </summary>
        internal static RegistryKey OpenRegistryKey(RegistryHive hive, string subKeyPath)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                return baseKey.OpenSubKey(subKeyPath);
            }
        }
    }
}
