/*
 * Starts the separate LicBNotify.exe program from the application's bin directory with no
 * arguments, but only when the application is configured for license borrowing. A launch failure
 * is logged and not rethrown.
 */
using System;

namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    public class LicBorrowingNotifier
    {
        public static void LaunchLicBorrowingNotifier()
        {
            if (ApplicationState.Instance.IsConfiguredForLicenseBorrowing())
            {
                try
                {
                    string licBNotifyPath = System.IO.Path.Combine(ApplicationState.Instance.AppDirBin, "LicBNotify.exe");
                    OS.SystemService.StartExternalProcess(licBNotifyPath, string.Empty);
                }
                catch (Exception ex)
                {
                    UserMessages.MessageHandler.Instance.WriteExceptionToLog("Failed launching LicBNotify.exe.", ex, true);
                }
            }
        }
    }
}
