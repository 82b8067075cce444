using System;
using System.Linq;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// A context of a message wrapper: while it is open, the messages the thread submits become
    /// children of its message.
    /// </summary>
    public interface IContext : IDisposable
    {
        /// <summary>
        /// The submitted context message (a lazy context submits it now).
        /// </summary>
        IMessage ContextMessage { get; }

        /// <summary>
        /// The worst severity of the children submitted since the context was last shown; Info when
        /// there are none.
        /// </summary>
        Severity WorstUnreportedSeverity { get; }

        /// <summary>
        /// Shows the context message with its children.
        /// </summary>
        DialogResultCode Show();
    }

    /// <summary>
    /// Submits the messages of a module through a message handler of its own. The contexts are kept
    /// per thread, so messages of other threads do not fall into them.
    /// </summary>
    public class MessageWrapper : MessageWrapperBase, IDisposable
    {
        [ThreadStatic]
        private static Context currentContext;

        private IMessageHandler messageHandler;

        public MessageWrapper()
        {
        }

        public MessageWrapper(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            Initialize(mainModuleNumber, subModuleNumber, moduleName);
        }

        public int MainModuleNumber { get; protected set; }

        public int SubModuleNumber { get; protected set; }

        public string ModuleName { get; protected set; }

        /// <summary>
        /// The window that owns the dialogs of this module's messages (where it is zero, the
        /// dialogs take the application's main window).
        /// </summary>
        public IntPtr ParentWindowHandle { get; private set; }

        public void SetParentWindowHandle1(IntPtr handle)
        {
            ParentWindowHandle = handle;
        }

        /// <summary>
        /// Creates the module's message handler; throws <see cref="InvalidOperationException"/> while no
        /// message handler implementation is set up.
        /// </summary>
        public void Initialize(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            messageHandler = MessageHandlerFactory.CreateMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            ModuleName = moduleName;
        }

        private IMessageHandler Handler => messageHandler ?? throw new InvalidOperationException("The message wrapper is not initialized.");

        /// <summary>
        /// Inside a context the message becomes a child of the context message and is shown with it
        /// (a question is also shown at once, as its caller waits for the answer); else it is shown
        /// at once and the result is the user's answer.
        /// </summary>
        public override DialogResultCode Submit(BaseMessage message)
        {
            var context = currentContext;
            if (context != null)
            {
                var child = context.SubmitChild(message);
                return message.Severity == Severity.Question ? Handler.DisplayMessages(child) : DialogResultCode.None;
            }
            return Handler.DisplayMessages(Handler.SubmitMessage(message));
        }

        /// <summary>Shows a message that was submitted before.</summary>
        public DialogResultCode Submit(IMessage message)
        {
            return Handler.DisplayMessages(message);
        }

        /// <summary>
        /// Submits the message (into the current context, if any) without showing it.
        /// </summary>
        public override IMessage SubmitAndForget(BaseMessage message)
        {
            var context = currentContext;
            return context != null ? context.SubmitChild(message) : Handler.SubmitMessage(message);
        }

        /// <summary>
        /// Submits a message from its parts without showing it, into the current context, if any.
        /// </summary>
        public IComMessage SubmitSpecial1(int messageCode, int severity, int dialogFormat, IComParameterList parameters, int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            var message = new BaseMessage(messageCode, (Severity)severity, (DialogFormat)dialogFormat)
            {
                MainModuleNumber = mainModuleNumber,
                SubModuleNumber = subModuleNumber,
                ModuleName = moduleName
            };
            if (parameters != null)
            {
                message.AddParameters(parameters.ParameterList);
            }
            return SubmitAndForget(message).ComMessage;
        }

        public override IContext CreateContext(BaseMessage message)
        {
            return new Context(this, message, false, false, null);
        }

        /// <summary>
        /// On closing, the context is shown when showCondition(reportOnClose, context) is true.
        /// </summary>
        public override IContext CreateContext(BaseMessage message, bool reportOnClose, Func<bool, IContext, bool> showCondition)
        {
            return new Context(this, message, false, reportOnClose, showCondition);
        }

        /// <summary>
        /// The context message is submitted only with its first child.
        /// </summary>
        public override IContext CreateLazyContext(BaseMessage message)
        {
            return new Context(this, message, true, false, null);
        }

        public void Dispose()
        {
            messageHandler = null;
        }

        private sealed class Context : IContext
        {
            private readonly MessageWrapper wrapper;
            private readonly BaseMessage data;
            private readonly Context outer;
            private readonly bool reportOnClose;
            private readonly Func<bool, IContext, bool> showCondition;
            private IMessage contextMessage;
            private bool disposed;

            internal Context(MessageWrapper wrapper, BaseMessage message, bool lazy, bool reportOnClose, Func<bool, IContext, bool> showCondition)
            {
                this.wrapper = wrapper;
                data = message ?? throw new ArgumentNullException(nameof(message));
                this.reportOnClose = reportOnClose;
                this.showCondition = showCondition;
                WorstUnreportedSeverity = Severity.Info;
                outer = currentContext;
                if (!lazy)
                {
                    SubmitContextMessage();
                }
                currentContext = this;
            }

            public Severity WorstUnreportedSeverity { get; private set; }

            public IMessage ContextMessage => SubmitContextMessage();

            private IMessage SubmitContextMessage()
            {
                if (contextMessage == null)
                {
                    contextMessage = outer != null ? outer.SubmitChild(data) : wrapper.Handler.SubmitMessage(data);
                }
                return contextMessage;
            }

            internal IMessage SubmitChild(BaseMessage message)
            {
                var child = wrapper.Handler.SubmitMessage(message, SubmitContextMessage());
                if (MessageHelper.GetSeverityRank(message.Severity) > MessageHelper.GetSeverityRank(WorstUnreportedSeverity)
                    || (WorstUnreportedSeverity == Severity.Info && MessageHelper.GetSeverityRank(message.Severity) > 0))
                {
                    WorstUnreportedSeverity = message.Severity;
                }
                return child;
            }

            public DialogResultCode Show()
            {
                WorstUnreportedSeverity = Severity.Info;
                return wrapper.Handler.DisplayMessages(ContextMessage);
            }

            public void Dispose()
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                currentContext = outer;
                if (showCondition != null && showCondition(reportOnClose, this))
                {
                    Show();
                }
            }
        }
    }

    /// <summary>
    /// A message wrapper of a module with the error query of contexts.
    /// </summary>
    public class TLSMessageWrapper : MessageWrapper
    {
        public TLSMessageWrapper(int mainModuleNumber, int subModuleNumber, string moduleName)
            : base(mainModuleNumber, subModuleNumber, moduleName)
        {
        }

        /// <summary>
        /// The text of the first error in the message or its descendants; null when there is none.
        /// </summary>
        public static string GetError(IMessage message)
        {
            if (message == null)
            {
                return null;
            }
            if (MessageHelper.GetSeverityClass(message.Severity) == Severity.Error)
            {
                return message.GetMessageText();
            }
            return message.Children.Select(GetError).FirstOrDefault(e => e != null);
        }
    }
}
