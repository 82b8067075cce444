/*
 * Declares the COM surface of the dialog service: the message handler link, tracing, display
 * options, settings persistence, configuration loading and an external help provider. The
 * interface is exposed through IUnknown only, not as a dispatch interface.
 */
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.Utilities;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
  /// <summary>
  /// The COM interface of <see cref="ManageMessageDialogService"/>.
  /// </summary>
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMhManageMessageDialogService
  {
    void SetMessageHandler(IComMessageHandlerAdvanced messageHandler);

    Diagnostics.ITraceWriter TraceWriter { get; set; }

    bool ExpandDetails { get; set; }

    bool IsHelpAvailable { get; set; }

    MessageBrowserViewStyle ViewStyle { get; set; }

    void ReadSettings(IReadSettings reader);
    void WriteSettings(IWriteSettings writer);
    void ReadConfiguration(IReadSettingsGlobal reader);
    void SetHelpProvider(IMhHelpProvider provider);
  }
}
