using System;
using System.IO;
using ProductFamily = torneTec.Common.CorePlatformManagement.Operations.Platform.ProductFamily;

namespace torneTec.Common.CorePlatformManagement.HWTopology.Helpers
{
    /// <summary>The real-time library of a product family, as the environment names it.</summary>
    public static class Environment
    {
        /// <summary>A real-time library: its folder and its version "major.minor.patch".</summary>
        public class RtlibVersion : Operations.Platform.RtlibVersion
        {
            private readonly string[] m_Parts;
            private readonly string m_Directory;

            internal RtlibVersion(string version, string directory)
            {
                m_Parts = (version + "..").Split('.');
                m_Directory = directory;
            }

            public override string Major => m_Parts[0];
            public override string Minor => m_Parts[1];
            public override string Patch => m_Parts[2];
            public override string Directory => m_Directory;
        }

        /// <summary>
        /// The library that the variable RTLIB_&lt;FAMILY&gt; names (its folder; the version is the text of
        /// its file Version.txt, or the folder's name). False where none is named or the folder is missing;
        /// with throwOnError such a miss throws.
        /// </summary>
        public static bool GetRtlibVersionFromEnvironment(ProductFamily family, bool throwOnError, out RtlibVersion version)
        {
            version = null;
            var directory = System.Environment.GetEnvironmentVariable("RTLIB_" + family.ToString().ToUpperInvariant());
            if (string.IsNullOrEmpty(directory) || !System.IO.Directory.Exists(directory))
            {
                if (throwOnError)
                {
                    throw new DirectoryNotFoundException("No real-time library of " + family + " is installed.");
                }
                return false;
            }
            var file = Path.Combine(directory, "Version.txt");
            version = new RtlibVersion(File.Exists(file) ? File.ReadAllText(file).Trim() : Path.GetFileName(directory.TrimEnd('/', '\\')), directory);
            return true;
        }
    }
}
