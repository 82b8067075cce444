/*
 * Declares a listener on a settable port that raises OnReceiveReady and OnReceivedData, the latter
 * carrying ReceivedDataEventArgs; ProtocolHost implements it on top of AsyncSocketListener.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
    using System;

    public interface IProtocolHost
    {
        #region Events

        event EventHandler OnReceiveReady;

        event EventHandler<ReceivedDataEventArgs> OnReceivedData;

        #endregion

        #region Properties

        int Port { get; set; }

        #endregion

        #region Methods

        void Initialize();

        void StartListening();

        #endregion
    }
}
