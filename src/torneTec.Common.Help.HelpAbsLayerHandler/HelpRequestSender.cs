/*
 * Sends serialized help requests to the help viewer over the socket inherited from
 * AsyncSocketSender, after checking that the viewer has signalled it can receive.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpRequestSender : AsyncSocketSender, IHelpRequestSender
    {
        public HelpRequestSender(ILogger logger)
            : base(logger)
        {
            this.Logger = logger;
        }

        private ILogger Logger { get; }

        public bool ReadyToSend
        {
            get { return this.IsReadyToSend(); }
        }

        /// <summary>
        /// The explicit interface implementation makes the interface's Port read and write the base
        /// sender's port.
        /// </summary>
        int IHelpRequestSender.Port
        {
            get { return base.Port; }
            set { base.Port = value; }
        }

        public void Send(string protocol)
        {
            this.SendToListener(protocol);
        }

        private bool IsReadyToSend()
        {
            try
            {
                // Each ReadyToSend access builds a new reader on the named ready signal, which
                // HelpViewer resets before starting the viewer, with a 20000 timeout argument. Any
                // exception yields false.
                SignalReader receiveReadyReader = new SignalReader(this.Logger, "{D9F22649-31AF-4F8A-ACBF-65C98146B2B7}", 20000);
                return receiveReadyReader.Read(true);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }

            return false;
        }
    }
}
