/*
 * Reader contract: call Read, then query Valid for the outcome.
 */
namespace torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces
{
    public interface IFileTypeReader
    {
        bool Valid { get; }
        void Read();
    }
}
