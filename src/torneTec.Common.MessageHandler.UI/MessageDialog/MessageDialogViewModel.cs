/*
 * Backs the modal message dialog. The constructor reads one message and the dialog service, and
 * from them sets the caption, severity, formatted text, dialog format, three button view models
 * and the default button. Three static helpers map each DialogFormat to its allowed button codes,
 * its default code and its cancel code. The constructor, DefaultButton, UpdateDefaultButton,
 * HasCancelCommand and ResultCode all rely on these helpers agreeing with the buttons built for
 * each format. A button command records its code and calls the CloseDialog action set by the host;
 * ResultCode reports that code afterwards, and SubmitResultMessage turns a code into a
 * user-selection message for the service's message handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using torneTec.Common.Messages;
using torneTec.Common.MessageHandler.Properties;
using torneTec.Common.MessageHandler.Tracing;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageDialog
{
    /// <summary>
    /// Outside this class's own code, only the ExpandDetails setter raises change notifications,
    /// for ExpandDetails and DetailsButtonText. Caption, HasDetails and IsHelpAvailable change
    /// silently, so set them before the view reads them.
    /// </summary>
    internal class MessageDialogViewModel : ViewModel
    {
        private readonly ManageMessageDialogService service;
        private readonly IMessage mainMessage;
        /// <summary>
        /// The three button fields are assigned by the format switch in the constructor. For an
        /// unknown format the constructor throws ArgumentOutOfRangeException when it reaches the
        /// default button step, so no instance exists with these fields unset.
        /// </summary>
        private readonly CloseButtonViewModel button1;
        private readonly CloseButtonViewModel button2;
        private readonly CloseButtonViewModel button3;
        /// <summary>
        /// Evaluated once at construction. HelpCommand's CanExecute returns this cached value, so
        /// later changes in the service are not seen by an open dialog.
        /// </summary>
        private readonly bool canExecuteHelpCommand;

        /// <summary>
        /// Holds None or the last value that passed validation in the DefaultButton setter. None
        /// stands for the format default.
        /// </summary>
        private DialogResultCode defaultButton;
        /// <summary>
        /// Stays null until a button command runs Close. ResultCode uses null to mean the dialog
        /// was dismissed without a button.
        /// </summary>
        private DialogResultCode? resultCode;
        private bool expandDetails;

        /// <summary>
        /// None is accepted for every format and means the default is chosen from the format;
        /// unknown formats throw.
        /// </summary>
        private static bool IsValidDialogResultCode(DialogResultCode code, DialogFormat format)
        {
            if (code == DialogResultCode.None)
            {
                return true;
            }

            switch (format)
            {
                // The single button of the OK format carries Close, not Ok, so Ok is rejected here
                // for OK but accepted for Info and the error formats.
                case DialogFormat.OK:
                    return code == DialogResultCode.Close;
                case DialogFormat.Info:
                case DialogFormat.Error:
                case DialogFormat.Error2:
                    return code == DialogResultCode.Ok;
                case DialogFormat.OKCancel:
                    return code == DialogResultCode.Ok || code == DialogResultCode.Cancel;
                case DialogFormat.RetryCancel:
                    return code == DialogResultCode.Retry || code == DialogResultCode.Cancel;
                // This format has Retry, Ignore and Abort buttons and no Cancel, so a Cancel
                // default is rejected here.
                case DialogFormat.RetryCancelContinue:
                    return code == DialogResultCode.Retry || code == DialogResultCode.Ignore ||
                           code == DialogResultCode.Abort;
                case DialogFormat.YesNo:
                    return code == DialogResultCode.Yes || code == DialogResultCode.No;
                case DialogFormat.YesNoCancel:
                    return code == DialogResultCode.Yes || code == DialogResultCode.No ||
                           code == DialogResultCode.Cancel;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For every format this returns the code of Button1 as built in the constructor. A
        /// fallback default therefore always lands on the first button, for example Retry for
        /// RetryCancelContinue.
        /// </summary>
        private static DialogResultCode GetDefaultDialogResultCode(DialogFormat format)
        {
            switch (format)
            {
                case DialogFormat.OK:
                    return DialogResultCode.Close;
                case DialogFormat.Info:
                case DialogFormat.OKCancel:
                case DialogFormat.Error:
                case DialogFormat.Error2:
                    return DialogResultCode.Ok;
                case DialogFormat.RetryCancel:
                case DialogFormat.RetryCancelContinue:
                    return DialogResultCode.Retry;
                case DialogFormat.YesNo:
                case DialogFormat.YesNoCancel:
                    return DialogResultCode.Yes;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Null means the format has no cancel-like button, so the title bar close is disabled for
        /// it (YesNo, RetryCancelContinue).
        /// </summary>
        private static DialogResultCode? GetCancelDialogResultCode(DialogFormat format)
        {
            // For single-button formats the cancel result is that button's own code. For OKCancel,
            // RetryCancel and YesNoCancel it is the Cancel button.
            switch (format)
            {
                case DialogFormat.OK:
                    return DialogResultCode.Close;
                case DialogFormat.Info:
                case DialogFormat.Error:
                case DialogFormat.Error2:
                    return DialogResultCode.Ok;
                case DialogFormat.OKCancel:
                case DialogFormat.RetryCancel:
                case DialogFormat.YesNoCancel:
                    return DialogResultCode.Cancel;
                case DialogFormat.RetryCancelContinue:
                case DialogFormat.YesNo:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both arguments are dereferenced right away, so neither may be null.
        /// </summary>
        internal MessageDialogViewModel(ManageMessageDialogService service, IMessage mainMessage)
        {
            this.service = service;
            this.mainMessage = mainMessage;

            // The module name of the message serves as the initial caption.
            Caption = mainMessage.ModuleName;
            // Goes through the property setter, so PropertyChanged may fire here, before the
            // window has subscribed.
            ExpandDetails = service.ExpandDetails;
            IsHelpAvailable = service.IsHelpAvailable;
            canExecuteHelpCommand = this.service.CanExecuteHelpCommand(this.mainMessage);

            Severity = mainMessage.Severity;
            MessageInlines = RichTextHelper.FormatMessageText(mainMessage, service, false);
            DialogFormat = mainMessage.DialogInfo;
            // Buttons that are not needed are built with the parameterless constructor so the
            // bindings always find three buttons.
            switch (DialogFormat)
            {
                case DialogFormat.OK:
                    // The last argument is true exactly on the button whose code equals
                    // GetCancelDialogResultCode for the format. It is false on all three buttons
                    // of YesNo and RetryCancelContinue, which have no cancel code.
                    button1 = new CloseButtonViewModel(DialogResultCode.Close, Resources.ButtonCaptionClose, true);
                    button2 = new CloseButtonViewModel();
                    button3 = new CloseButtonViewModel();
                    break;
                case DialogFormat.Info:
                    button1 = new CloseButtonViewModel(DialogResultCode.Ok, Resources.ButtonCaptionOk, true);
                    button2 = new CloseButtonViewModel();
                    button3 = new CloseButtonViewModel();
                    break;
                case DialogFormat.OKCancel:
                    button1 = new CloseButtonViewModel(DialogResultCode.Ok, Resources.ButtonCaptionOk, false);
                    button2 = new CloseButtonViewModel(DialogResultCode.Cancel, Resources.ButtonCaptionCancel, true);
                    button3 = new CloseButtonViewModel();
                    break;
                case DialogFormat.RetryCancel:
                    button1 = new CloseButtonViewModel(DialogResultCode.Retry, Resources.ButtonCaptionRetry, false);
                    button2 = new CloseButtonViewModel(DialogResultCode.Cancel, Resources.ButtonCaptionCancel, true);
                    button3 = new CloseButtonViewModel();
                    break;
                case DialogFormat.RetryCancelContinue:
                    button1 = new CloseButtonViewModel(DialogResultCode.Retry, Resources.ButtonCaptionRetry, false);
                    button2 = new CloseButtonViewModel(DialogResultCode.Ignore, Resources.ButtonCaptionIgnore, false);
                    button3 = new CloseButtonViewModel(DialogResultCode.Abort, Resources.ButtonCaptionAbort, false);
                    break;
                case DialogFormat.YesNo:
                    button1 = new CloseButtonViewModel(DialogResultCode.Yes, Resources.ButtonCaptionYes, false);
                    button2 = new CloseButtonViewModel(DialogResultCode.No, Resources.ButtonCaptionNo, false);
                    button3 = new CloseButtonViewModel();
                    break;
                case DialogFormat.YesNoCancel:
                    button1 = new CloseButtonViewModel(DialogResultCode.Yes, Resources.ButtonCaptionYes, false);
                    button2 = new CloseButtonViewModel(DialogResultCode.No, Resources.ButtonCaptionNo, false);
                    button3 = new CloseButtonViewModel(DialogResultCode.Cancel, Resources.ButtonCaptionCancel, true);
                    break;
                case DialogFormat.Error:
                case DialogFormat.Error2:
                    button1 = new CloseButtonViewModel(DialogResultCode.Ok, Resources.ButtonCaptionOk, true);
                    button2 = new CloseButtonViewModel();
                    button3 = new CloseButtonViewModel();
                    break;
            }

            // A default button from the message that does not fit the format is replaced by the
            // format default, e.g. Yes for YesNoCancel.
            DialogResultCode requestedDefault = mainMessage.DefaultButton;
            // Assigning through the property validates the code a second time and runs
            // UpdateDefaultButton, so the IsDefault flags are already set when construction ends.
            // Example: a YesNo message asking for Cancel fails the check and gets Yes, which marks
            // Button1.
            DefaultButton = IsValidDialogResultCode(requestedDefault, DialogFormat)
                ? requestedDefault
                : GetDefaultDialogResultCode(DialogFormat);
        }

        internal ManageMessageDialogService MessageDialogService
        {
            get { return service; }
        }

        internal TraceWriterAdapter Trace
        {
            get { return MessageDialogService.Trace; }
        }

        /// <summary>
        /// The service may suppress the dialog for some formats.
        /// </summary>
        internal bool MustShowDialog()
        {
            // The decision is left entirely to the service, keyed on the dialog format alone.
            return service.MustShowMessageDialog(DialogFormat);
        }

        // Build the actual text
        private void CopyMessageToClipboard()
        {
            // Triggers the message text before the clipboard text is composed.
            mainMessage.GetMessageText();

            // The try covers composing the text as well as setting the clipboard. If
            // GetClipboardText fails, the failure is traced and nothing is copied.
            try
            {
                StringBuilder text = new StringBuilder();

                // Appends the clipboard form of the message into the builder. The builder's final
                // content is what gets copied.
                MessageHelper.GetClipboardText(mainMessage, text);
                // Clipboard failures are traced and ignored so copying never aborts the dialog.
                Clipboard.SetData(DataFormats.UnicodeText, text.ToString());
            }
            catch (Exception e)
            {
                Trace.ExceptionIgnored(e);
            }
        }

        /// <summary>
        /// HasDetails raises no notification, and the window reads it once in OnSourceInitialized
        /// to choose its layout, so this must run before the window is shown.
        /// </summary>
        internal void OnShowing(bool hasDetailsMessages)
        {
            HasDetails = hasDetailsMessages;
        }

        /// <summary>
        /// Only formats that offer a real choice report the user's selection back to the message
        /// handler; single button formats submit nothing.
        /// </summary>
        internal void SubmitResultMessage(DialogResultCode result)
        {
            // OK, Info, Error and Error2 fall through this switch without a case, so for them the
            // result is dropped.
            switch (DialogFormat)
            {
                case DialogFormat.YesNo:
                case DialogFormat.YesNoCancel:
                case DialogFormat.OKCancel:
                case DialogFormat.RetryCancel:
                case DialogFormat.RetryCancelContinue:
                    {
                        // Each result code maps to its own user-selection message type, None
                        // included. An unlisted code throws before anything is submitted.
                        BaseMessage usrMessage = null;
                        switch (result)
                        {
                            case DialogResultCode.None:
                                usrMessage = new UserSelectNone();
                                break;
                            case DialogResultCode.Ok:
                                usrMessage = new UserSelectOk();
                                break;
                            case DialogResultCode.Cancel:
                                usrMessage = new UserSelectCancel();
                                break;
                            case DialogResultCode.Abort:
                                usrMessage = new UserSelectAbort();
                                break;
                            case DialogResultCode.Retry:
                                usrMessage = new UserSelectRetry();
                                break;
                            case DialogResultCode.Ignore:
                                usrMessage = new UserSelectIgnore();
                                break;
                            case DialogResultCode.Yes:
                                usrMessage = new UserSelectYes();
                                break;
                            case DialogResultCode.No:
                                usrMessage = new UserSelectNo();
                                break;
                            case DialogResultCode.Close:
                                usrMessage = new UserSelectClose();
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("result");
                        }

                        // Submission happens inside the format case, so it is reached only for the
                        // five choice formats.
                        service.MessageHandler.SubmitMessage(usrMessage, null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// The code is stored before CloseDialog is invoked, so anything reading ResultCode while
        /// the window closes sees the clicked button. Without a CloseDialog action the code is
        /// still recorded, but nothing closes.
        /// </summary>
        private void Close(DialogResultCode result)
        {
            resultCode = result;
            if (CloseDialog != null)
            {
                CloseDialog();
            }
        }

        /// <summary>
        /// False for YesNo and RetryCancelContinue. The window uses this to disable the title bar
        /// close box.
        /// </summary>
        internal bool HasCancelCommand
        {
            get { return GetCancelDialogResultCode(DialogFormat) != null; }
        }

        /// <summary>
        /// Without a button click the result is the cancel code of the format, or Cancel when the
        /// format has none.
        /// </summary>
        internal DialogResultCode ResultCode
        {
            // Example: an OK dialog closed by the title bar reports Close, and a YesNo dialog
            // closed without a click reports Cancel, a code none of its buttons carries.
            get
            {
                if (resultCode != null)
                {
                    return resultCode.Value;
                }

                DialogResultCode? cancel = GetCancelDialogResultCode(DialogFormat);
                if (cancel != null)
                {
                    return cancel.Value;
                }

                return DialogResultCode.Cancel;
            }
        }

        /// <summary>
        /// Supplied by whoever shows the dialog. It is invoked with no arguments from Close.
        /// </summary>
        internal Action CloseDialog { get; set; }

        internal string Caption { get; set; }

        public Severity Severity { get; private set; }

        /// <summary>
        /// Calls GetMessageText on every read. Nothing is cached here, unlike MessageInlines.
        /// </summary>
        public string MessageText
        {
            get { return mainMessage.GetMessageText(); }
        }

        /// <summary>
        /// Built once in the constructor from the message and service. Later changes to the message
        /// do not reach it.
        /// </summary>
        public IList<Inline> MessageInlines { get; private set; }

        internal DialogFormat DialogFormat { get; private set; }

        /// <summary>
        /// Invalid values are ignored silently, keeping the previous default button.
        /// </summary>
        internal DialogResultCode DefaultButton
        {
            get { return defaultButton; }
            // A valid value re-runs UpdateDefaultButton even when it equals the current one. No
            // change notification is raised; the buttons' own IsDefault flags carry the change.
            set
            {
                if (!IsValidDialogResultCode(value, DialogFormat))
                {
                    return;
                }
                defaultButton = value;
                UpdateDefaultButton();
            }
        }

        /// <summary>
        /// Throws unless the text is non-empty and the code belongs to a visible button of this
        /// dialog.
        /// </summary>
        internal void SetButtonText(DialogResultCode button, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("text");
            }

            CloseButtonViewModel vm = null;
            // Buttons are matched in order and the first equal code wins. The visibility check
            // below then rejects placeholder buttons. Example: SetButtonText(Cancel, text) on a
            // YesNo dialog finds no visible Cancel button and throws.
            if (button1.Code == button)
            {
                vm = button1;
            }
            else if (button2.Code == button)
            {
                vm = button2;
            }
            else if (button3.Code == button)
            {
                vm = button3;
            }

            if (vm != null && vm.IsVisible)
            {
                vm.Text = text;
            }
            else
            {
                throw new ArgumentException("button");
            }
        }

        /// <summary>
        /// None marks the format default button, so exactly one matching button at most is default.
        /// </summary>
        private void UpdateDefaultButton()
        {
            // DefaultButton only ever holds None or a code valid for the format, and every valid
            // code is carried by one of the three buttons, so a button is always found.
            DialogResultCode result = DefaultButton;
            if (result == DialogResultCode.None)
            {
                result = GetDefaultDialogResultCode(DialogFormat);
            }

            // All three flags are cleared first so a previously chosen default does not stay set
            // when the default moves to another button.
            button1.IsDefault = false;
            button2.IsDefault = false;
            button3.IsDefault = false;
            if (button1.Code == result)
            {
                button1.IsDefault = true;
            }
            else if (button2.Code == result)
            {
                button2.IsDefault = true;
            }
            else if (button3.Code == result)
            {
                button3.IsDefault = true;
            }
        }

        public CloseButtonViewModel Button1
        {
            get { return button1; }
        }

        public CloseButtonViewModel Button2
        {
            get { return button2; }
        }

        public CloseButtonViewModel Button3
        {
            get { return button3; }
        }

        /// <summary>
        /// Copied from the service at construction. Setting it later raises no notification.
        /// </summary>
        public bool IsHelpAvailable { get; set; }

        public bool HasDetails { get; private set; }

        public bool ExpandDetails
        {
            get { return expandDetails; }
            set
            {
                if (expandDetails != value)
                {
                    // Both notifications are needed: the window listens for ExpandDetails to
                    // resize, and the details button caption is derived from it.
                    expandDetails = value;
                    OnPropertyChanged("ExpandDetails");
                    OnPropertyChanged("DetailsButtonText");
                }
            }
        }

        /// <summary>
        /// The caption shown depends on the expanded state and is refreshed together with
        /// ExpandDetails.
        /// </summary>
        public string DetailsButtonText
        {
            get { return ExpandDetails ? Resources.ButtonCaptionExpandDetails : Resources.ButtonCaptionCollapseDetails; }
        }

        /// <summary>
        /// A new command is returned on each get; the result code is taken from the button when
        /// clicked.
        /// </summary>
        public ICommand Button1Command
        {
            get { return new RelayCommand(obj => Close(button1.Code)); }
        }

        public ICommand Button2Command
        {
            get { return new RelayCommand(obj => Close(button2.Code)); }
        }

        public ICommand Button3Command
        {
            get { return new RelayCommand(obj => Close(button3.Code)); }
        }

        public ICommand HelpCommand
        {
            // Execution is delegated to the service for this message. CanExecute only consults the
            // flag cached at construction, which the window's context help also checks before
            // executing.
            get { return new RelayCommand(obj => service.DoExecuteHelpCommand(mainMessage), obj => canExecuteHelpCommand); }
        }

        public ICommand ExpandDetailsCommand
        {
            // Toggles through the property rather than the field, so the notifications fire and
            // the window expands or collapses its details area.
            get { return new RelayCommand(obj => ExpandDetails = !ExpandDetails); }
        }

        public ICommand CopyMessageCommand
        {
            // The copy runs on each execution, so the text reflects the message at that moment.
            get { return new RelayCommand(obj => CopyMessageToClipboard()); }
        }
    }
}
