using System;
using System.Collections.Generic;
using torneTec.Common.Configuration;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Layout of a message browser: a flat list or a tree of parent and child messages.
    /// </summary>
    public enum MessageBrowserViewStyle
    {
        List,
        Tree
    }

    /// <summary>
    /// A column of a message browser or log file view.
    /// </summary>
    public interface IColumnConfiguration
    {
        string Key { get; }

        bool CanRemove { get; }

        bool IsVisible { get; set; }
    }

    /// <summary>
    /// A control that lists messages; created by <see cref="ManageMessageDialogService.CreateMessageBrowserControl"/>.
    /// </summary>
    public interface IMessageBrowser
    {
        void AddMessages(IEnumerable<IMessage> messages);

        void AddMessages(IEnumerable<IMessage> messages, Predicate<IMessage> predicate);

        void ClearMessages();

        /// <summary>
        /// Messages submitted later that fulfil the filter are added; null stops that.
        /// </summary>
        void SetMessageFilter(Predicate<IMessage> filter);

        void ClearMessageFilter();

        void ReadSettings(IReadSettings reader, string section);

        void WriteSettings(IWriteSettings writer, string section);

        MessageBrowserViewStyle ViewStyle { get; set; }

        bool IsHelpAvailable { get; set; }

        bool ShowMessageCount { get; set; }

        bool ShowFilterPanel { get; set; }

        bool CanShowContextHelp();

        void ShowContextHelp();

        bool CanCopyMessages();

        void CopyMessages();

        bool OpenHelp();

        IColumnConfiguration SeverityColumn { get; }

        IColumnConfiguration ModuleNameColumn { get; }

        IColumnConfiguration DateColumn { get; }

        IColumnConfiguration TimeStampColumn { get; }

        IColumnConfiguration MessageTextColumn { get; }

        IColumnConfiguration TitleColumn { get; }

        IColumnConfiguration CategoryColumn { get; }

        IColumnConfiguration MainModuleNumberColumn { get; }

        IColumnConfiguration SubmoduleNumberColumn { get; }

        IColumnConfiguration MessageCodeColumn { get; }
    }

    /// <summary>
    /// A message box with the details of a message.
    /// </summary>
    public interface IMessageDialog
    {
        string Caption { get; set; }

        DialogResultCode DefaultButton { get; set; }

        void SetDetailsMessages(IEnumerable<IMessage> messages);

        IMessageBrowser MessageBrowser { get; }

        bool ExpandDetails { get; set; }

        bool IsHelpAvailable { get; set; }

        bool TopMost { get; set; }

        void SetButtonText(DialogResultCode button, string text);

        DialogResultCode ShowModal(IntPtr owner);

        void ReadSettings(IReadSettings reader, string section);

        void WriteSettings(IWriteSettings writer, string section);
    }

    /// <summary>
    /// A dialog with a message browser.
    /// </summary>
    public interface IMessageBrowserDialog
    {
        void ShowModal(IntPtr owner);

        void Show(IntPtr owner);

        void Close();

        void ReadSettings(IReadSettings reader, string section);

        void WriteSettings(IWriteSettings writer, string section);

        string Caption { get; set; }

        IMessageBrowser MessageBrowser { get; }

        bool IsHelpAvailable { get; set; }

        bool ShowCloseButton { get; set; }

        bool TopMost { get; set; }

        event Action<IMessageBrowserDialog> Closed;
    }

    /// <summary>
    /// A control that shows product log files; created by <see cref="ManageMessageDialogService.CreateLogFileViewControl"/>.
    /// </summary>
    public interface ILogFileView
    {
        event EventHandler<EventArgs> ObserveSessionsChanged;

        /// <summary>
        /// Shows the sessions of the product log and follows what is written to it.
        /// </summary>
        bool ObserveSessions { get; set; }

        bool ShowFilterPanel { get; set; }

        bool ShowDetailsPanel { get; set; }

        void ClearMessages();

        void OpenLogFiles(string[] fileNames);

        void ImportXmlFile(string fileName);

        bool CanExportXmlFile { get; }

        void ExportXmlFile(string fileName);

        bool CanExportV3LogFile { get; }

        void ExportV3LogFile(string fileName);

        void StopObserving();

        bool CanCopyMessages();

        void CopyMessages();

        bool OpenHelp();

        void ReadSettings(IReadSettings reader, string section);

        void WriteSettings(IWriteSettings writer, string section);

        IColumnConfiguration ShowSessionColumn { get; }

        IColumnConfiguration MessageNumberColumn { get; }

        IColumnConfiguration ProductNameColumn { get; }

        IColumnConfiguration ProcessIdColumn { get; }

        IColumnConfiguration SeverityColumn { get; }

        IColumnConfiguration ModuleNameColumn { get; }

        IColumnConfiguration DateColumn { get; }

        IColumnConfiguration TimeStampColumn { get; }

        IColumnConfiguration MessageTextColumn { get; }

        IColumnConfiguration MainModuleNumberColumn { get; }

        IColumnConfiguration SubmoduleNumberColumn { get; }

        IColumnConfiguration MessageCodeColumn { get; }

        IColumnConfiguration ThreadIdColumn { get; }
    }
}
