/*
 * Shows message boxes for the IUserInteraction and IErrorDialog exports. Each overload fills one
 * default and calls the next: an empty caption, then the OK button, then no icon, then no default
 * result. The five-argument overload shows the box owned by the main window when it can. ShowError
 * logs the exception and then shows its message as an error box.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using torneTec.InstallationManager.Interfaces;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// Message boxes over the main window, and errors shown as message boxes.
    /// </summary>
    [Export(typeof(IUserInteraction))]
    [Export(typeof(IErrorDialog))]
    internal class UserInteraction : IUserInteraction, IErrorDialog
    {
        public MessageBoxResult ShowMessageBox(string message)
        {
            return this.ShowMessageBox(message, string.Empty);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption)
        {
            return this.ShowMessageBox(message, caption, MessageBoxButton.OK);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            return this.ShowMessageBox(message, caption, buttons, MessageBoxImage.None);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return this.ShowMessageBox(message, caption, buttons, icon, MessageBoxResult.None);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultButton)
        {
            // An unowned box is shown when there is no application, no main window, or the main
            // window is not yet visible, for example before Show.
            Window owner = Application.Current?.MainWindow;
            return owner != null && owner.IsVisible
                ? MessageBox.Show(owner, message, caption, buttons, icon, defaultButton)
                : MessageBox.Show(message, caption, buttons, icon, defaultButton);
        }

        public void ShowError(Exception exception)
        {
            // The exception is logged before the box because the box blocks until it is dismissed.
            SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.ShowError));
            this.ShowMessageBox(exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
