/*
 * Shows a dialog with selected ICommand values beside fixed captions, copied into the labels once
 * at construction, so later changes to the command do not appear. The Show Control Names button
 * starts Notepad, waits, and writes a fixed list of label names into its first child window
 * through Win32 calls. Any exception on that path is logged through the injected logger instead of
 * escaping.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help
{
    public partial class TestModeDialog : Form
    {
        private readonly ILogger logger;
        /// <summary>
        /// The text sent to Notepad lists the label names as they are declared in the designer
        /// file, so renaming a label there leaves this list out of date.
        /// </summary>
        private const string LabelControlNames = "Label Control Names for Values:\r\n" +
            "-------------------------------\r\n" +
            "\r\n" +
            "lblValueProduct\r\n" +
            "lblValueProductMajorVersion\r\n" +
            "lblValueProductMinorVersion\r\n" +
            "lblValueCommandType\r\n" +
            "lblValueDomain\r\n" +
            "lblValueHelpTopicId\r\n" +
            "lblValueHelpFilename\r\n" +
            "lblValueHelpTopicTitle\r\n" +
            "lblValueHelpFilePath\r\n" +
            "\r\n" +
            "Label Control Names for Captions:\r\n" +
            "---------------------------------\r\n" +
            "\r\n" +
            "lblCaptionProduct\r\n" +
            "lblCaptionProductMajorVersion\r\n" +
            "lblCaptionProductMinorVersion\r\n" +
            "lblCaptionCommandType\r\n" +
            "lblCaptionDomain\r\n" +
            "lblCaptionHelpTopicId\r\n" +
            "lblCaptionHelpFilename\r\n" +
            "lblCaptionHelpTopicTitle\r\n" +
            "lblCaptionHelpFilePath";

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, string lParam);
        
        public TestModeDialog(ILogger logger, ICommand command)
        {
            // Must run before the label assignments, because the labels are created inside
            // InitializeComponent and are null until then.
            InitializeComponent();
            this.logger = logger;

            lblValueProduct.Text = command.ProductName;
            lblValueProductMajorVersion.Text = command.ProductVersionMajor;
            lblValueProductMinorVersion.Text = command.ProductVersionMinor;
            lblValueCommandType.Text = command.CommandType.ToString();
            lblValueDomain.Text = command.Domain;
            lblValueHelpTopicId.Text = command.HelpDocId;
            lblValueHelpFilename.Text = command.HelpFileName;
            lblValueHelpTopicTitle.Text = command.HelpTopicTitle;
            lblValueHelpFilePath.Text = command.HelpFilePath;
        }

        private void BtnShowControlNamesClick(object sender, EventArgs e)
        {
            try
            {
                var startedProcess = Process.Start("notepad.exe");
                // Fixed 1000 ms wait so that Notepad can create its window before MainWindowHandle
                // is read below.
                Thread.Sleep(1000);
                // Only the instance just started is used, so other open editors are left untouched.
                var process = startedProcess != null ? new[] { startedProcess } : new Process[0];
                if (process.Length > 0)
                {
                    if (process[0] != null)
                    {
                        // With a null class and title, FindWindowEx returns the first child window
                        // of Notepad's main window, and that window receives the text.
                        var notepadControlHandle = FindWindowEx(process[0].MainWindowHandle, IntPtr.Zero, null, null);
                        // 0xC is the Win32 WM_SETTEXT message, which replaces that window's text
                        // with LabelControlNames.
                        SendMessage(notepadControlHandle, 0xC, 0, LabelControlNames);
                    }
                }
            }
            catch (Exception exception)
            {
                // Also catches Process.Start failures, for example when notepad.exe cannot be
                // found; the click then only logs an error.
                logger.Log(exception, MessageType.Error);
            }
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
