using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager.Logging;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Finds the installation sets of this machine. They are recorded in
    /// <c>&lt;common application data&gt;\torneTec\InstallationSets\InstallationSets.xml</c>, one
    /// <c>InstallationSet</c> element each; the common application data folder is the one of the
    /// system unless the environment variable <c>TORNETEC_COMMONAPPDATA</c> names another.
    /// </summary>
    public class InstallationSetServer : ISessionManager
    {
        /// <summary>
        /// The environment variable that points the common application data folder elsewhere.
        /// </summary>
        public const string CommonApplicationDataVariable = "TORNETEC_COMMONAPPDATA";

        private List<InstallationSet> installationSets = new List<InstallationSet>();

        private bool initialized;

        private List<Dongle> dongles = new List<Dongle>();

        /// <summary>
        /// Gets the common application data folder of this machine (or of the setting).
        /// </summary>
        public static string CommonApplicationDataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(CommonApplicationDataVariable);
                return string.IsNullOrEmpty(folder) ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : folder;
            }
        }

        /// <summary>
        /// Gets the file that records the installation sets.
        /// </summary>
        public static string InstallationSetsFilePath => Path.Combine(CommonApplicationDataFolder, "torneTec", "InstallationSets", "InstallationSets.xml");

        /// <summary>
        /// Gets the installation sets found by the last <see cref="Initialize()"/>.
        /// </summary>
        public IEnumerable<InstallationSet> InstallationSets => this.installationSets;

        IEnumerable<IInstallationSet> ISessionManager.InstallationSets => this.installationSets;

        public ILogging Logging => LogItemServer.Instance;

        public bool Initialize()
        {
            return this.Initialize(false);
        }

        /// <summary>
        /// Reads the installation sets file; without <paramref name="force"/> a second call keeps
        /// what was read. A missing file means no sets; an unreadable one is logged and gives none.
        /// </summary>
        public bool Initialize(bool force)
        {
            if (this.initialized && !force)
            {
                return true;
            }

            string path = InstallationSetsFilePath;
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Reading installation sets from '" + path + "'.", nameof(this.Initialize));
            try
            {
                this.installationSets = File.Exists(path)
                    ? XElement.Load(path).Elements("InstallationSet").Select(element => new InstallationSet(element) { Server = this }).ToList()
                    : new List<InstallationSet>();
                this.initialized = true;
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), this.installationSets.Count + " installation sets found.", nameof(this.Initialize));
                return true;
            }
            catch (Exception exception)
            {
                this.installationSets = new List<InstallationSet>();
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.Initialize));
                return false;
            }
        }

        /// <summary>
        /// Gets the set with the given root directory, or null.
        /// </summary>
        public InstallationSet GetInstallationSet(string rootDirectory)
        {
            return this.installationSets.FirstOrDefault(set => SamePath(set.RootDirectory, rootDirectory));
        }

        /// <summary>
        /// Gets the CodeMeter dongles found by the last <see cref="RefreshDongleInformation"/>.
        /// </summary>
        public IEnumerable<Dongle> Dongles => this.dongles;

        IEnumerable<IDongle> ISessionManager.Dongles => this.dongles;

        /// <summary>
        /// Looks for the CodeMeter dongles connected to this machine.
        /// </summary>
        public void RefreshDongleInformation()
        {
            this.dongles = Licensing.CmContainer.GetLocalDongles().Select(container => new Dongle(container.BoxMask, container.SerialNumber)).ToList();
        }

        /// <summary>
        /// Rereads the licence information of the dongles, which is read with them.
        /// </summary>
        public void RefreshLicenseInformation()
        {
            this.RefreshDongleInformation();
        }

        internal static bool SamePath(string first, string second)
        {
            return string.Equals(NormalizePath(first), NormalizePath(second), StringComparison.OrdinalIgnoreCase);
        }

        private static string NormalizePath(string path)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : path.Replace('\\', '/').TrimEnd('/');
        }
    }
}
