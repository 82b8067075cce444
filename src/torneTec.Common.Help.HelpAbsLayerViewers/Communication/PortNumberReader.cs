using System;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerViewers.Communication
{
    /// <summary>
    /// Reads the port to listen on from the command line, where the Handler puts it as the only
    /// argument.
    /// </summary>
    internal class PortNumberReader
    {
        public PortNumberReader(ILogger logger)
        {
            this.Logger = logger;
        }

        private ILogger Logger { get; }

        public string[] CommandLineArguments { get; set; }

        /// <summary>
        /// A missing or unreadable port gives the default port from Handler to viewer.
        /// </summary>
        public int Read()
        {
            if (this.CommandLineArguments != null && this.CommandLineArguments.Length == 1
                && int.TryParse(this.CommandLineArguments[0], out int port) && port > 0)
            {
                this.Logger.Log("port: " + port);
                return port;
            }

            this.Logger.Log($"Unable to read port from command line. Using default port: {CommunicationSettings.DefaultPortNumberHandlerToViewer}", MessageType.Warning);
            return CommunicationSettings.DefaultPortNumberHandlerToViewer;
        }
    }
}
