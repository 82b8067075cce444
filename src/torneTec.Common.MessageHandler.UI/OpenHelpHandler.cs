namespace torneTec.Common.MessageHandler
{
  /// <summary>
  /// Signature of a
  /// <see cref="ManageMessageDialogService.OpenHelpEvent">OpenHelpEvent</see>
  /// handler.
  /// </summary>
  /// <param name="context">The help context to be opened.</param>
  public delegate void OpenHelpHandler(string context);
}
