namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// ParentMessageChangedHandler is a delegate to notify that a message parent value has changed.
    /// </summary>
    /// <param name="message">Message changed.</param>
    /// <param name="oldParent">Old parent change at the message.</param>
    public delegate void ParentMessageChangedHandler(IMessage message, IMessage oldParent);
}
