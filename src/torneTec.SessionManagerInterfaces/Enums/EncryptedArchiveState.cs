using System;

namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>
    /// The state of an encrypted archive; the flags combine.
    /// </summary>
    [Flags]
    public enum EncryptedArchiveState
    {
        None = 0,

        /// <summary>The component of the archive is installed.</summary>
        Installed = 1,

        /// <summary>The archive has been extracted.</summary>
        Extracted = 2,

        /// <summary>The installed component and the extracted version are the same.</summary>
        ComponentAndExtractedVersionEqual = 4,

        /// <summary>The installed files are the same as those in the archive.</summary>
        SameAsArchive = 8,

        /// <summary>The installed files have not changed since the archive was unlocked.</summary>
        UnchangedSinceUnlock = 16,

        /// <summary>The extracted files are in sync with the archive.</summary>
        InSync = 32
    }
}
