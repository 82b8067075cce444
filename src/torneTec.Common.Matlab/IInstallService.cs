using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Common.Matlab
{
    /// <summary>
    /// One MATLAB installation, read from its root folder.
    /// </summary>
    public interface IInstallService
    {
        string MatlabRootFullPath { get; }

        /// <summary>Gets the version as "major.minor", e.g. "9.14".</summary>
        string MatlabVersionShort { get; }

        /// <summary>Gets the version as recorded, e.g. "9.14.0.2206163".</summary>
        string MatlabVersionNormal { get; }

        /// <summary>Gets the release, e.g. "R2023a".</summary>
        string MatlabRelease { get; }

        bool IsNative64Bit { get; }

        /// <summary>Gets a value indicating whether the installation was found on this machine (not added by the user).</summary>
        bool IsLocalInstallation { get; }

        bool IsDSMatlabHookInstalled { get; }

        bool VerifyMatlabInstallation();
    }

    /// <summary>
    /// A MATLAB installation is a folder with <c>VersionInfo.xml</c> (<c>&lt;version&gt;</c>,
    /// <c>&lt;release&gt;</c>) and the folder <c>bin</c>; 64-bit when <c>bin/win64</c> or
    /// <c>bin/glnxa64</c> is there. The torneTec hook is a block of lines in its
    /// <c>toolbox/local/startup.m</c>, between <see cref="HookBegin"/> and <see cref="HookEnd"/>.
    /// </summary>
    internal class InstallService : IInstallService
    {
        internal const string HookBegin = "% torneTec MATLAB integration: begin";

        internal const string HookEnd = "% torneTec MATLAB integration: end";

        private InstallService(string root, XElement versionInfo, bool isLocal)
        {
            this.MatlabRootFullPath = Path.GetFullPath(root);
            this.MatlabVersionNormal = ((string)versionInfo.Element("version") ?? string.Empty).Trim();
            this.MatlabRelease = ((string)versionInfo.Element("release") ?? string.Empty).Trim();
            this.MatlabVersionShort = string.Join(".", this.MatlabVersionNormal.Split('.').Take(2));
            this.IsNative64Bit = Directory.Exists(Path.Combine(root, "bin", "win64")) || Directory.Exists(Path.Combine(root, "bin", "glnxa64"));
            this.IsLocalInstallation = isLocal;
        }

        public string MatlabRootFullPath { get; }

        public string MatlabVersionShort { get; }

        public string MatlabVersionNormal { get; }

        public string MatlabRelease { get; }

        public bool IsNative64Bit { get; }

        public bool IsLocalInstallation { get; }

        internal string StartupFilePath => Path.Combine(this.MatlabRootFullPath, "toolbox", "local", "startup.m");

        public bool IsDSMatlabHookInstalled => File.Exists(this.StartupFilePath) && File.ReadAllLines(this.StartupFilePath).Contains(HookBegin);

        public bool VerifyMatlabInstallation()
        {
            return MatlabQuery.IsValidVersionText(this.MatlabVersionNormal) && this.MatlabRelease.Length > 0
                && Directory.Exists(Path.Combine(this.MatlabRootFullPath, "bin"));
        }

        /// <summary>
        /// Reads the installation of the folder; null where the folder holds none.
        /// </summary>
        internal static InstallService Create(string root, bool isLocal)
        {
            try
            {
                string versionInfo = string.IsNullOrEmpty(root) ? null : Path.Combine(root, "VersionInfo.xml");
                return versionInfo != null && File.Exists(versionInfo) ? new InstallService(root, XElement.Load(versionInfo), isLocal) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
