namespace torneTec.Common.MessageHandler.LogFileView
{
  /// <summary>
  /// Implemented by the message browser. Called by the log message collection
  /// to cause certain actions.
  /// </summary>
  internal interface ILogMessageViewModelCollectionHost
  {
    /// <summary>
    /// These are callbacks from the log message collection into the browser.
    /// </summary>
    void StartViewFilterWorker();
    void SessionFilterChanged();
  }
}
