/*
 * On construction, shows the fault file name held by ApplicationState and the text that file
 * contains.
 */
using System;
using System.IO;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.DiagnosticsGUI
{
    /// <summary>
    /// The report of a program fault that /ProgramFault:&lt;file&gt; named.
    /// </summary>
    public partial class ProgramFaultView : UserControl
    {
        public ProgramFaultView()
        {
            InitializeComponent();
            // The name is shown before the file is read, so it stays visible even when the read
            // fails.
            string fileName = ApplicationState.Instance.ProgramFaultFileName;
            this.textBlockFileName.Text = fileName;
            try
            {
                // A null or empty name gives an empty box without touching the disk.
                this.textBoxFault.Text = string.IsNullOrEmpty(fileName) ? string.Empty : File.ReadAllText(fileName);
            }
            catch (Exception exc)
            {
                // On failure the box keeps its text from initialization, and the error goes to the
                // log.
                MessageHandler.Instance.WriteExceptionToLog("Reading the program fault file '" + fileName + "' failed.", exc, true);
            }
        }
    }
}
