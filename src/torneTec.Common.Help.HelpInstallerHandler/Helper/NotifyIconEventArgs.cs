/*
 * Carries the message text TrayNotifier shows in a balloon tip or tooltip.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Helper
{
    using System;

    public class NotifyIconEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
