namespace torneTec.Common.MessageHandler.MessageBrowser
{
  /// <summary>
  /// Used by <see cref="MessageBrowserControl"/> to show a message.
  /// </summary>
  internal interface IShowMessageDialog
  {
    /// <summary>
    /// The service comes with each call instead of being held by the implementation.
    /// </summary>
    void ShowDialog(IMessage message, ManageMessageDialogService service);
  }
}
