/*
 * Checks that the receiver got exactly one non-empty command-line argument. It logs a warning and
 * returns false at the first check that fails. Arguments must be assigned before Validate is
 * called, and any exception is logged as an error and also yields false.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper.Logging;
    using Common.Help.HelpAbsLayerReceiver.Interfaces;
    using System;

    public class ArgumentValidator : IArgumentValidator
    {
        public ArgumentValidator(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; }
        public string[] Arguments { get; set; }

        public bool Validate()
        {
            try
            {

                if (Arguments == null)
                {
                    Logger.Log(ReceiverSettings.ErrorNullArgument, MessageType.Warn);
                    return false;
                }

                // Example: arguments {"a","b"} fail here with the wrong-count message, and so does
                // an empty array, since a Length of 0 is not 1.
                if (Arguments.Length != 1)
                {
                    Logger.Log(ReceiverSettings.ErrorWrongArgumentCount, MessageType.Warn);
                    return false;
                }

                if (Arguments[0] == null)
                {
                    Logger.Log(ReceiverSettings.ErrorNullArgument, MessageType.Warn);
                    return false;
                }

                // A null element was already handled above, so in practice only "" reaches this
                // branch.
                if (string.IsNullOrEmpty(Arguments[0]))
                {
                    Logger.Log(ReceiverSettings.ErrorEmptyArgument, MessageType.Warn);
                    return false;
                }

                return true;


            }
            catch (Exception ex) {
                Logger.Log(ex, MessageType.Error);
            }

            return false;
        }

    }
}
