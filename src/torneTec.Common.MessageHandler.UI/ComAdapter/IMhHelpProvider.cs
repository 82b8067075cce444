using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
  /// <summary>
  /// The COM interface of <see cref="ManageMessageDialogService.OpenHelpEvent">
  /// ManageMessageDialogService.OpenHelpEvent</see>.
  /// Used to open the help system.
  /// </summary>
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMhHelpProvider
  {
    /// <summary>
    /// The COM client opens help for the context, which is marshalled as a BSTR.
    /// </summary>
    void OpenHelp([MarshalAs(UnmanagedType.BStr)] string context);
  }
}
