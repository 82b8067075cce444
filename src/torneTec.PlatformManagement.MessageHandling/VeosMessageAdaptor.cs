/*
 * Turns messages raised by the Veos simulation access event source into platform messages for the
 * rest of the system. The constructor hooks the factory's MessageReceived event. Events without a
 * sender go straight to the callback, and events with a sender are queued. Each collection call
 * converts the queue in arrival order, using a stack of open contexts to nest messages under their
 * header, and moves finished root messages into a buffer. That buffer is handed to the caller only
 * when no context is still open. Subscribed platform infos are kept so that senders can be matched
 * by IP address or host name.
 */
using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.MessageHandling;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System;
using System.Collections.Generic;
using System.Linq;


namespace torneTec.PlatformManagement.MessageHandling
{
    [MessageAdaptorDecoratorAttribute(MessagePlatformInfo.VeosPlatformInfo)]
    public class VeosMessageAdaptor : MessageAdaptorBase
    {
        #region Private Members

        /// <summary>
        /// Member of Delegate Listener
        /// </summary>
        private Action<IVeosAccessMessage> commonMessageCallback;

        /// <summary>
        /// List of subscribed platform handles
        /// </summary>
        private List<IMessagePlatformInfo> registeredPlatforms = new List<IMessagePlatformInfo>();

        /// <summary>
        /// List of platform messages
        /// </summary>
        private List<IPlatformMessage> messageBuffer = new List<IPlatformMessage>();

        /// <summary>
        /// Raw events that have a sender, queued under their own lock by the event handler until
        /// the next collection converts them and clears the list.
        /// </summary>
        private List<VeosAccessMessageEventArgs> veosMessages = new List<VeosAccessMessageEventArgs>();

        /// <summary>
        /// Open context headers, with the outermost root at the bottom. A header is linked to its
        /// parent when it is pushed, so a message reaches messageBuffer only when popping leaves
        /// the stack empty, carrying all its nested children.
        /// </summary>
        private Stack<EncodedPlatformMessage> msgStack = new Stack<EncodedPlatformMessage>();

        #endregion
        #region Ctors
                
        

        public VeosMessageAdaptor(Action<IVeosAccessMessage> messageCallback)
        {
            Name = "Veos Message Adaptor";
            commonMessageCallback = messageCallback;
            // The factory singleton keeps a reference to this handler, so events keep arriving
            // until Dispose removes it.
            VeosAccessFactory.Instance.MessageReceived += VeosAccess_MessageReceived;
        }



        #endregion
        #region IDisposable Support

        public override void Dispose()
        {
            // Removing the handler before the base dispose stops new events from reaching an
            // instance that is being torn down.
            VeosAccessFactory.Instance.MessageReceived -= VeosAccess_MessageReceived;
            base.Dispose();
        }


        #endregion
        #region Properties

        public override PlatformFamily Family
        {
            get
            {
                return PlatformFamily.VEOS;
            }
        }      

        #endregion

        #region Abstract Members
        /// <summary>
        /// Conversion and the hand-out share the messageBuffer lock. If a context is still open
        /// after conversion, finished roots stay buffered until a later call finds the stack empty.
        /// For example, after EnterChildContext A and NewMessage B nothing is returned; once a null
        /// ExitChildContext arrives, A with child B is delivered.
        /// </summary>
        protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer)
        {
            lock (this.messageBuffer)
            {
                VeosMessageConverter();
                if (msgStack.Count() == 0)
                {
                    foreach (IPlatformMessage item in this.messageBuffer)
                    {
                        messageBuffer.Add(item);
                    }
                    this.messageBuffer.Clear();
                }
            }
        }

        /// <summary>
        /// Ignores the platform id and the extra information and returns the same data as the
        /// general overload.
        /// </summary>
        protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer, Guid platformId, params object[] additionalInformation)
        {
            CollectPlatformMessages(ref messageBuffer, ref errorBuffer);
        }

        /// <summary>
        /// Returns the info itself as the handle that is later passed to unsubscribe. Equality is
        /// decided by PlatformInfoComparer, so a second subscription that the comparer treats as
        /// equal throws instead of being added.
        /// </summary>
        protected override object SubscribePlatformInternal(IMessagePlatformInfo info)
        {
            lock (registeredPlatforms)
            {
                if (!registeredPlatforms.Any(x => new PlatformInfoComparer().Equals(x,info)))
                {
                    registeredPlatforms.Add(info);
                    return info;
                }
                else
                    throw new AlreadySubscribedException();
            }
        }

        protected override void UnsubscribePlatformInternal(object specificPlatformInfo)
        {
            lock (registeredPlatforms)
            {
                // A handle of another type, a null handle, or one the comparer does not find all
                // lead to the exception. Only the first matching entry is removed.
                if (specificPlatformInfo is IMessagePlatformInfo && registeredPlatforms.Any(x => new PlatformInfoComparer().Equals(x, (IMessagePlatformInfo)specificPlatformInfo)))
                {
                    var item = registeredPlatforms.FirstOrDefault(x => new PlatformInfoComparer().Equals(x, (IMessagePlatformInfo)specificPlatformInfo));
                    registeredPlatforms.Remove(item);
                }
                else
                    throw new UnsubscribedFailedException("Not registered");
            }
        }
        #endregion

        /// <summary>
        /// Runs on the thread that raises the event. Sender-less events with a null message are
        /// dropped. Events with a sender are queued even when their message is null, because those
        /// null entries are the context-closing markers that the converter relies on.
        /// </summary>
        private void VeosAccess_MessageReceived(object sender, VeosAccessMessageEventArgs e)
        {
            if (e.Sender == null)
            {
                if (e.Message != null)
                    commonMessageCallback.Invoke(e.Message);
            }
            else
            {
                lock (veosMessages)
                    veosMessages.Add(e);
            }
        }

        private void VeosMessageConverter()
        {    /*It is assumed that the sequence of the veos messages gets allways preserved
             *Veos adds a "null" message at the end each message sequence or at the end of a nested sequence.
             */
            lock (veosMessages)
            {
                // Order matters: each event changes the stack state that later events depend on,
                // so the list is walked in arrival order.
                foreach (VeosAccessMessageEventArgs e in veosMessages)
                {
                    //A sequence is finished and has to be transfered to platformUI (platfom Suffix Cannot Connect Message)
                    if (e.MessageType == VeosAccessMessageType.ExitChildContext && e.Message == null && msgStack.Count > 0)
                    {
                        // A closing marker pops the innermost open header. If that empties the
                        // stack, the root is complete and is buffered. Otherwise the popped header
                        // is already attached to its parent.
                        EncodedPlatformMessage encodedPlatformMessage = msgStack.Pop();
                        
                        if (msgStack.Count() == 0)
                        {
                            messageBuffer.Add(encodedPlatformMessage);
                        }
                    }                
                    
                    //message sequence arrived from veos
                    if (e.Message != null)
                    {
                        // Copies the module numbers and the message code. Display mode, error
                        // class, parameters and platform info are filled in below.
                        EncodedPlatformMessage veosMessage = new EncodedPlatformMessage();                                            
                        veosMessage.MainModuleNumber = e.Message.MainModuleNumber;
                        veosMessage.SubModuleNumber = e.Message.SubModuleNumber;
                        veosMessage.MessageId = e.Message.MessageCode;                        

                        // Every dialog-style format maps to Popup, Logger maps to ListViewOnly,
                        // and any other format maps to Silent.
                        switch (e.Message.DialogFormat)
                        {
                            case VeosAccessMessageDialogFormatType.Text:
                            case VeosAccessMessageDialogFormatType.YesNo:
                            case VeosAccessMessageDialogFormatType.YesNoCancel:
                            case VeosAccessMessageDialogFormatType.OkCancel:
                            case VeosAccessMessageDialogFormatType.AbortRetryIgnore:
                            case VeosAccessMessageDialogFormatType.RetryCancel:
                            case VeosAccessMessageDialogFormatType.YesNoCancelRetry:
                                veosMessage.DisplayMode = MessageDisplayMode.Popup;
                                break;
                            case VeosAccessMessageDialogFormatType.Logger:
                                veosMessage.DisplayMode = MessageDisplayMode.ListViewOnly;
                                break;
                            default:
                                veosMessage.DisplayMode = MessageDisplayMode.Silent;
                                break;
                        }

                        // Runs after the dialog mapping, so Completion overrides the display mode
                        // chosen above. For example, Completion with YesNo ends as None and
                        // Informational. Unknown and unlisted severities fall back to
                        // Informational.
                        switch (e.Message.Severity)
                        {
                            case VeosAccessMessageSeverityType.Completion:
                                veosMessage.DisplayMode = MessageDisplayMode.None;
                                veosMessage.ErrorClass = MessageErrorClass.Informational;
                                break;
                            case VeosAccessMessageSeverityType.Information:
                                veosMessage.ErrorClass = MessageErrorClass.Informational;
                                break;
                            case VeosAccessMessageSeverityType.Warning:
                                veosMessage.ErrorClass = MessageErrorClass.Warning;
                                break;
                            case VeosAccessMessageSeverityType.Error:
                                veosMessage.ErrorClass = MessageErrorClass.Error;
                                break;
                            case VeosAccessMessageSeverityType.Fatal:
                                veosMessage.ErrorClass = MessageErrorClass.Critical;
                                break;
                            case VeosAccessMessageSeverityType.Debug:
                                veosMessage.ErrorClass = MessageErrorClass.Debug;
                                break;
                            case VeosAccessMessageSeverityType.Unknown:
                            default:
                                veosMessage.ErrorClass = MessageErrorClass.Informational;
                                break;
                        }

                        // Keeps only the parameter values, in their original order.
                        List<object> paras = new List<object>();
                        foreach (IVeosAccessMessageParameter elem in e.Message.Parameters)
                        {
                            paras.Add(elem.Value);
                        }
                        veosMessage.ParameterList = paras;                        
                        veosMessage.MessageText = "Veos message dummy";
                        
                        //sender can be an endpoint info or null
                        IMessagePlatformInfo pfInfo = null;
                        if (e.Sender != null)
                        {
                            // Tries an exact, case-sensitive match of the sender's IP string
                            // first. If that fails, it compares the host name ignoring case. The
                            // first registered platform that matches wins.
                            pfInfo = registeredPlatforms.FirstOrDefault(x => x.ConnectionInfo.Equals(e.Sender.EndPoint.IpAddress.ToString()));
                            if (pfInfo == null)
                                pfInfo = registeredPlatforms.FirstOrDefault(x => x.ConnectionInfo.Equals(e.Sender.EndPoint.HostName.ToString(), StringComparison.InvariantCultureIgnoreCase));
                        }
                        if (pfInfo == null)
                        {
                            // Senders that match no registered platform get a generic VEOS info
                            // whose alias is the message's module name.
                            veosMessage.PlatformInfo = new MessagePlatformInfo()
                            {
                                Family = PlatformFamily.VEOS,
                                MessageAlias = e.Message.ModuleName,
                                PlatformName = "Management"
                            };
                        }
                        else
                            veosMessage.PlatformInfo = pfInfo;


                        //child context ended with a closing message
                        if (e.MessageType == VeosAccessMessageType.ExitChildContext)
                        {
                            // A closing event that carries a message adds it as the last child of
                            // the innermost header and closes that header. For example, Enter A
                            // then Exit C pops A, adds C to it, and buffers A. With no open
                            // context, the closing message stands alone.
                            if (msgStack.Count > 0)
                            {
                                EncodedPlatformMessage pop = msgStack.Pop();
                                pop.AddChild(veosMessage);
                                
                                if (msgStack.Count() == 0)
                                {
                                    messageBuffer.Add(pop);
                                }
                                    
                            }
                            else
                            {
                                messageBuffer.Add(veosMessage);
                            }
                        }

                        //begin child context
                        if (e.MessageType == VeosAccessMessageType.EnterChildContext || e.MessageType == VeosAccessMessageType.NewContext)
                        {
                            // A new context first closes every open one. Popping down to the
                            // bottom leaves the outermost root in pop, and only that root is
                            // buffered, because inner headers are already its descendants.
                            if (e.MessageType == VeosAccessMessageType.NewContext)
                            {
                                if (msgStack.Count() != 0)
                                {
                                    EncodedPlatformMessage pop = null;
                                    while (msgStack.Count() != 0)
                                    {
                                        pop = msgStack.Pop();
                                    }
                                    messageBuffer.Add(pop);
                                }
                            }

                            // A nested header is linked to its parent now, so closing it later
                            // needs only a pop.
                            if (msgStack.Count() != 0)
                            {
                                msgStack.Peek().AddChild(veosMessage);
                            }
                                
                            //message header
                            
                            msgStack.Push(veosMessage);
                        }

                        //new message within the current context or standalone
                        if (e.MessageType == VeosAccessMessageType.NewMessage)
                        {
                            // A plain message becomes a child of the innermost open header. When
                            // no context is open, it is a standalone root and is buffered at once.
                            if (msgStack.Count() > 0)
                            {
                                msgStack.Peek().AddChild(veosMessage);
                            }
                            else
                            {
                                messageBuffer.Add(veosMessage);
                            }
                                
                        }
                    }
                    //end message processing
                }
                // Every queued event has been consumed. Clearing under the same lock makes events
                // raised meanwhile wait and land in the next batch.
                veosMessages.Clear();
            }
            
        }      
    }
}
