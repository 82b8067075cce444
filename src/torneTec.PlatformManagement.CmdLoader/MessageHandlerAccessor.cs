using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using Messages = torneTec.PlatformManagement.CmdLoader.Messages;

namespace torneTec.PlatformManagement.CmdLoader
{
    /// <summary>
    /// This class is used to call from any part of the CmdLoader application and hide
    /// all needed parts for the connection to the MessageHandler and hold all needed variables.
    /// </summary>
    internal class MessageHandlerAccessor : IDisposable
    {
        private bool disposed = false;

        // initialized by the constructor (AdvancedMessageHandler)
        private IMessageHandlerAdvanced messageHandler = null;

        // name of the loaded module - set by parsed call parameters
        private List<string> moduleNames = new List<string>();

        /// <summary>
        /// Sets the default output level before the message handler exists, so console filtering
        /// works even if later setup steps fail.
        /// </summary>
        internal MessageHandlerAccessor()
        {
            // by default: set outputLevel to 3 (=catches error, chkError, warning - only)
            this.OutputLevel = OutputLevel.OL_3_Error_ChkError_Warning;

            MessageHandlerAdvancedFactory factory = new MessageHandlerAdvancedFactory();
            // These must match the main and sub module numbers used by every
            // CmdLoader message class, or OnNewMessageReceived would echo this tool's own messages
            // a second time.
            messageHandler = factory.CreateMessageHandlerAdvanced(
                CmdLoaderConstants.MAIN_MODULE_NUMBER,
                CmdLoaderConstants.SUB_MODULE_NUMBER,
                CmdLoader.ProductName
                );

            // initialize global settings
            EnvironmentAccessor environmentAccessor = new EnvironmentAccessor();
            // Global settings are read before the log directory and product log header are set, so
            // these later steps use the configured values.
            messageHandler.ProductInfo.ReadConfiguration(environmentAccessor.ReadSettingsGlobal);
            messageHandler.ProductInfo.SetLogFileDirectory(environmentAccessor);

            // init MessageHandler... create the product log...
            messageHandler.ProductInfo.Logging = true;
            messageHandler.ProductInfo.ProductName = CmdLoader.ProductName;
            messageHandler.ProductInfo.MessageCreationMode = MessageCreateMode.FullMessageCreation;
            // The header is written only after logging is turned on and the product name is set,
            // so the header lands in this product's log.
            messageHandler.ProductInfo.WriteProductLogHeader(CmdLoader.AssemblyInformation, true);
            messageHandler.ProductInfo.DisplayMode = DisplayMode.DialogsOnly;

            // adding this path will not affect any application that has already been started (as documented)
            messageHandler.AddResourcePath(environmentAccessor.ExecutablePath);

            // prepare listening for events from MessageHandler
            messageHandler.MessagesSubmitted += OnNewMessageReceived;
        }

        /// <summary>
        /// Sets a filter on all messages from the MessageHandler. In case the Message is not from one of the given modules,
        /// its is NOT written to the command line. Esp. needed for OPEN/SELECT function to avoid output from "SELECT"
        /// </summary>
        /// <param name="moduleNames">prefix of the messages you want to have displayed. "" for no filtering</param>
        internal void SetModuleNameFilter(string[] moduleNames)
        {
            // A null or empty array leaves the previous filter unchanged; it does not clear it.
            if (moduleNames != null && moduleNames.Length > 0)
            {
                this.moduleNames = new List<string>(moduleNames);
            }
        }

        /// <summary>
        /// This interpretation of outputLevel is needed to comply with full functionality of all previous versions.
        /// In versions before 2023A hte enum was not existing. Instead -outputLevel was passed as integer and interpreted
        /// immediately (i.e. even before the command atually was executed). 
        /// </summary>
        internal OutputLevel OutputLevel { get; set; }

        /// <summary>
        /// Submit Message to MessageHanlder and immediately plot to console,
        /// Severity-Result and -DialogMessageText are sent according to OutputLevel.
        /// </summary>
        /// <param name="message">The message to submit</param>
        internal void WriteToLogAndConsole(BaseMessage message)
        {
            // The message is always submitted to the log, whatever the output level; only the
            // console echo is filtered.
            IMessage submittedMessage = messageHandler.SubmitMessage(message);

            // This check must stay before GetSeverityForCustomOutputLevel, which throws
            // OutputNothingException for quiet mode.
            if (OutputLevel != OutputLevel.OL_0_Quiet)
            {
                // Level 4 prints every own message regardless of severity, because it falls to the
                // default Warning threshold but is also matched by name here.
                if (message.Severity >= GetSeverityForCustomOutputLevel() ||
                    OutputLevel == OutputLevel.OL_4_Error_ChkError_Warning_CmdLoader)
                {
                    // The empty line separates each own message from preceding output on the
                    // console.
                    Console.WriteLine("");
                    Console.WriteLine(submittedMessage.GetMessageText());
                }
            }
        }

        /// <summary>
        /// Maps the output level to the lowest severity shown. Levels 1 and 2 give Error, 5 gives
        /// Debug, and 3, 4 or any undefined value give Warning.
        /// </summary>
        private Severity GetSeverityForCustomOutputLevel()
        {
            switch (OutputLevel)
            {
                case OutputLevel.OL_0_Quiet:
                    // Callers must test for quiet mode first; reaching this branch means a missing
                    // guard.
                    throw new OutputNothingException();
                case OutputLevel.OL_1_Error:
                case OutputLevel.OL_2_Error_ChkError:
                    return Severity.Error;
                case OutputLevel.OL_5_All:
                    return Severity.Debug;
                default:// 3 as well as all other numbers
                    return Severity.Warning;
            }
        }

        /// <summary>
        /// Submit a message to the MessageHandler (no extra output to console)
        /// </summary>
        /// <param name="message">The message to submit</param>
        internal void WriteToLog(BaseMessage message)
        {
            messageHandler.SubmitMessage(message);
        }

        /// <summary>
        /// Called when the MessageHandler has submitted messages; writes messages of other modules to the console,
        /// filtered by the module names and the OutputLevel.
        /// </summary>
        /// <param name="messages">The submitted messages</param>
        private void OnNewMessageReceived(IReadOnlyList<IMessage> messages)
        {
            // Events are ignored until MessageReceivingEnabled is set, so messages from other
            // modules stay off the console during setup.
            if (MessageReceivingEnabled == false) return;

            foreach (IMessage m in messages)
            {
                // Messages from this tool are skipped because WriteToLogAndConsole already prints
                // them.
                bool IsOwnMessage = m.MainModuleNumber == CmdLoaderConstants.MAIN_MODULE_NUMBER
                    && m.SubModuleNumber == CmdLoaderConstants.SUB_MODULE_NUMBER;

                if (IsOwnMessage) continue;

                IMessagePlatformInfo platfromInfoIf = null; 
                string moduleName = String.Empty;
                // Only messages whose tag data is an IMessagePlatformInfo are filtered by platform
                // name. All other messages take the severity path below.
                if (m != null && m.Tag != null && m.Tag.Data != null)
                {
                    platfromInfoIf = (m.Tag.Data as IMessagePlatformInfo);
                    if (platfromInfoIf != null)
                    {
                        moduleName = platfromInfoIf.PlatformName;
                    }
                }
                if (platfromInfoIf != null)
                {
                    // Platform names are compared case-insensitively. With an empty filter list
                    // nothing from a platform is printed, and otherwise only at output level 2 or
                    // higher.
                    if (moduleNames.Any(module => String.Compare(module, moduleName, true) == 0))
                        if (OutputLevel >= OutputLevel.OL_2_Error_ChkError)
                            Console.WriteLine(m.GetMessageText());
                }
                else
                {
                    // Messages without platform info are printed only between the output-level
                    // threshold and Result, so Result and higher are never echoed here.
                    if (OutputLevel != OutputLevel.OL_0_Quiet && m.Severity >= GetSeverityForCustomOutputLevel() && m.Severity < Severity.Result)
                    {
                        Console.WriteLine(m.GetMessageText());
                    }
                }
            }
        }

        /// <summary>
        /// if set to "true" any message to be sent by messageHandler will be written (filtered) to Console
        /// </summary>
        internal bool MessageReceivingEnabled
        {
            get;
            set;
        }

        #region IDisposable Members

        /// <summary>
        /// Repeated calls do nothing after the first because of the disposed flag.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                // Call the private Dispose(bool) helper and indicate
                // that we are explicitly disposing
                Dispose(true);

                // Tell the garbage collector that the object doesn't require any
                // cleanup when collected since Dispose was called explicitly.
                GC.SuppressFinalize(this);

                // Mark this instance as disposed
                disposed = true;
            }
        }

        /// <summary>
        /// When called from the finalizer, disposing is false and the message handler is left
        /// alone, since it may already have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed resources here - no unmanged resources (like file streams,...) exist
                messageHandler.ProductInfo.WriteProductLogTerminator(CmdLoader.ProductName);

                // unsubscribe from event
                messageHandler.MessagesSubmitted -= OnNewMessageReceived;
                // The handler is unsubscribed before it is destroyed, so no event reaches this
                // instance while the handler is being torn down.
                messageHandler.DestroyMessageHandler();
                messageHandler = null;
            }
        }

        ~MessageHandlerAccessor()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Thrown only by GetSeverityForCustomOutputLevel to signal that quiet mode has no severity
    /// threshold.
    /// </summary>
    class OutputNothingException : Exception
    {
        public OutputNothingException() { }
    }
}
