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
        /// The dialog's window (a ModernUI dialog), kept untyped so that the class loads without WPF.
        /// </summary>
        private object window;

        private string title;

        /// <summary>
        /// The open dialog with content; null when none is open.
        /// </summary>
        public static DsModernDialog Dialog { get; private set; }

        /// <summary>
        /// The button that closed the last dialog with content (Cancel when it was closed otherwise).
        /// </summary>
        public static MessageBoxResult ExecuteResult { get => (MessageBoxResult)executeResult; set => executeResult = (int)value; }

        // The WPF-typed statics are kept as plain values, so that the class loads without WPF.
        private static int executeResult;

        private static object btnMessage;

        /// <summary>
        /// Dialogs are shown; until the main window shows (not in unattended runs) they are not.
        /// </summary>
        public static bool Visible { get; set; }

        public static System.Windows.Forms.MessageBoxDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// The message beside the buttons of the open dialog, hidden until set: why OK was refused.
        /// </summary>
        public static System.Windows.Controls.Label BtnMessage => (System.Windows.Controls.Label)btnMessage;

        /// <summary>
        /// The open dialog with that title, or null.
        /// </summary>
        public static DsModernDialog SearchDialog(string title) => Dialog != null && Dialog.title == title ? Dialog : null;

        public void Close() => ((Window)window).Close();

        public void BringIntoView() => ((Window)window).BringIntoView();

        public bool Focus() => ((Window)window).Focus();

        /// <summary>
        /// A dialog with that content and buttons; with onOk, OK (or Yes) closes it only when onOk
        /// returns true. Returns the button that closed it (<see cref="ExecuteResult"/>).
        /// </summary>
        public static MessageBoxResult ShowMessage(UIElement content, string title, MessageBoxButton button, Func<bool> onOk = null)
        {
            var window = new FirstFloor.ModernUI.Windows.Controls.ModernDialog { Title = title, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var buttons = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var results = button == MessageBoxButton.OK ? new[] { MessageBoxResult.OK } : button == MessageBoxButton.OKCancel ? new[] { MessageBoxResult.OK, MessageBoxResult.Cancel }
                : button == MessageBoxButton.YesNo ? new[] { MessageBoxResult.Yes, MessageBoxResult.No } : new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
            for (int i = 0; i < results.Length; i++)
            {
                var result = results[i];
                var b = new System.Windows.Controls.Button { Content = result.ToString(), MinWidth = 80, Margin = new Thickness(4), IsDefault = i == (int)DefaultButton / 0x100 };
                b.Click += (s, e) =>
                {
                    if ((result == MessageBoxResult.OK || result == MessageBoxResult.Yes) && onOk != null && !onOk())
                    {
                        return;
                    }

                    ExecuteResult = result;
                    window.Close();
                };
                buttons.Children.Add(b);
            }

            btnMessage = new System.Windows.Controls.Label { Visibility = Visibility.Collapsed };
            buttons.Children.Insert(0, BtnMessage);
            var panel = new System.Windows.Controls.DockPanel { Margin = new Thickness(12) };
            System.Windows.Controls.DockPanel.SetDock(buttons, System.Windows.Controls.Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            window.Content = panel;
            ExecuteResult = MessageBoxResult.Cancel;
            Dialog = new DsModernDialog { window = window, title = title };
            try
            {
                window.ShowDialog();
            }
            finally
            {
                Dialog = null;
            }

            return ExecuteResult;
        }

        /// <summary>
        /// Shows the text of the file.
        /// </summary>
        public static MessageBoxResult ShowMessage(FileInfo file, string title, MessageBoxButton button, bool scrollable)
        {
            var text = new System.Windows.Controls.TextBlock { Text = File.ReadAllText(file.FullName), TextWrapping = TextWrapping.Wrap, MaxWidth = 600 };
            return ShowMessage(scrollable ? new System.Windows.Controls.ScrollViewer { Content = text, MaxHeight = 400 } : (UIElement)text, title, button);
        }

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
