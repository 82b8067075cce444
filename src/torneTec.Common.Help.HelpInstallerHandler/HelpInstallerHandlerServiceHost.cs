/*
 * Runs the handler's main loop. It opens a WCF endpoint for IOptionsService so clients can submit
 * jobs, hands the controller and logger to the shared HelpInstallerJobManager, and reloads jobs
 * saved by an earlier run. It then polls the queue once a second, processing one job per pass,
 * until the manager says to shut down. Named system-wide events coordinate with other processes:
 * one is waited on for GUI start-up and a receive-ready event is set before polling begins.
 */
using System;
using System.ServiceModel;
using System.Threading;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    /// <summary>
    ///     Service Host for the HelpInstallerHandler
    /// </summary>
    internal class HelpInstallerHandlerServiceHost
    {
        private ServiceHost ServiceHost { get; set; }

        private readonly Controller controller;

        private readonly ILogger logger;

        /// <summary>
        /// Taken from the controller options and passed to the job manager, where an empty queue
        /// then ends the loop at once instead of waiting for the idle timeout.
        /// </summary>
        private readonly bool autostartMode;

        /// <summary>
        /// Created already signaled under a fixed system-wide name; keeping it in a field holds the
        /// handle open while this host lives.
        /// </summary>
        private readonly EventWaitHandle handlerReceiveReadyHandle;

        /// <summary>
        /// Created unsignaled under a fixed system-wide name; Initialize blocks on it until it is
        /// set under that name or the timeout passes.
        /// </summary>
        private readonly EventWaitHandle handlerGuiInitialization;

        /// <summary>
        /// Milliseconds to wait for the GUI event before the loop starts anyway.
        /// </summary>
        private const int GuiInitializationTimeout = 10000;

        /// <summary>
        ///     Created a HelpInstallerHandlerServiceHost instance
        /// </summary>
        /// <param name="controller">Implements commands for the tray notifier and executes the handler</param>
        public HelpInstallerHandlerServiceHost(Controller controller)
        {
            this.controller = controller;
            logger = this.controller.Logger;
            autostartMode = this.controller.HelpInstallerHandlerOptions.Autostart;
            handlerReceiveReadyHandle = new EventWaitHandle(true, EventResetMode.ManualReset,
                "F970676E-E778-4AA0-B8CD-DB401EABAD52");
            handlerGuiInitialization = new EventWaitHandle(false, EventResetMode.ManualReset,
                "CF4F1178-6EFA-422D-901F-6145C287D67C");
        }

        public void Initialize()
        {
            try
            {
                ServiceHost = new ServiceHost(typeof(HelpInstallerHandlerHost));
                var address = new Uri(Resources.CommunicationUri);
                var netNamedPipeBinding = Resources.CreateCommunicationBinding();
                // The open timeout is fixed at ten seconds whatever the created binding had.
                netNamedPipeBinding.OpenTimeout = TimeSpan.FromSeconds(10);
                ServiceHost.AddServiceEndpoint(typeof(IOptionsService), netNamedPipeBinding, address);
                // Fails with AddressAlreadyInUseException when another process already holds the
                // address; the first catch handles that.
                ServiceHost.Open();

                // These static properties must be set before the first Instance read, because the
                // singleton constructor logs through Logger and may call Controller.Exit.
                HelpInstallerJobManager.Logger = logger;
                HelpInstallerJobManager.Controller = controller;
                HelpInstallerJobManager.Instance.AutostartMode = autostartMode;
                HelpInstallerJobManager.Instance.ReadJobFile();

                logger.Log("Wait for GUI initialization...", MessageType.Info);
                // The result of WaitOne is ignored, so after 10000 ms the loop starts whether or
                // not the event was set.
                handlerGuiInitialization.WaitOne(GuiInitializationTimeout);
                logger.Log("GUI initialized.", MessageType.Info);

                SetReceiveReady(true);

                Console.WriteLine("Waiting for HelpInstaller jobs...");
                Console.WriteLine();
                logger.Log("Waiting for HelpInstaller jobs...", MessageType.Info);
                var hadJobs = false;
                var firstRun = true;
                while (!HelpInstallerJobManager.Instance.NeedToShutdown)
                {
                    // Worked out before this pass processes anything, so it becomes true only
                    // after an earlier pass has drained a queue that once held jobs.
                    var showShutdownBalloonTip = hadJobs && HelpInstallerJobManager.Instance.JobCount == 0;
                    
                    // The start tip is shown at most once, on the first pass that sees a queued
                    // job.
                    if (firstRun && HelpInstallerJobManager.Instance.JobCount > 0)
                    {
                        controller.TrayNotifier.ShowStartBalloonTip();
                        firstRun = false;
                        hadJobs = true;
                    }

                    // Checks the wall-clock second, so with the one-second sleep this logs about
                    // every ten seconds; clock drift can skip or repeat a slot.
                    if (DateTime.Now.Second % 10 == 0)
                    {
                        logger.Log("Job count      : " + HelpInstallerJobManager.Instance.JobCount, MessageType.Info);
                        logger.Log("Timeout seconds: " + HelpInstallerJobManager.Instance.TimeoutRemainingSeconds,
                            MessageType.Info);
                    }

                    if (showShutdownBalloonTip)
                    {
                        // The remaining seconds are rounded and can go negative just before
                        // NeedToShutdown ends the loop.
                        controller.TrayNotifier.SetStandbyTimeout((int) HelpInstallerJobManager.Instance.TimeoutRemainingSeconds);
                    }

                    if (HelpInstallerJobManager.Instance.JobCount > 0)
                    {
                        hadJobs = true;
                        // ProcessJobs handles only the head job, so a queue of three jobs takes at
                        // least three passes.
                        HelpInstallerJobManager.Instance.ProcessJobs();
                    }

                    Thread.Sleep(1000);
                }
                
                // The loop only ends with an empty queue, so the saved job file is no longer
                // needed.
                HelpInstallerJobManager.Instance.DeleteJobFile();

                ServiceHost?.Close();
                controller.TrayNotifier.ShowEndBalloonTip();
            }
            catch (AddressAlreadyInUseException exception)
            {
                logger.Log($"ServiceHost Error: Another HelpInstallerHandler is running: {exception.Message}",
                    MessageType.Warn);
                // A second handler is already listening, so this process exits with code 7.
                controller.Exit(7);
            }
            catch (CommunicationObjectAbortedException abortedException)
            {
                // An aborted channel is only logged; Initialize returns without exiting the
                // controller.
                logger.Log($"ServiceHost Error: {abortedException}", MessageType.Warn);
            }
            catch (Exception exception)
            {
                logger.Log($"ServiceHost Error: {exception}", MessageType.Warn);
                controller.Exit(7);
            }
        }

        /// <summary>
        /// True creates the cookie event as manual-reset and sets it; false resets it, so waiters
        /// on that event block again.
        /// </summary>
        public void SetReceiveReady(bool receiveReady)
        {
            if (receiveReady)
            {
                new EventSync(Resources.HelpInstallerHandlerReceiveReadyCookie).CreateEvent(true, EventResetMode.ManualReset).Set();
            }
            else
            {
                new EventSync(Resources.HelpInstallerHandlerReceiveReadyCookie).ResetEvent();
            }
        }
    }
}
