using System;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication;

namespace torneTec.Common.Help.HelpAbsLayerViewers.Interfaces
{
    /// <summary>
    /// Local socket endpoint of the viewer that raises events when it is ready and when a help
    /// request arrives.
    /// </summary>
    internal interface IHelpRequestHost
    {
        event EventHandler OnReceiveReady;

        event EventHandler<ReceivedDataEventArgs> OnReceivedData;

        /// <summary>
        /// Set this before StartListening so the listener binds to the intended port.
        /// </summary>
        int Port { get; set; }

        void Initialize();

        /// <summary>
        /// Blocks the calling thread for the listener's lifetime.
        /// </summary>
        void StartListening();
    }
}
