namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// What the users of a message wrapper call: submitting a message and opening a context.
    /// </summary>
    public interface IMessageWrapper
    {
        IMessage SubmitAndForget(BaseMessage message);

        IContext CreateContext(BaseMessage message);
    }

    /// <summary>
    /// The base of the message wrappers.
    /// </summary>
    public abstract class MessageWrapperBase : IMessageWrapper
    {
        public abstract IMessage SubmitAndForget(BaseMessage message);

        public abstract IContext CreateContext(BaseMessage message);
    }
}
