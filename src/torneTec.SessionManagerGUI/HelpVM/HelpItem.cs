/*
 * Describes one entry of the help page and opens its target when chosen. Execute dispatches on the
 * Action text: pdf opens a document through a new process, web hands the argument to
 * Process.Start, and any other value is only logged. For pdf the registry is checked for an
 * application registered to open PDF files; the document is opened either way, and a message is
 * shown when none is found. Failures are logged rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using torneTec.SessionManagerGUI.UserMessages;
using i = torneTec.SessionManagerGUI.Properties.Resources;
using Microsoft.Win32;

namespace torneTec.SessionManagerGUI.HelpVM
{
    public class HelpItem
    {
        public string Title { get; set; }
        public string Description { get; set; }

        private bool IsApplicationToOpenPdfFileRegistered()
        {
            try
            {
                // The default value of HKEY_CLASSES_ROOT\.PDF names a file type key; a handler
                // counts as registered only if that key has a Shell\Open\Command subkey, and any
                // missing step returns false.
                using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(".PDF"))
                {
                    if (k != null)
                    {
                        var s = k.GetValue(null) as string;
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            using (RegistryKey kPdfApp = Registry.ClassesRoot.OpenSubKey(s))
                            {
                                if (kPdfApp != null)
                                {
                                    using (RegistryKey kPdfAppCommand = kPdfApp.OpenSubKey(@"Shell\Open\Command"))
                                    {
                                        if (kPdfAppCommand != null)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to read registry for default open command for '.pdf' files.", ex, true);
            }

            return false;
        }

        internal void Execute()
        {
            // Matching is exact and case-sensitive, so values such as PDF or Web fall into the
            // default branch.
            switch (this.Action)
            {
                case "pdf":
                    if (IsApplicationToOpenPdfFileRegistered())
                    {
                        OpenDocument(this.ActionArgument);
                    }
                    else
                    {
                        // The open is still tried, so a handler registered in some other way still
                        // works; the message follows the attempt.
                        OpenDocument(this.ActionArgument);
                        MessageHandler.Instance.WriteToLogAndDisplay(i.HelpView_MissingPdfApp, i.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                    }
                    break;
                case "web":
                    OpenWeb(this.ActionArgument);
                    break;
                default:
                    MessageHandler.Instance.WriteToLog("Unknown action type.", true);
                    break;
            }
        }
        
        private void OpenDocument(string relPath)
        {
         
            try
            {
                // Looks for running processes whose name equals the given path and starts a new
                // one only when none is found.
                Process[] p = Process.GetProcessesByName(relPath);
                if (p.Length == 0)
                {
                    Process doc = new Process();
                    doc.StartInfo.FileName = relPath;
                    // Start returns false when no new process was started; this is only logged and
                    // not shown.
                    if (!doc.Start())
                    {
                        MessageHandler.Instance.WriteToLog(string.Format("Open shell for '{0}' failed.", relPath), false);
                    }
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Launching '{0}' failed. Possibly the file does not exist at the specified location.", relPath), e, true);
            }
        }

        private void OpenWeb(string uri)
        {
            try
            {
                // Null or empty targets are ignored without a message.
                if (!string.IsNullOrEmpty(uri))
                {
                    Process.Start(new ProcessStartInfo(uri));
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Launching '{0}' failed. ", uri), e, true);
            }
        }

        public string Image { get; set; }
        public string ActionArgument { get; set; }
        public string Action { get; set; }
    }
}
