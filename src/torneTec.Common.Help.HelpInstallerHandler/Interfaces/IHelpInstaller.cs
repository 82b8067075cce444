/*
 * Contract for an installer with an initialize step, a boolean Execute result, and settable
 * configurator and logger properties.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Interfaces
{
    using torneTec.Common.Help.HelpInstaller;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public interface IHelpInstaller
    {
        void Initialize();

        bool Execute();

        IHelpInstallerConfigurator HelpInstallerConfigurator { get; set; }

        ILogger Logger { get; set; }
    }
}
