/*
 * After a Yes/No prompt, prints either a fixed file or the text of a RichTextBox by starting
 * WordPad with "/p" and waiting for it to exit. With no file given at construction, each run saves
 * the box's content as RTF to a timestamped temp file, prints that file, and deletes it afterwards
 * in a finally block. Print failures are only logged as warnings.
 */
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Properties;
using Tornetec.SetupGen.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class PrintCommand : BaseCommand
    {
        /// <summary>
        /// The file to print; for dynamic content it is cleared and set again on each run.
        /// </summary>
        private string Src { get; set; }

        /// <summary>
        /// True when the constructor got a null or empty file, meaning the RichTextBox parameter
        /// supplies the content.
        /// </summary>
        private bool DynamicContent { get; }

        public PrintCommand(string printFile)
        {
            if (string.IsNullOrEmpty(printFile))
            {
                DynamicContent = true;
            }
            else
            {
                DynamicContent = false;
            }

            Src = printFile;
        }

        public void Execute(object parameter)
        {
            var result = DsModernDialog.ShowMessage(
                Resources._Are_you_shure_to_print,
                Resources.Print_command,
                MessageBoxButton.YesNo,
                false);

            // Clearing Src, even on No, makes each Yes build a fresh temp file instead of reusing
            // the one from the previous run.
            if (DynamicContent)
            {
                Src = string.Empty;
            }

            if (result == MessageBoxResult.Yes)
            {
                // The timestamp name, for example
                // 2024-05-01_13-07-42_temp_SummaryPrint_torneTec_Setup.rtf, keeps runs from
                // sharing a file.
                var dynamicTempFile = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}_temp_SummaryPrint_torneTec_Setup.rtf";
                var tempSummaryFile = Path.Combine(Path.GetTempPath(), dynamicTempFile);

                // An empty Src means dynamic content; the parameter must then be a RichTextBox, or
                // the cast throws InvalidCastException.
                if (string.IsNullOrEmpty(Src))
                {
                    Src = Path.Combine(tempSummaryFile);
                    var richTextBox = (RichTextBox)parameter;
                    // A leftover file with the same name, made within the same second, is removed,
                    // with its attributes cleared first so that a read-only file can be deleted.
                    if (File.Exists(tempSummaryFile))
                    {
                        File.SetAttributes(tempSummaryFile, FileAttributes.Normal);
                        File.Delete(tempSummaryFile);
                    }
                    using (var fs = File.Open(Src, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write))
                    {
                        // SelectAll makes the saved selection cover the whole document, and it
                        // also changes the box's visible selection.
                        richTextBox.SelectAll();
                        richTextBox.Selection.Save(fs, DataFormats.Rtf);
                        fs.Close();
                    }
                }

                if (!string.IsNullOrEmpty(Src))
                {
                    try
                    {
                        // When ProgramW6432 is not set, nothing is printed and no warning is
                        // logged.
                        var programDir = Environment.GetEnvironmentVariable("ProgramW6432");
                        if (programDir != null)
                        {
                            var wordPad = Path.Combine(programDir, "Windows NT", "Accessories", "wordpad.exe");
                            if (!string.IsNullOrEmpty(wordPad) && File.Exists(wordPad))
                            {
                                var p = new Process();
                                var src = Src;
                                // A path with spaces is quoted so WordPad receives it as one
                                // argument.
                                if (src.Contains(" "))
                                {
                                    src = "\"" + src + "\"";
                                }

                                p.StartInfo.FileName = wordPad;
                                p.StartInfo.Arguments = "/p " + src;
                                p.StartInfo.CreateNoWindow = false;
                                p.Start();
                                // Waiting for WordPad to exit keeps the finally block from
                                // deleting the temp file while WordPad is still using it.
                                p.WaitForExit();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogWarningMessage($"Could not print document <{Src}>. Reason: <{ex.Message}>");
                    }
                    finally
                    {
                        // Only the timestamped temp file is deleted, so a fixed Src file given to
                        // the constructor is kept.
                        if (File.Exists(tempSummaryFile))
                        {
                            File.SetAttributes(tempSummaryFile, FileAttributes.Normal);
                            File.Delete(tempSummaryFile);
                        }
                    }
                }
            }
        }
    }
}
