/*
 * Shows the TraceLogger log file in a text box when the tab loads and when Refresh is clicked.
 * Clear asks MessageHandler to clear the trace and then reads the file again.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.Logging;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.DiagnosticsGUI
{
    /// <summary>
    /// The diagnostics tab: the installation manager's log, refreshed and cleared on request.
    /// </summary>
    public partial class DiagnosticsView : UserControl
    {
        public DiagnosticsView()
        {
            InitializeComponent();
        }

        private void ShowLog()
        {
            // The whole file is read again on each call. A log file that does not exist shows as
            // an empty box.
            this.textBoxLog.Text = File.Exists(TraceLogger.LogFilePath) ? File.ReadAllText(TraceLogger.LogFilePath) : string.Empty;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ShowLog();
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            this.ShowLog();
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            MessageHandler.Instance.ClearTrace();
            // Reading the log again after clearing makes the box show what is left in the file.
            this.ShowLog();
        }
    }
}
