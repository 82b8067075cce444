using System;
using System.Linq;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// A Windows Installer version: up to four dot-separated numbers, compared number by number
    /// (missing parts count as 0).
    /// </summary>
    public class MsiVersion : IComparable<MsiVersion>
    {
        private readonly int[] parts;

        public MsiVersion(string version)
        {
            parts = (version ?? string.Empty).Split('.').Select(p => int.TryParse(p.Trim(), out int n) ? n : 0).Concat(new int[4]).Take(4).ToArray();
        }

        public int MajorVersion => parts[0];

        public int MinorVersion => parts[1];

        public int CompareTo(MsiVersion other)
        {
            for (int i = 0; i < 4; i++)
            {
                int c = parts[i].CompareTo(other.parts[i]);
                if (c != 0)
                {
                    return c;
                }
            }

            return 0;
        }

        public static bool operator >(MsiVersion a, MsiVersion b) => a.CompareTo(b) > 0;

        public static bool operator <(MsiVersion a, MsiVersion b) => a.CompareTo(b) < 0;

        public static bool operator >=(MsiVersion a, MsiVersion b) => a.CompareTo(b) >= 0;

        public static bool operator <=(MsiVersion a, MsiVersion b) => a.CompareTo(b) <= 0;

        public override string ToString() => string.Join(".", parts);
    }

    /// <summary>
    /// Asks the Windows Installer about installed products.
    /// </summary>
    public class MsiHelper
    {
        public static MsiHelper InternalMsiHelper { get; } = new MsiHelper();

        /// <summary>
        /// The installed version of the product, or an empty string when it isn't installed.
        /// </summary>
        public string GetInstalledProductVersion(string msiProductCode)
        {
            if (string.IsNullOrEmpty(msiProductCode))
            {
                return string.Empty;
            }

            string version;
            return WindowsInstaller.Installer.GetProductInfo(msiProductCode, "VersionString", out version) == WindowsInstaller.Installer.Success ? version : string.Empty;
        }
    }
}
