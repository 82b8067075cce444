/*
 * Routes BaseMessage objects into the message handler's MessageWrapper and reads message stacks
 * back out of COM errors. The constructor stores a module-name callback and then builds the
 * MessageWrapper and the error-module object, and later calls resolve the module name through that
 * callback. Single messages go through DisplayMessage or ShowMessage. Tree calls open a context
 * for a parent message and submit each child inside it. Children queued with AddChildMessage are
 * consumed and then cleared by the parameterless tree overloads.
 */
using torneTec.Common.DSERRORMODULEWRAPPERLib3;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.MessageWrapper;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.XILAPIAccess.Messages
{
    using Exception = System.Exception;

    /// <summary>
    /// Architecture:
    /// |module|    submodule    |    moduleName (enum)
    /// -----------------------------------
    /// |06-xil|           1847 |    XILAPIAccess              
    /// </summary>
    public class MessageHandlerWrapper
    {
        #region Fields

        /// <summary>
        /// Bit 29, as the binary comment shows, is the flag that IsCustomHresult tests.
        /// </summary>
        public const uint HresultMaskCustomFlag = 536870912u; //0b100000000000000000000000000000u;
        /// <summary>
        /// This mask has every bit set except the custom flag bit, so AND-ing with it clears only
        /// that bit.
        /// </summary>
        public const uint HresultMaskToRemoveCustomFlag = 3758096383u;

        /// <summary>
        /// Filled by AddChildMessage and emptied after each parameterless DisplayMessageTree or
        /// ShowMessageTree call.
        /// </summary>
        private readonly List<BaseMessage> childMessages = new List<BaseMessage>();

        /// <summary>
        /// Reads and frees message stacks; set only if CreateMessageWrapper succeeds past the
        /// MessageWrapper constructor.
        /// </summary>
        private _IDSMessageModule2 errorModuleWrapper;

        /// <summary>
        /// Stays null if construction failed, and the display and show methods then return null or
        /// empty results.
        /// </summary>
        private MessageWrapper messageWrapper;

        private Func<string> moduleNameFunction;

        #endregion Fields

        #region Constructors

        public MessageHandlerWrapper(Func<string> moduleNameFunction)
        {
            Initialize(moduleNameFunction);
        }

        #endregion Constructors

        #region Properties

        public bool ContainsChildMessages => this.childMessages.Count > 0;

        /// <summary>
        /// The callback is invoked on every read, so the name can change between calls.
        /// </summary>
        public string ModuleName => moduleNameFunction.Invoke();

        #endregion Properties

        #region Methods

        public static bool IsCustomHresult(int hresult)
        {
            // The cast to uint reinterprets the bits, so negative (failure) HRESULTs are tested
            // the same way.
            uint unsignedHresult = (uint)hresult;
            return (unsignedHresult & HresultMaskCustomFlag) != 0;
        }

        public void AddChildMessage(BaseMessage message)
        {
            this.childMessages.Add(message);
        }

        /// <summary>
        /// Overwrites the message's ModuleName before the wrapper builds the context.
        /// </summary>
        public IContext CreateContext(BaseMessage messagse)
        {
            messagse.ModuleName = this.ModuleName;
            return this.messageWrapper.CreateContext(messagse);
        }

        public DisplayResult DisplayMessage(BaseMessage message)
        {
            if (this.messageWrapper != null)
            {
                message.ModuleName = this.ModuleName;
                // Submit's integer return is cast directly to DialogResultCode.
                DialogResultCode result = (DialogResultCode)this.messageWrapper.Submit(message);
                return new DisplayResult(result);
            }
            return null;
        }

        public DisplayResult DisplayMessageTree(BaseMessage parentMessage)
        {
            var message = this.DisplayMessageTree(parentMessage, this.childMessages);
            // Clearing comes after the loop because the queued list is being enumerated; it runs
            // even when nothing was displayed.
            this.childMessages.Clear();
            return message;
        }

        public DisplayResult DisplayMessageTree(BaseMessage parentMessage, IEnumerable<BaseMessage> childMessagesParam)
        {
            if (this.messageWrapper != null)
            {
                parentMessage.ModuleName = this.moduleNameFunction.Invoke();
                DialogResultCode result;
                using (var context = this.messageWrapper.CreateContext(parentMessage))
                {
                    // Children are submitted while the parent's context is still open and before
                    // the parent is shown.
                    foreach (var childMessage in childMessagesParam)
                    {
                        this.ShowMessage(childMessage);
                    }
                    // The dialog result comes from the context's Show, so the parent is shown
                    // after all children.
                    result = (DialogResultCode)context.Show();
                }
                return new DisplayResult(result);
            }
            return null;
        }

        public void DisplaySubmittedMessage(IMessage message)
        {
            if (this.messageWrapper != null)
            {
                // Unlike DisplayMessage, this leaves the message's module name untouched and
                // discards Submit's result.
                this.messageWrapper.Submit(message);
            }
        }

        public void FreeMessageStack(int stackID)
        {
            this.errorModuleWrapper.FreeStack(stackID);
        }

        public IMessage GetMessageFromCOMException(COMException ex)
        {
            IList<IMessage> messages = this.GetMessagesFromCOMException(ex);
            if (messages != null && messages.Count > 0)
            {
                // The last message of the stack is returned.
                return messages[messages.Count - 1];
            }
            return null;
        }

        public IMessage GetMessageFromStack(int stackId)
        {
            IList<IMessage> messages = this.GetMessagesFromStack(stackId);
            if (messages.Count > 0)
            {
                return messages[messages.Count - 1];
            }
            return null;
        }

        public IList<IMessage> GetMessagesFromCOMException(COMException ex)
        {
            IList<IMessage> messages = null;
            // A HRESULT without the custom flag yields null, not an empty list.
            if (IsCustomHresult(ex.ErrorCode))
            {
                messages = GetMessagesFromStack(GetMessageStackIdFromCustomHresult(ex.ErrorCode));
            }
            return messages;
        }

        public IList<IMessage> GetMessagesFromStack(int stackId)
        {
            IList<IMessage> messages = new List<IMessage>();
            try
            {
                // The stack is freed only after its messages have been read.
                messages = this.MessagesFromMessageStack(stackId);
                this.FreeMessageStack(stackId);
            }
            catch (Exception ex)
            {
                // Any failure while reading or freeing is turned into an IDS_STACK_ID_NOT_FOUND
                // message carrying the exception text, submitted and added to the returned list.
                IDS_STACK_ID_NOT_FOUND message = new IDS_STACK_ID_NOT_FOUND(ex.Message);
                messages.Add(this.ShowMessage(message).Message);
            }
            return messages;
        }

        public int GetMessageStackIdFromCustomHresult(int hresult)
        {
            uint unsignedHresult = (uint)hresult;
            // Example: 0x20000007 becomes 7, the stack id.
            unsignedHresult &= HresultMaskToRemoveCustomFlag;
            int returnValue = (int)(unsignedHresult);
            return returnValue;
        }

        public IList<IMessage> MessagesFromMessageStack(int stackID)
        {
            IList<IMessage> messages = new List<IMessage>();
            var messageObjects = this.errorModuleWrapper.GetAllMessageObjects(stackID);
            if (messageObjects != null)
            {
                foreach (var message in messageObjects)
                {
                    // Entries that are not IComMessage are skipped, and a null result from
                    // GetAllMessageObjects yields an empty list.
                    if (message is IComMessage)
                    {
                        messages.Add(((IComMessage)message).RawMessage);
                    }
                }
            }
            return messages;
        }

        public MessageResult ShowMessage(BaseMessage message, IMessage parentMessage = null)
        {
            if (this.messageWrapper != null)
            {
                // Parameter values are copied in order into a COM parameter list for
                // SubmitSpecial1.
                ComParameterList messageParameters = new ComParameterList();

                foreach (IParameterListItem parameter in message.Parameters)
                {
                    messageParameters.AddParameter(parameter.Value);
                }
                // The message is submitted with DialogFormatNone instead of its own DialogFormat,
                // under the callback's module name.
                IComMessage comMessage = this.messageWrapper.SubmitSpecial1(message.MessageCode, (int)message.Severity, (int)DialogFormat.DialogFormatNone, messageParameters, message.MainModuleNumber, message.SubModuleNumber, this.moduleNameFunction.Invoke());
                string messageText = comMessage.GetMessageText();
                // Linking to a parent happens after submission, through the ComMessage of the
                // given parent.
                if (parentMessage != null)
                {
                    comMessage.Parent = parentMessage.ComMessage;
                }
                return new MessageResult(messageText, comMessage.RawMessage);
            }
            else
            {
                // With no wrapper, nothing is submitted and the result has empty text and a null
                // message.
                return new MessageResult(string.Empty, null);
            }
        }

        public MessageResult ShowMessageTree(BaseMessage parentMessage)
        {
            var result = this.ShowMessageTree(parentMessage, this.childMessages);
            this.childMessages.Clear();
            return result;
        }

        protected void Initialize(Func<string> moduleNameFunction)
        {
            // The callback must be stored first because CreateMessageWrapper reads ModuleName.
            this.moduleNameFunction = moduleNameFunction;
            this.CreateMessageWrapper();
        }

        private void CreateMessageWrapper()
        {
            // A previous wrapper is disposed before it is replaced.
            if (this.messageWrapper != null)
            {
                this.messageWrapper.Dispose();
            }
            try
            {
                // Any exception during creation is swallowed, so the object stays usable; the null
                // checks elsewhere cover a missing wrapper.
                this.messageWrapper = new MessageWrapper((int)MessageModule.mmsApi, 1847, ModuleName);
                this.errorModuleWrapper = new MessageModuleImplClass();
                this.errorModuleWrapper.Initialize(null, ModuleName, (uint)MessageModule.mmsApi, (uint)this.messageWrapper.SubModuleNumber);
            }
            catch (Exception)
            {
            }
        }

        private MessageResult ShowMessageTree(BaseMessage parentMessage, IEnumerable<BaseMessage> childMessagesParam)
        {
            if (this.messageWrapper != null)
            {
                parentMessage.ModuleName = this.moduleNameFunction.Invoke();
                // The parent's format is forced to DialogFormatNone before its context is created.
                parentMessage.DialogFormat = DialogFormat.DialogFormatNone;
                string resultText;
                IMessage resultMessage;
                using (var context = this.messageWrapper.CreateContext(parentMessage))
                {
                    foreach (var childMessage in childMessagesParam)
                    {
                        this.ShowMessage(childMessage);
                    }
                    // Text and message are read inside the using block, while the context is still
                    // open.
                    resultText = context.ContextMessage.GetMessageText();
                    resultMessage = context.ContextMessage;
                }
                return new MessageResult(resultText, resultMessage);
            }

            return new MessageResult(string.Empty, null);
        }
        #endregion Methods
    }
}
