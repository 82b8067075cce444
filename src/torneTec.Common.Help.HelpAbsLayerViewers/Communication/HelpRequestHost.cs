using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpAbsLayerViewers.Interfaces;

namespace torneTec.Common.Help.HelpAbsLayerViewers.Communication
{
    /// <summary>
    /// The socket listener that takes the Handler's help requests; its events and port are the
    /// base listener's.
    /// </summary>
    internal class HelpRequestHost : AsyncSocketListener, IHelpRequestHost
    {
        public HelpRequestHost(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Sets the message the base listener reports when it starts listening.
        /// </summary>
        public void Initialize()
        {
            this.ListeningMessage = CommunicationSettings.MessageViewerListening;
        }
    }
}
