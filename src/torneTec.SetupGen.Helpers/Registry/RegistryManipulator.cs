using System;
using Microsoft.Win32;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// The licence and installation set entries of the setups under HKLM\SOFTWARE\torneTec:
    /// the local licence storage and licence map, and the installation set information.
    /// </summary>
    public static class RegistryManipulator
    {
        public const string ProductKey = @"SOFTWARE\torneTec";

        /// <summary>
        /// Creates the local licence storage (LicenseStorage\Local, pointing to the licence
        /// folder of the common application data).
        /// </summary>
        public static void CreateLocalLicenseStorage()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductKey + @"\LicenseStorage\Local"))
                {
                    key.SetValue("Path", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "Licenses"));
                }
            }
            catch (Exception ex)
            {
                throw new RegistryManipulatorException("Can't create the local licence storage.", ex);
            }
        }

        public static void RemoveLicenseMap()
        {
            Remove(ProductKey + @"\LicenseMap");
        }

        public static void RemoveInstallationSetRegistryInfo()
        {
            Remove(ProductKey + @"\InstallationSet");
        }

        private static void Remove(string keyName)
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            }
            catch (Exception ex)
            {
                throw new RegistryManipulatorException("Can't remove <HKLM\\" + keyName + ">.", ex);
            }
        }
    }

    [Serializable]
    public class RegistryManipulatorException : Exception
    {
        public RegistryManipulatorException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
