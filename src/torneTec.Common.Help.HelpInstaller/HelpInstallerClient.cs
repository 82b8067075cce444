/*
 * Client side of a duplex WCF link to the handler process. The channel factory is built in the
 * constructor and the channel on the first SendOptions; the handler calls OptionsProcessedCallback
 * on this instance, which clears the flag that Controller polls. Whether the handler is running or
 * ready to receive is probed through named events opened with EventSync. A fixed-name manual-reset
 * event coordinates handler starts across installer processes: it is reset while a start may
 * happen and set after Process.Start, and both probes first wait on it for up to 20 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpInstaller
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    internal class HelpInstallerClient : IOptionsServiceCallback
    {
        private readonly ILogger logger;
        private readonly HelpInstallerOptions helpInstallerOptions;
        /// <summary>
        /// Null until the first SendOptions; later sends on the same instance reuse it.
        /// </summary>
        private IOptionsService optionsServer;
        private DuplexChannelFactory<IOptionsService> factory;
        /// <summary>
        /// Signalled means no handler start is in progress; both probe methods wait on it before
        /// checking.
        /// </summary>
        private readonly EventWaitHandle handlerStartInProgressHandle;

        /// <summary>
        /// Used as the WaitOne limit in milliseconds when probing the running event.
        /// </summary>
        private const int HandlerRunningTimeout = 1000;

        /// <summary>
        /// Longest wait in milliseconds, in either probe, for another installer's handler start to
        /// finish.
        /// </summary>
        private const int HandlerStartInProgressTimeout = 20000;


        /// <summary>
        /// Used in milliseconds both for opening and for waiting on the receive-ready event.
        /// </summary>
        private const int HandlerReceiveReadyTimeout = 15000;

        /// <summary>
        /// Any exception is logged and reported as false; callers decide on retrying.
        /// </summary>
        public bool SendOptions(HelpInstallerOptions someOptions)
        {
            try
            {
                // The channel is created at the first send: Mono connects it at once, so a missing
                // handler shows up here as an exception.
                optionsServer = optionsServer ?? factory.CreateChannel();
                optionsServer.SendOptions(someOptions);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts true and is cleared only by OptionsProcessedCallback; Controller's wait loops
        /// poll it.
        /// </summary>
        public bool NeedToWaitForOptionsProcessingByHandler { get; set; }

        public HelpInstallerClient(ILogger logger, HelpInstallerOptions helpInstallerOptions)
        {
            this.helpInstallerOptions = helpInstallerOptions;
            this.logger = logger;

            NeedToWaitForOptionsProcessingByHandler = true;

            InitClient();

            // Created signalled so that probes wait only after some installer has reset it; the
            // fixed name makes every installer process share one event.
            handlerStartInProgressHandle = new EventWaitHandle(true, EventResetMode.ManualReset, "33B72A6A-FC4E-461C-8D9E-BEFB16587953");
        }

        private void InitClient()
        {
            var address = new EndpointAddress(Resources.CommunicationUri);
            var binding = Resources.CreateCommunicationBinding();
            // Opening the channel fails after 10 seconds instead of the binding's default.
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            // Passing this object as the callback instance routes the handler's
            // OptionsProcessedCallback calls here.
            factory = new DuplexChannelFactory<IOptionsService>(this, binding, address);
        }

        public bool StartHelpInstallerHandler()
        {
            try
            {
                // Reset before launching so that concurrent probes wait for this start.
                handlerStartInProgressHandle.Reset();
                var startDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(startDir))
                {
                    logger.Log("Path to HelpInstallerHandler directory is null.", MessageType.Error);
                    return false;
                }

                var handlerPath = Path.Combine(startDir, "HelpInstallerHandler.exe");

                var useLogFile = false;
                var handlerLogFile = string.Empty;
                if (!string.IsNullOrEmpty(helpInstallerOptions.LogFile))
                {
                    useLogFile = true;
                    handlerLogFile = BuildPathToHandlerLogFile();
                }

                logger.Log("Path HelpInstallerHandler.exe    : " + handlerPath, MessageType.Info);
                logger.Log("Path log HelpInstaller.exe       : " + helpInstallerOptions.LogFile, MessageType.Info);
                logger.Log("Path log HelpInstallerHandler.exe: " + handlerLogFile, MessageType.Info);

                var parameter = string.Empty;
                if (useLogFile)
                {
                    // Example: an installer log at C:\logs\hi.log gives the arguments --logfile
                    // "C:\logs\hi_HIH.log" --quiet, with a trailing space.
                    parameter = "--logfile " + '\"' + handlerLogFile + "\" ";
                }

                if (helpInstallerOptions.Quiet)
                {
                    parameter += "--quiet ";
                }

                logger.Log("Start with arguments: " + parameter, MessageType.Info);

                var res = Process.Start(handlerPath, parameter);
                
                // The event is set as soon as Process.Start returns, not when the handler is
                // ready; readiness is checked separately through IsHandlerReceiveReady.
                handlerStartInProgressHandle.Set();
                return res != null;
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// Example: C:\logs\hi.log becomes C:\logs\hi_HIH.log. When GetDirectoryName returns null,
        /// the installer's own log path is used unchanged; any exception yields null.
        /// </summary>
        private string BuildPathToHandlerLogFile()
        {
            try
            {
                var handlerFileName =
                    Path.GetFileNameWithoutExtension(helpInstallerOptions.LogFile) + "_HIH" +
                    Path.GetExtension(helpInstallerOptions.LogFile);

                var dirName = Path.GetDirectoryName(helpInstallerOptions.LogFile);
                if (dirName != null)
                {
                    handlerFileName = Path.Combine(dirName, handlerFileName);
                }
                else
                {
                    handlerFileName = helpInstallerOptions.LogFile;
                }

                return handlerFileName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// First waits for a start in progress to finish, then reports whether the handler's
        /// running event is signalled within 1 second; an event that cannot be opened counts as not
        /// running.
        /// </summary>
        public bool IsHandlerRunning(bool shouldLog = true)
        {
            if (shouldLog)
            {
                logger.Log("Checking...", MessageType.Info);
            }

            // Waiting for handler to finish starting
            handlerStartInProgressHandle.WaitOne(HandlerStartInProgressTimeout);

            // The handler's events are opened, not created here, so that under Mono, where named
            // events stay inside their process, the handler's marker of them is found.
            var res = new EventSync(Resources.HelpInstallerHandlerRunningCookie).AccessEvent(HandlerRunningTimeout)?.WaitOne(HandlerRunningTimeout) ?? false;
            if (shouldLog)
            {
                logger.Log(res.ToString().ToLower(), MessageType.Info);
            }

            // Finding no handler resets the shared event, so other installers that probe now wait
            // up to 20 seconds while this one starts the handler; StartHelpInstallerHandler sets
            // it again. This also happens in the quiet polling calls.
            if (!res)
            {
                handlerStartInProgressHandle.Reset();
                if (shouldLog)
                {
                    logger.Log("Signal other HelpInstallers to wait for start", MessageType.Info);
                }
            }

            return res;
        }

        public bool IsHandlerReceiveReady(bool shouldLog = true)
        {
            if (shouldLog)
            {
                logger.Log("Checking...", MessageType.Info);
            }

            // Waiting for handler to finish starting
            handlerStartInProgressHandle.WaitOne(HandlerStartInProgressTimeout);

            // Same pattern as IsHandlerRunning, but with 15 seconds for both opening and waiting,
            // and without resetting the start event on failure.
            var res = new EventSync(Resources.HelpInstallerHandlerReceiveReadyCookie).AccessEvent(HandlerReceiveReadyTimeout)?.WaitOne(HandlerReceiveReadyTimeout) ?? false;
            if (shouldLog)
            {
                logger.Log(res.ToString().ToLower(), MessageType.Info);
            }

            return res;
        }

        /// <summary>
        /// Called by the handler through the duplex channel; clearing the flag ends Controller's
        /// wait loop.
        /// </summary>
        public void OptionsProcessedCallback()
        {
            logger.Log("Handler processing complete.", MessageType.Info);
            NeedToWaitForOptionsProcessingByHandler = false;
        }
    }
}
