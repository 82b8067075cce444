using System;
using System.Globalization;
using System.Linq;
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
    /// A version "major.minor.build[.revision]"; missing parts count as 0.
    /// </summary>
    public class MsiVersion : IComparable<MsiVersion>
    {
        private readonly int[] parts;

        public MsiVersion(string version)
        {
            parts = (version ?? string.Empty).Split('.').Select(p => int.Parse(p.Trim(), CultureInfo.InvariantCulture))
                                             .Concat(new int[4]).Take(4).ToArray();
        }

        public int MajorVersion => parts[0];

        public int MinorVersion => parts[1];

        public int BuildVersion => parts[2];

        public int CompareTo(MsiVersion other)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] != other.parts[i])
                {
                    return parts[i].CompareTo(other.parts[i]);
                }
            }

            return 0;
        }

        public static bool operator >(MsiVersion a, MsiVersion b) => a.CompareTo(b) > 0;

        public static bool operator <(MsiVersion a, MsiVersion b) => a.CompareTo(b) < 0;

        public override string ToString() => string.Join(".", parts.Take(3)) + (0 != parts[3] ? "." + parts[3] : string.Empty);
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
