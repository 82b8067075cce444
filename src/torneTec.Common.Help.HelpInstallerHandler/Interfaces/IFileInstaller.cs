/*
 * Two steps: Initialize prepares and reports success, then Execute performs the file action.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Interfaces
{
    public interface IFileInstaller
    {
        bool Initialize();

        bool Execute();
    }
}
