using Microsoft.Win32;

namespace torneTec.SessionManager.Services
{
    /// <summary>
    /// Reads the 64-bit view of the registry, whatever the bitness of the process.
    /// </summary>
    public static class EnvironmentAccess64
    {
        /// <summary>
        /// Opens a key of the 64-bit view for reading; null when it does not exist.
        /// </summary>
        public static RegistryKey OpenRegistryKey(RegistryHive hive, string subKey)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                return baseKey.OpenSubKey(subKey);
            }
        }
    }
}
