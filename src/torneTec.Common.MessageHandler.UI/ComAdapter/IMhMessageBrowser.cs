/*
 * Declares the COM interfaces of the message UI: a browser that lists messages and configures its
 * columns, a message dialog and a browser dialog that both hold such a browser, and a sink that a
 * browser dialog calls when it closes. Each interface derives from IUnknown only, so clients call
 * its members by their slot in declaration order.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// The COM interface of a column configuration.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMhColumnConfiguration
    {
        /// <summary>
        /// Whether the column is shown in the browser.
        /// </summary>
        bool IsVisible { get; set; }
    }

    /// <summary>
    /// The COM interface of a message browser.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMhMessageBrowser
    {
        /// <summary>
        /// Adds the messages to those the browser already lists; ClearMessages empties the list.
        /// </summary>
        void AddMessages(IComMessage[] messages);

        void ClearMessages();

        MessageBrowserViewStyle ViewStyle { get; set; }

        bool IsHelpAvailable { get; set; }

        bool ShowMessageCount { get; set; }

        bool ShowFilterPanel { get; set; }

        bool CanCopyMessages();

        void CopyMessages();

        /// <summary>
        /// Each column property gives the configuration of one column of the browser.
        /// </summary>
        IMhColumnConfiguration SeverityColumn { get; }

        IMhColumnConfiguration ModuleNameColumn { get; }

        IMhColumnConfiguration DateColumn { get; }

        IMhColumnConfiguration TimeStampColumn { get; }

        IMhColumnConfiguration MessageTextColumn { get; }

        IMhColumnConfiguration TitleColumn { get; }

        IMhColumnConfiguration CategoryColumn { get; }

        IMhColumnConfiguration MainModuleNumberColumn { get; }

        IMhColumnConfiguration SubmoduleNumberColumn { get; }

        IMhColumnConfiguration MessageCodeColumn { get; }
    }

    /// <summary>
    /// The COM interface of a message dialog.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMhMessageDialog
    {
        string Caption { get; set; }

        DialogResultCode DefaultButton { get; set; }

        /// <summary>
        /// The messages listed in the dialog's details part, through its MessageBrowser.
        /// </summary>
        void SetDetailsMessages(IComMessage[] messages);

        IMhMessageBrowser MessageBrowser { get; }

        bool ExpandDetails { get; set; }

        bool IsHelpAvailable { get; set; }

        bool TopMost { get; set; }

        void SetButtonText(DialogResultCode button, string text);

        /// <summary>
        /// The owner is a window handle passed as int; the result is the button the user chose.
        /// </summary>
        DialogResultCode ShowModal(int owner);
    }

    /// <summary>
    /// The COM interface of a message browser dialog.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMhMessageBrowserDialog
    {
        /// <summary>
        /// ShowModal waits until the dialog closes, Show returns at once.
        /// </summary>
        void ShowModal(int owner);

        void Show(int owner);

        void Close();

        /// <summary>
        /// Registers the sink for the closing and returns a cookie; the same cookie ends the
        /// registration in UnadviseClosedEvent.
        /// </summary>
        int AdviseClosedEvent(IMhMessageBrowserDialogClosedEvent eventSink);

        void UnadviseClosedEvent(int cookie);

        string Caption { get; set; }

        IMhMessageBrowser MessageBrowser { get; }

        bool IsHelpAvailable { get; set; }

        bool ShowCloseButton { get; set; }

        bool TopMost { get; set; }
    }

    /// <summary>
    /// Receives the closing of a message browser dialog.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMhMessageBrowserDialogClosedEvent
    {
        /// <summary>
        /// The sink gets the dialog that closed, so one sink can serve several dialogs.
        /// </summary>
        void DialogClosed(IMhMessageBrowserDialog dialog);
    }
}
