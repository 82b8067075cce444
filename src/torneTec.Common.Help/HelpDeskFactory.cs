using torneTec.Common.Help.HelpAbsLayerHelper;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help
{
    /// <summary>
    /// Creates the help desk access of a product; it throws a <see cref="HelpDeskException"/> when
    /// no help desk is installed.
    /// </summary>
    public static class HelpDeskFactory
    {
        public static IHelpDesk CreateHelpDeskAccess(string productName, uint majorVersion, uint minorVersion, string machineName, string userName)
        {
            ILogger logger = new FileLogger(CommunicationSettings.EnvVarLoggingSender, false);
            var pathManager = new PathManager(logger);
            pathManager.Initialize();

            if (!pathManager.Initialized)
            {
                throw new HelpDeskException("Unable to find the help desk installation.");
            }

            return new HelpDeskSender(logger, pathManager.PathToReceiver, productName, majorVersion, minorVersion, machineName, userName);
        }
    }
}
