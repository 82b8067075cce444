/*
 * Metadata reader contract: call Read first, then check Valid.
 */
namespace torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces
{
    public interface IHelpFileMetaDataReader
    {
        bool Valid { get; }
        void Read();
    }
}
