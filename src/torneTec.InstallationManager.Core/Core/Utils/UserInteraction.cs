using System;
using System.Text;
using System.Windows;

using torneTec.InstallationManager.Interfaces;
using torneTec.SessionManager;

using CommonServiceLocator;

namespace torneTec.InstallationManager.Core.Utils
{
    /// <summary>
    /// A static class providing access to <see cref="IUserInteraction"/> functionalities.
    /// </summary>
    internal static class UserInteraction
    {
        /// <summary>
        /// Displays a message box that has a message.
        /// </summary>
        /// <param name="message">A String that specifies the text to display.</param>
        /// <returns>A System.Windows.MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        internal static MessageBoxResult ShowMessageBox(string message)
        {
            // The service is resolved on every call. Any failure, in resolving it or in showing
            // the box, is logged, and the caller gets OK as if the user had confirmed.
            try
            {
                IUserInteraction userInteraction = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return userInteraction.ShowMessageBox(message);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, ex, "ShowMessageBox");
            }

            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption.
        /// </summary>
        /// <param name="message">A string that specifies the text to display.</param>
        /// <param name="caption">A string that specifies the text to display in the title bar.</param>
        /// <returns>A System.Windows.MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption)
        {
            // Same fallback as the one-argument overload: failures are logged and OK is returned.
            try
            {
                IUserInteraction userInteraction = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return userInteraction.ShowMessageBox(message, caption);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, ex, "ShowMessageBox");
            }

            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, and button.
        /// </summary>
        /// <param name="message">A string that specifies the text to display.</param>
        /// <param name="caption">A string that specifies the text to display in the title bar.</param>
        /// <param name="buttons">A System.Windows.MessageBoxButton value that specifies the button or buttons to display.</param>
        /// <returns>A System.Windows.MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            try
            {
                IUserInteraction userInteraction = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return userInteraction.ShowMessageBox(message, caption, buttons);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, ex, "ShowMessageBox");
            }

            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, button, and icon.
        /// </summary>
        /// <param name="message">A string that specifies the text to display.</param>
        /// <param name="caption">A string that specifies the text to display in the title bar.</param>
        /// <param name="buttons">A System.Windows.MessageBoxButton value that specifies the button or buttons to display.</param>
        /// <param name="icon">A System.Windows.MessageBoxImage value that specifies the icon to display.</param>
        /// <returns>A System.Windows.MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        internal static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            // Failures are logged; OK is returned, or Cancel when OKCancel buttons
            // were requested.
            try
            {
                IUserInteraction userInteraction = ServiceLocator.Current.GetInstance<IUserInteraction>();
                return userInteraction.ShowMessageBox(message, caption, buttons, icon);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, ex, "ShowMessageBox");
            }

            return buttons == MessageBoxButton.OKCancel ? MessageBoxResult.Cancel : MessageBoxResult.OK;
        }

        /// <summary>
        /// Checks for running programs which could conflict with installation or update operations.
        /// </summary>
        /// <returns>Returns a value indicating if there are running programs.</returns>
        /// <remarks>GUI programs are asked to close and non GUI programs are killed automatically, if possible.</remarks>
        internal static bool CheckForRunningPrograms()
        {
            // Once no GUI program conflicts, returns whatever KillConflictingGuilessPrograms
            // reports. Cancel and any exception give false.
            try
            {
                StringBuilder sb;
                do
                {
                    // A fresh builder on each pass, so the message lists only the GUI programs
                    // still running after the user's last retry.
                    sb = new StringBuilder();
                    // Two blank lines separate the prompt from the program list, which is appended
                    // directly after the prompt text.
                    sb.AppendLine();
                    sb.AppendLine();

                    // Re-read on every pass. GUI-less programs are killed only once no GUI program
                    // remains.
                    var installProcesses = RunningProgramsManager.Instance.ConflictingGuiPrograms;
                    if (installProcesses.Count > 0)
                    {
                        foreach (var process in installProcesses)
                            sb.AppendLine(process);
                    }
                    else
                        return RunningProgramsManager.Instance.KillConflictingGuilessPrograms();
                } while (MessageBoxResult.OK == ShowMessageBox(
                    $"Please close the applications below. Press OK to retry or Cancel to abort.{sb}",
                    "Close running applications", MessageBoxButton.OKCancel, MessageBoxImage.Warning));
                // Reached when the dialog returns anything other than OK.
                return false;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(UserInteraction), true, ex, "CheckForRunningPrograms");
            }
            return false;
        }
    }
}
