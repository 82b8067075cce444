/*
 * Master helpset version and force-install flag, shared between reader and validator.
 */
namespace torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces
{
    public interface IMasterHelpsetMetaData
    {
        MasterHelpsetVersion Version { get; set; }
        bool IgnoreVersion { get; set; }
    }
}
