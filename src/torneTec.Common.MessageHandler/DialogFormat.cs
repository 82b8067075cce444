using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Dialog box style based on a <see cref="DialogResultCode"/> filter.
    /// By selecting this filter, the user can configure
    /// which button(s) should be displayed.
    /// </summary>
    [ComVisible(true)]
    public enum DialogFormat
    {
        /// <summary>
        /// Displays a close button.
        /// </summary>
        Close,

        /// <summary>
        /// Displays an ok button.
        /// </summary>
        OK,

        /// <summary>
        /// Displays an ok and cancel button.
        /// </summary>
        OkCancel,

        /// <summary>
        /// Displays a retry and cancel button.
        /// </summary>
        RetryCancel,

        /// <summary>
        /// Displays a retry, ignore and abort button.
        /// </summary>
        RetryIgnoreAbort,

        /// <summary>
        /// Displays a yes and no button.
        /// </summary>
        YesNo,

        /// <summary>
        /// Displays a yes, no and cancel button.
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// Displays a message and links to a log file stored under [User]\%Local ApplicationData%\torneTec\Logs.
        /// </summary>
        LogFile,

        /// <summary>
        /// Displays the message in an external application instead of
        /// the usual dialog, e.g. in the torneTec Log Viewer.
        /// </summary>
        LogView,

        /// <summary>
        /// Displays an information with an ok button.
        /// </summary>
        Info,

        /// <summary>
        /// Displays an error with an ok button.
        /// </summary>
        Error,

        /// <summary>
        /// Displays an error with an ok button (second style).
        /// </summary>
        Error2,

        /// <summary>
        /// The message is not shown in a dialog, only logged.
        /// </summary>
        None,

        /// <summary>
        /// The message is shown as a dialog and is only logged, not listed in a message browser.
        /// </summary>
        DialogAndLog,

        /// <summary>
        /// The message informs without blocking the caller (status line or toast).
        /// </summary>
        NonBlockingInformation,

        // Names used by callers for the same formats.
        OkOnly = OK,
        MsgBoxOk = OK,
        Default = OK,
        STDMESSAGE = OK,
        MSG_TYPE0 = OK,
        Classic = OK,
        DialogFormatA = OK,
        Yes = OK,
        Inform = Info,
        MsgBoxError = Error,
        OKCancel = OkCancel,
        OkAndCancel = OkCancel,
        RetryCancelContinue = RetryIgnoreAbort,
        YesNoQuestion = YesNo,
        MSG_TYPE3 = YesNo,
        Details = OK,
        DETAILS = OK,
        STDLIST = OK,
        Description = OK,
        TextBoxDialog = OK,
        Required = OK,
        ShortMessageOnly = Info,
        OkAbort = OkCancel,
        NONE = None,
        DialogFormatNone = None,
        Silent = None,
        Hide = None,
        LogAndTextOnly = LogFile,
        InformViaStatusLine = NonBlockingInformation,
        InformViaToast = NonBlockingInformation
    }
}
