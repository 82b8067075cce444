namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// A message wrapper as the platforms' automation objects keep it.
    /// </summary>
    public interface IMessageWrapper
    {
        DialogResultCode Submit(BaseMessage message);

        IContext CreateContext(BaseMessage message);

        IContext CreateContext(BaseMessage message, bool reportOnClose, System.Func<bool, IContext, bool> showCondition);

        IContext CreateLazyContext(BaseMessage message);

        IMessage SubmitAndForget(BaseMessage message);
    }
}
