using System;
using System.IO;
using System.Windows;

namespace torneTec.SetupGen.MasterSetup.Helper.Dialog
{
    /// <summary>
    /// The message dialogs of the setup. The static members that carry no WPF type
    /// (<see cref="ErrorMessage"/>, <see cref="SelectedPath"/>) can be used where no window runs.
    /// </summary>
    public class DsModernDialog
    {
        /// <summary>
        /// The text shown when the folder that the user picked is refused.
        /// </summary>
        public static string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// The folder that the user picked in the last folder dialog.
        /// </summary>
        public static string SelectedPath { get; set; } = string.Empty;

        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button)
        {
            return MessageBox.Show(text, title, button);
        }

        /// <summary>
        /// With isFile, the text names a file whose content is shown.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, bool isFile)
        {
            return MessageBox.Show(isFile && File.Exists(text) ? File.ReadAllText(text) : text, title, button);
        }

        /// <summary>
        /// A message that points to the log files.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string logPath, string title, MessageBoxButton button)
        {
            return MessageBox.Show(text + Environment.NewLine + Environment.NewLine + logPath, title, button);
        }

        /// <summary>
        /// Announces the shutdown of the machine in the given seconds; Cancel keeps it running.
        /// </summary>
        public static MessageBoxResult ShowMessage(int seconds, string text)
        {
            return MessageBox.Show(string.Format(text, seconds), string.Empty, MessageBoxButton.OKCancel);
        }

        public static MessageBoxResult ShowMessageScrollable(string text, string title, MessageBoxButton button)
        {
            return MessageBox.Show(text, title, button);
        }

        /// <summary>
        /// Asks for a folder; the choice is left in <see cref="SelectedPath"/>.
        /// </summary>
        public static MessageBoxResult DsShowMessage(string text, string title, MessageBoxButton button)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = text, SelectedPath = SelectedPath })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return MessageBoxResult.Cancel;
                }

                SelectedPath = dialog.SelectedPath;
                return MessageBoxResult.OK;
            }
        }
    }
}
