using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An encrypted archive of a product, extracted into its target folder once unlocked.
    /// </summary>
    public interface IEncryptedArchive
    {
        string SourcePath { get; }

        string TargetFolderPath { get; }

        EncryptedArchiveState State { get; }
    }
}
