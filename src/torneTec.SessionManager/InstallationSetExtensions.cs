using System;
using System.IO;
using System.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Questions about the versions and products of installation sets. A product is found by its unique name
    /// (TargetLink <c>tl_base</c>, its blockset <c>tl_blockset</c>, Model Compare <c>ModelCompare</c>, as 046's classic integrators name them);
    /// a set's own version is its Version.
    /// </summary>
    public static class InstallationSetExtensions
    {
        public static bool ContainsTargetLink(this IInstallationSet set) => Find(set, "tl_base") != null;

        public static bool ContainsTargetLinkBS(this IInstallationSet set) => Find(set, "tl_blockset") != null;

        public static bool ContainsModelCompare(this IInstallationSet set) => Find(set, "ModelCompare") != null;

        /// <summary>The set holds Model Compare before 2.2.</summary>
        public static bool IsMOCLess22(this IInstallationSet set) => ProductLess(set, "ModelCompare", 2, 2);

        /// <summary>The set holds TargetLink before 3.3.</summary>
        public static bool IsTLLess33(this IInstallationSet set) => ProductLess(set, "tl_base", 3, 3);

        public static bool IsRCPAndHILLess72(this IInstallationSet set) => Less(set.MajorVersion, set.MinorVersion, 7, 2);

        public static bool IsRCPAndHILGreaterEqual72(this IInstallationSet set) => set.Type == InstallationSetKind.RcpAndHil && !set.IsRCPAndHILLess72();

        public static bool IsPyExtLess12(this IInstallationSet set) => Less(set.MajorVersion, set.MinorVersion, 1, 2);

        public static bool IsAUDLess35(this IInstallationSet set) => Less(set.MajorVersion, set.MinorVersion, 3, 5);

        public static bool IsSynectLess13(this IInstallationSet set) => Less(set.MajorVersion, set.MinorVersion, 1, 3);

        private static IProduct Find(IInstallationSet set, string uniqueName)
        {
            return set.Products.FirstOrDefault(product => string.Equals(product.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase));
        }

        private static bool ProductLess(IInstallationSet set, string uniqueName, int major, int minor)
        {
            IProduct product = Find(set, uniqueName);
            return product != null && Less(product.MajorVersion, product.MinorVersion, major, minor);
        }

        private static bool Less(int major, int minor, int thanMajor, int thanMinor)
        {
            return major < thanMajor || (major == thanMajor && minor < thanMinor);
        }
    }

    /// <summary>
    /// Folders of the product on this machine.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The product's folder in the common application data (see <see cref="InstallationSetServer.CommonApplicationDataFolder"/>).
        /// </summary>
        public static string ProgramDataTornetecFolder => Path.Combine(InstallationSetServer.CommonApplicationDataFolder, "torneTec");
    }
}
