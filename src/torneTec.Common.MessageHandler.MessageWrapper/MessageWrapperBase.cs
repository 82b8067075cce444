/*
 * Declares the IMessageWrapper members as abstract, so a derived wrapper such as MessageWrapper
 * must supply the submitting and the three context factories.
 */
namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// The base of the message wrappers.
    /// </summary>
    public abstract class MessageWrapperBase : IMessageWrapper
    {
        public abstract DialogResultCode Submit(BaseMessage message);

        public abstract IMessage SubmitAndForget(BaseMessage message);

        public abstract IContext CreateContext(BaseMessage message);

        public abstract IContext CreateContext(BaseMessage message, bool reportOnClose, System.Func<bool, IContext, bool> showCondition);

        public abstract IContext CreateLazyContext(BaseMessage message);
    }
}
