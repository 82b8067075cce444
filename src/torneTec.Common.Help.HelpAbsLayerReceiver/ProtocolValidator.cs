/*
 * Accepts a protocol string only if it is a well-formed absolute URI and logs an error otherwise.
 * A null Protocol logs a warning and returns false without reaching the URI check.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper.Logging;
    using Common.Help.HelpAbsLayerReceiver.Interfaces;
    using System;

    // Validate the given protocol
    public class ProtocolValidator : IProtocolValidator
    {
        public ProtocolValidator(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; }
        public string Protocol { get; set; }

        public bool Validate()
        {
            try
            {
                if (Protocol == null)
                {
                    Logger.Log(ReceiverSettings.ErrorNullArgument, MessageType.Warn);
                    return false;
                }

                var uriResult = Uri.IsWellFormedUriString(Protocol, UriKind.Absolute);
                if (uriResult)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
            // Reached both after a caught exception and after a malformed URI, so the
            // invalid-protocol message is logged in either case.
            Logger.Log(ReceiverSettings.ErrorInvalidProtocol, MessageType.Error);

            return false;
        }
    }
}
