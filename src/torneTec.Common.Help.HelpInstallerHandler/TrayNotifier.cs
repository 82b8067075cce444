/*
 * Shows the handler's progress in the Windows notification area through one NotifyIcon. Initialize
 * must run first: it builds the hidden icon, loads its image from an embedded resource and signals
 * a named event. ShowStartBalloonTip then reveals the icon, and the two Set methods rewrite its
 * tooltip while work proceeds. ShowEndBalloonTip shows the final balloon, waits, hides the icon
 * and asks the controller to exit with code 0.
 */
namespace torneTec.Common.Help.HelpInstallerHandler
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
    using torneTec.Common.Help.HelpInstallerHandler.Helper;

    public class TrayNotifier
    {
        #region Provate Fields

        private readonly Controller controller;

        /// <summary>
        /// Static, so all instances share one icon and each Initialize replaces it.
        /// </summary>
        private static NotifyIcon trayIcon;

        private const string BalloonTooltipTitle = "torneTec Help";

        private const string BalloonStartMessage = "Setup in progress...";

        private const string BalloonEndMessage = "Setup complete.";

        /// <summary>
        /// Milliseconds passed to ShowBalloonTip.
        /// </summary>
        private const int BalloonToltipTimeout = 2000;

        private readonly EventWaitHandle handlerGuiInitialization;

        #endregion Provate Fields

        #region Constructor

        public TrayNotifier(Controller controller)
        {
            this.controller = controller;
            // Named system-wide handle, created unsignalled: Initialize sets it once the tray icon
            // exists, which the service host waits for before it shows balloons.
            this.handlerGuiInitialization = new EventWaitHandle(false, EventResetMode.ManualReset, "CF4F1178-6EFA-422D-901F-6145C287D67C");
        }

        #endregion Constructor

        #region Methods

        public void Initialize()
        {
            trayIcon = new NotifyIcon() { Visible = false };

            trayIcon.Text = trayIcon.BalloonTipTitle = BalloonTooltipTitle;
            string imageName = "torneTec.Common.Help.HelpInstallerHandler.torneTecHelp.ico";

            Stream inputStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(imageName);

            // A missing resource yields a null stream, leaving the icon without an image rather
            // than failing.
            if (inputStream != null)
            {
                trayIcon.Icon = new Icon(inputStream);
            }

            trayIcon.BalloonTipTitle = BalloonTooltipTitle;

            this.handlerGuiInitialization.Set();
            this.controller.Logger.Log("GUI initialized.", MessageType.Debug);
        }

        public void ShowStartBalloonTip()
        {
            // Requires Initialize first: trayIcon is dereferenced here without a null check.
            trayIcon.Visible = true;
            this.UpdateNotifyIconBalloonTip(new NotifyIconEventArgs() { Message = BalloonStartMessage });
        }

        public void SetCurrentHelpsetName(string action, string helpsetname, int remainingFiles)
        {
            string message = action + ":" + Environment.NewLine + helpsetname + Environment.NewLine + $"Remaining files: {remainingFiles}";
            // Keeps the tooltip within 63 characters, the NotifyIcon text limit, by shortening
            // only the help-set name. With "\r\n" newlines, "Copy", a 50-character name and 3
            // remaining files give 77 characters; diff is 14, the name is cut to 33 characters
            // plus "..." and the message is exactly 63.
            if (message.Length > 63)
            {
                int diff = message.Length - 63;
                helpsetname = helpsetname.Substring(0, helpsetname.Length - diff - 3);
                helpsetname += "...";
                message = action + ":" + Environment.NewLine + helpsetname + Environment.NewLine + $"Remaining files: {remainingFiles}";
                if (message.Length > 63)
                {
                    message = message.Substring(0, 63);
                }
            }

            this.UpdateNotifyIconTooltip(new NotifyIconEventArgs() { Message = message });
        }

        public void SetStandbyTimeout(int timeoutSeconds)
        {
            var message = $"Standby... {Environment.NewLine}Closing application in {timeoutSeconds} seconds.";
            this.UpdateNotifyIconTooltip(new NotifyIconEventArgs() { Message = message });
        }

        public void ShowEndBalloonTip()
        {
            this.UpdateNotifyIconBalloonTip(new NotifyIconEventArgs() { Message = BalloonEndMessage });
            // Blocks the calling thread for five seconds so the balloon can be seen before the
            // icon is hidden and the controller exits.
            Thread.Sleep(5000);
            this.Quit();
        }

        /// <summary>
        /// Like UpdateNotifyIconTooltip, does nothing for null arguments, an empty message or an
        /// icon that Initialize has not yet created.
        /// </summary>
        private void UpdateNotifyIconBalloonTip(NotifyIconEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Message))
            {
                return;
            }

            if (trayIcon == null)
            {
                return;
            }

            trayIcon.BalloonTipTitle = BalloonTooltipTitle;
            trayIcon.BalloonTipText = e.Message;
            trayIcon.ShowBalloonTip(BalloonToltipTimeout);
        }

        private void UpdateNotifyIconTooltip(NotifyIconEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Message))
            {
                return;
            }

            if (trayIcon == null)
            {
                return;
            }

            trayIcon.Text = e.Message;
        }

        private void Quit()
        {
            if (trayIcon != null)
            {
                // Hidden before the controller is asked to exit with code 0.
                trayIcon.Visible = false;
            }

            this.controller.Exit(0);
        }

        #endregion Methods
    }
}
