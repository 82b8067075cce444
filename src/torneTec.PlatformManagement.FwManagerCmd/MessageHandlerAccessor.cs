using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.FwManagerCmd.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Access to MessaheHandler component
    /// </summary>
    internal class MessageHandlerAccessor : IDisposable
    {
        /// <summary>
        /// Any failure while creating or configuring the handler is rethrown as
        /// MessageHandlerException, so callers only ever see that type; the original exception is
        /// not kept.
        /// </summary>
        internal MessageHandlerAccessor()
        {
            try
            {
                // Assigned here but not read anywhere else in this class.
                usCulture = new CultureInfo("en-US"); //This program should be operated with en-US culture info.
                MessageHandlerAdvancedFactory messageHandlerAdvancedFactory = new MessageHandlerAdvancedFactory();
                messageHandler = messageHandlerAdvancedFactory.CreateMessageHandlerAdvanced((int)MessageModules.CommandLineTools, (int)MessageSubmodules.CLTFwManager, FwManagerCmd.ProductName);
                messageHandler.ProductInfo.Logging = true;

                //logging to MessageHandler
                messageHandler.ProductInfo.MessageCreationMode = MessageCreateMode.LOG;
                messageHandler.ProductInfo.WriteProductLogHeader(FwManagerCmd.AssemblyInformation, true);

                //MessageHandler configure for saving memory
                messageHandler.ProductInfo.DisplayMode = DisplayMode.MODE_SHORT;

                //resource path setting for error code mapping 
                messageHandler.AddResourcePath(Application.StartupPath);
                // The handler is subscribed last, after logging is configured, but it prints
                // nothing until EnableMessageReceiving(true) is called, because
                // messageReceivingEnabled starts as false.
                messageHandler.MessagesSubmitted += new Action<IReadOnlyList<IMessage>>(OnNewMessageReceived);
            }
            catch
            {
                throw new MessageHandlerException();
            }
        }


        /// <summary>
        /// Sets the output level.
        /// </summary>
        /// <param name="outputLevel">The output level.</param>
        internal void SetOutputLevel(OutputLevel outputLevel)
        {
            this.outputLevel = outputLevel;
        }
        /// <summary>
        /// Writes to log and console.
        /// </summary>
        /// <param name="message">The message.</param>
        internal void WriteToLogAndConsole(BaseMessage message)
        {
            // The console line is written at every output level, including Quiet; the caller
            // decides whether the message should be shown. The empty line separates it from
            // earlier output.
            IMessage returningMessage = messageHandler.SubmitMessage(message);

            //write to console without checking outputlevel because message is already checked
            Console.WriteLine("");
            Console.WriteLine(returningMessage.GetMessageText());
        }

        /// <summary>
        /// Submits the message, so it is logged like any other, and returns the text instead of
        /// printing it.
        /// </summary>
        internal string MToS(BaseMessage message)
        {
            IMessage returningMessage = messageHandler.SubmitMessage(message);
            return returningMessage.GetMessageText();
        }

        /// <summary>
        /// Gets the severity for custom output level.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="OutputNothingException">
        /// When outputLevel is Quiet mode (i.e., OutputNothing), it throws OutputNothingException
        /// due to the fact that console output is not need.
        /// </exception>
        private Severity GetSeverityForCustomOutputLevel()
        {
            // Minimum severity shown per level: 1 and 2 show ERROR and above, 3 and 4 show WARNING
            // and above, 5 uses the zero value of Severity, and any unlisted level falls back to
            // WARNING. Quiet has no threshold and throws instead.
            switch (this.outputLevel)
            {
                case OutputLevel.OL_0_Quiet: throw new OutputNothingException();
                case OutputLevel.OL_1_Error:
                case OutputLevel.OL_2_Error_ChkError:
                    return Severity.ERROR;
                case OutputLevel.OL_3_Error_ChkError_Warning:
                case OutputLevel.OL_4_Error_ChkError_Warning_PlatformInfo:
                    return Severity.WARNING;
                case OutputLevel.OL_5_All:
                    return default(Severity);
                default: return Severity.WARNING;
            }
        }

        /// <summary>
        /// Writes to log.
        /// </summary>
        /// <param name="message">The message.</param>
        internal void WriteToLog(BaseMessage message)
        {
            messageHandler.SubmitMessage(message);
        }

        private void OnNewMessageReceived(IReadOnlyList<IMessage> messages)
        {
            if (!messageReceivingEnabled)
            {
                return;
            }

            // The check-error flag latches: once set it stays true for the life of this object.
            // Messages at FATAL_ERROR and above never set it.
            foreach (var message in messages)
            {
                // When 1st error message is checked by the "checkError" mechanism, set flag errorByCheckErrorMechanism.
                if (!errorByCheckErrorMechanism && checkErrorDetectionOn && message.Severity >= Severity.ERROR && message.Severity < Severity.FATAL_ERROR)
                {
                    errorByCheckErrorMechanism = true;
                }
                // Messages tagged with the string "CheckErrorMessage" skip the severity filter and
                // are printed from level 2 upward.
                if (message.Tag?.Data != null && message.Tag.Data.GetType() == typeof(string) && (string)message.Tag.Data == "CheckErrorMessage")
                {
                    // Write only when detail error flag is wantedly set.
                    if (outputLevel >= OutputLevel.OL_2_Error_ChkError)
                    {
                        Console.WriteLine(message.GetMessageText());
                    }
                }
                else if (outputLevel > 0 && message.Severity >= GetSeverityForCustomOutputLevel() && message.Severity < Severity.FATAL_ERROR)
                {
                    // Because outputLevel > 0 is tested first, Quiet never reaches the throw in
                    // GetSeverityForCustomOutputLevel. FATAL_ERROR and above are never echoed on
                    // this path.
                    Console.WriteLine("FROM CMD: " + message.GetMessageText());
                }
            }
        }

        internal void CheckErrorDetectionEnabled(bool isEnabled)
        {
            checkErrorDetectionOn = isEnabled;
        }

        internal void EnableMessageReceiving(bool enabled)
        {
            messageReceivingEnabled = enabled;
        }

        internal bool CheckErrorDetectedAnyError()
        {
            return errorByCheckErrorMechanism;
        }

        #region Member Field

        bool disposed;
        CultureInfo usCulture;
        /// <summary>
        /// Until SetOutputLevel is called, errors and warnings are shown.
        /// </summary>
        OutputLevel outputLevel = OutputLevel.OL_3_Error_ChkError_Warning;
        bool checkErrorDetectionOn = false;
        bool errorByCheckErrorMechanism = false;
        bool messageReceivingEnabled = false;

        IMessageHandlerAdvanced messageHandler;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this object according to the Dispose pattern
        /// <see cref="http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.100,printer).aspx#Y3118"/>
        /// </summary>
        public void Dispose()
        {
            // The disposed flag makes repeated Dispose calls a no-op, so the log terminator is
            // written only once.
            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                disposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by this object according to the Dispose pattern
        /// <see cref="http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.100,printer).aspx#Y3118"/>
        /// </summary>
        /// <param name="disposing">if true, releases managed resources only;
        /// if false, releases unmanaged resources only.</param>
        public void Dispose(bool disposing)
        {
            // When called from the finalizer (disposing false), nothing is released. The
            // terminator is written before the handler is destroyed, because the handler cannot be
            // used afterwards.
            if (disposing)
            {
                messageHandler.ProductInfo.WriteProductLogTerminator(FwManagerCmd.ProductName);
                messageHandler.DestroyMessageHandler();
                messageHandler = null;
            }
        }

        /// <summary>
        /// Release unmanaged resources
        /// </summary>
        ~MessageHandlerAccessor()
        {
            Dispose(false);
        }

        #endregion
    }
}
