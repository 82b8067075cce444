using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.InstallationSetArchive;
using torneTec.SessionManager.Logging;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// An encrypted archive of a product: <c>&lt;EncryptedArchive SourcePath= TargetFolderPath= State= RequiredToStart=&gt;</c>.
    /// The recorded state holds until <see cref="Refresh(bool)"/> takes it from the archive and its extraction log.
    /// </summary>
    public class EncryptedArchive : IEncryptedArchive
    {
        private readonly Product product;

        internal EncryptedArchive(Product product, XElement element)
        {
            this.product = product;
            this.SourcePath = InstallationSet.Attribute(element, "SourcePath");
            this.TargetFolderPath = InstallationSet.Attribute(element, "TargetFolderPath");
            this.RequiredToStart = InstallationSet.Flag(element, "RequiredToStart");
            string state = InstallationSet.Attribute(element, "State");
            this.State = state == null ? EncryptedArchiveState.None : (EncryptedArchiveState)Enum.Parse(typeof(EncryptedArchiveState), state, true);
        }

        public string SourcePath { get; }

        public string TargetFolderPath { get; }

        public EncryptedArchiveState State { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the product needs the archive extracted to start.
        /// </summary>
        public bool RequiredToStart { get; }

        /// <summary>
        /// Checks again whether the archive is installed; with <paramref name="readLog"/> the
        /// extraction flags are taken from its extraction log too, else they stay.
        /// </summary>
        public void Refresh(bool readLog)
        {
            this.Refresh(readLog ? Initializer.FactorInstallationSetArchives(this.product.InstallationSet, LogItemServer.Instance) : null, readLog);
        }

        internal void Refresh(IInstallationSetArchives setArchives, bool readLog)
        {
            EncryptedArchiveState state = this.State & ~EncryptedArchiveState.Installed;
            if (readLog)
            {
                IArchive archive = setArchives.AllArchives(FilterCollection.CreateArchiveSourcePathFilter(this.SourcePath)).FirstOrDefault();
                state = EncryptedArchiveState.None;
                if (archive != null && archive.ExtractionState.IsExtracted())
                {
                    state |= EncryptedArchiveState.Extracted;
                    if (!archive.IsOutOfDate())
                    {
                        state |= EncryptedArchiveState.ComponentAndExtractedVersionEqual | EncryptedArchiveState.SameAsArchive;
                    }

                    if (archive.ExtractionState.ExtractedFiles.All(File.Exists))
                    {
                        state |= EncryptedArchiveState.UnchangedSinceUnlock;
                    }
                }
            }

            if (File.Exists(this.SourcePath))
            {
                state |= EncryptedArchiveState.Installed;
            }

            const EncryptedArchiveState inSync = EncryptedArchiveState.Installed | EncryptedArchiveState.SameAsArchive | EncryptedArchiveState.UnchangedSinceUnlock;
            this.State = (state & inSync) == inSync ? state | EncryptedArchiveState.InSync : state & ~EncryptedArchiveState.InSync;
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"State of '{this.SourcePath}': {this.State}.", nameof(this.Refresh));
        }
    }
}
