/*
 * Sends the protocol string to the handler over a socket, with the transport coming from
 * AsyncSocketSender. ReadyToSend blocks on a named signal and resets that signal after reading it.
 * Port is forwarded to the base class and must be set before Send is called.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper.Communication;
    using Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
    using Common.Help.HelpAbsLayerHelper.Logging;
    using Common.Help.HelpAbsLayerReceiver.Interfaces;
    using System;

    class ProtocolSender : AsyncSocketSender, IProtocolSender
    {
        public ProtocolSender(ILogger logger) : base(logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; }
        public bool ReadyToSend => IsReadyToSend();

        /// <summary>
        /// This explicit implementation maps the interface's Port onto the base class property, so
        /// both refer to the same value.
        /// </summary>
        int IProtocolSender.Port
        {
            get => base.Port;
            set => base.Port = value;
        }

        public void Send(string protocol)
        {
            SendToListener(protocol);
        }

        private bool IsReadyToSend()
        {
            try
            {
                var signal = new SignalReader(Logger, "{655BCCE8-2C37-493D-A42E-54DD47C4F189}", 20000);
                // The 20000 timeout passed here is twice the one HandlerProcessManager uses when
                // it waits for the handler's start signal.
                var portNamedEvenSuccess = signal.Read(true); // Read and reset
                return portNamedEvenSuccess;
            }
            catch (Exception e)
            {
                Logger.Log(e, MessageType.Error);
            }

            return false;
        }
    }

}
