/*
 * Exposes the installer options (FileInstaller reads the help-set path and action from them), two
 * logging switches and the file type, plus ValidateConfiguration, which returns a boolean.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Interfaces
{
    using CommandLine;

    using torneTec.Common.Help.HelpInstaller;
    using static torneTec.Common.Help.HelpInstaller.Arguments;
    using torneTec.Common.Help.HelpInstallerHandler.Properties;

    using static torneTec.Common.Help.HelpInstaller.FileTypeEnum;

    public interface IHelpInstallerConfigurator
    {
        HelpInstallerOptions HelpInstallerOptions { get; }

        bool EnabledLogging { get; }

        bool EnabledCobriliLogging { get; }

        FileTypes FileType { get; }

        bool ValidateConfiguration();
    }
}
