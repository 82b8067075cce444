using System;
using WindowsInstaller;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// Windows Installer helpers: its version, its error texts and the source list.
    /// </summary>
    public static class Msi
    {
        public static MsiVersion GetMsiVersion()
        {
            return new MsiVersion(Installer.Version);
        }

        public static string MsiErrorMessage(uint errorCode)
        {
            return Installer.GetErrorMessage(errorCode);
        }

        public static uint MsiSourceListSetInfo(string productCode, string userSid, int context, int options, string property, string value)
        {
            return Installer.SourceListSetInfo(productCode, property, value);
        }
    }

    /// <summary>
    /// Reads properties of MSI files.
    /// </summary>
    public static class InternalMSIHelper
    {
        public static string GetMsiProductVersionProperty(string msiFile)
        {
            return Installer.OpenDatabase(msiFile).GetProperty("ProductVersion");
        }
    }
}
