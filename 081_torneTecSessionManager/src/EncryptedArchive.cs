using System;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// An encrypted archive of a product: <c>&lt;EncryptedArchive SourcePath= TargetFolderPath= State= RequiredToStart=&gt;</c>.
    /// </summary>
    public class EncryptedArchive : IEncryptedArchive
    {
        internal EncryptedArchive(XElement element)
        {
            this.SourcePath = InstallationSet.Attribute(element, "SourcePath");
            this.TargetFolderPath = InstallationSet.Attribute(element, "TargetFolderPath");
            this.RequiredToStart = InstallationSet.Flag(element, "RequiredToStart");
            string state = InstallationSet.Attribute(element, "State");
            this.State = state == null ? EncryptedArchiveState.None : (EncryptedArchiveState)Enum.Parse(typeof(EncryptedArchiveState), state, true);
        }

        public string SourcePath { get; }

        public string TargetFolderPath { get; }

        public EncryptedArchiveState State { get; }

        /// <summary>
        /// Gets a value indicating whether the product needs the archive extracted to start.
        /// </summary>
        public bool RequiredToStart { get; }
    }
}
