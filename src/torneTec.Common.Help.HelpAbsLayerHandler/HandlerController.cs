/*
 * Runs the Handler's life as one controller: the constructor sets up logging and crash handling,
 * Initialize builds the collaborators, and Run blocks listening. Initialize must come before Run,
 * since Run uses the idle timer and protocol host that Initialize creates. Each incoming address
 * goes through OnReceived in a fixed order: it resets the idle timer, then parses, resolves,
 * checks and forwards the address. Every way out of the process passes through Exit, which deletes
 * the port file when one was written and then ends the process with a code.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Port;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
    using torneTec.Common.Help.HelpAbsLayerHelper.Controlling;
    using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
    using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;

    /// <summary>
    /// Background controller of the Handler: publishes its port for the Receiver, listens for help
    /// request addresses, resolves each through the help mappings and hands it to a viewer. Ends
    /// after the idle time without requests, and at once without a help installation or mapping.
    /// </summary>
    public class HandlerController : IController, IReceivable
    {
        public HandlerController()
        {
            // Built first so the unhandled-exception handler below always has a logger.
            this.Logger = new FileLogger(CommunicationSettings.EnvVarLoggingHandler, false);
            // Hooks the process-wide unhandled-exception event, so a crash anywhere is logged and
            // ends the process with code 1.
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainUnhandledException;
        }

        private ILogger Logger { get; }

        private ProcessAttacher ProcessAttacher { get; set; }

        private IPathManager PathManager { get; set; }

        private PortFileWriter PortFileWriter { get; set; }

        private IProtocolHost ProtocolHost { get; set; }

        private IProtocolParser ProtocolParser { get; set; }

        private IHelpMappingReader HelpMappingReader { get; set; }

        private IHelpMappingResolver HelpMappingResolver { get; set; }

        private IHelpViewerManager HelpViewerManager { get; set; }

        private IdleTimer IdleTimer { get; set; }

        /// <summary>
        /// When true, each parsed command is shown in a dialog before its validity check.
        /// </summary>
        private bool TestMode { get; set; }

        /// <summary>
        /// Signals the start at once, so a Receiver does not start a second Handler, then reads the
        /// mappings and writes the port file before the listener is set up.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.Logger.Log("SESSION START");
                this.ProcessAttacher = new ProcessAttacher(this.Logger, HelpAbsLayerComponent.Handler);
                this.ProcessAttacher.Check();
                new SignalWriter(this.Logger, CommunicationSettings.EventGuidHandlerStart).Write();

                // Only a value that parses to true turns test mode on; a missing variable or text
                // such as "yes" fails TryParse and gives false.
                this.TestMode = bool.TryParse(Environment.GetEnvironmentVariable(CommunicationSettings.EnvVarTestModeHandler), out bool testMode) && testMode;
                this.Logger.Log("test mode: " + this.TestMode);

                this.PathManager = new PathManager(this.Logger);
                this.PathManager.Initialize();
                if (!this.PathManager.Initialized)
                {
                    // Exit ends the process, so the steps below never run; no port file exists yet
                    // to delete.
                    this.Exit(ExitCodes.ErrorHelpDeskLocationNotFound);
                }

                // An installation with no mapping files ends the process with its own exit code.
                if (this.PathManager.HelpMappingPaths.Count == 0)
                {
                    this.Exit(ExitCodes.ErrorMappingFileNotFound);
                }

                this.HelpMappingReader = new HelpMappingReader(this.Logger, this.PathManager);
                this.HelpMappingReader.Read();
                this.HelpMappingResolver = new HelpMappingResolver(this.Logger, this.HelpMappingReader);
                this.ProtocolParser = new ProtocolParser(this.Logger);
                // The viewer manager gets its own PortProvider, separate from the one that picks
                // the Handler's port below.
                this.HelpViewerManager = new HelpViewerManager(this.Logger, this.PathManager, new PortProvider(this.Logger));

                this.IdleTimer = new IdleTimer(this.Logger, CommunicationSettings.TimeoutHandlerIdle);
                // Subscribed here but started only in Run.
                this.IdleTimer.TimeoutReached += this.OnIdleTimeReached;

                var portProvider = new PortProvider(this.Logger);
                portProvider.Initialize();
                // The chosen port is written to the file and then handed to the host, so the file
                // names the port the host listens on.
                int port = portProvider.GetAvailablePort();
                this.PortFileWriter = new PortFileWriter(this.Logger);
                this.PortFileWriter.Write(port);
                // Raised only after the port file has been written.
                new SignalWriter(this.Logger, CommunicationSettings.EventGuidPortFileWritten).Write();

                this.ProtocolHost = new ProtocolHost(this.Logger) { Port = port };
                this.ProtocolHost.Initialize();
                this.ProtocolHost.OnReceiveReady += this.OnReceiveReady;
                this.ProtocolHost.OnReceivedData += this.OnReceived;
            }
            catch (Exception exception)
            {
                // Failures are logged and not rethrown.
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        /// Listens on this thread until the idle timer ends the process.
        /// </summary>
        public void Run()
        {
            // The timer starts first because StartListening does not return while the host
            // listens.
            this.IdleTimer.Start();
            this.ProtocolHost.StartListening();
        }

        public void OnReceiveReady(object sender, EventArgs eventArgs)
        {
            // Raised again each time the host reports that it is ready to receive.
            new SignalWriter(this.Logger, CommunicationSettings.EventGuidHandlerReceiveReady).Write();
            this.Logger.Log("signal receive ready");
        }

        /// <summary>
        /// Parses, resolves and forwards one request address; a request that fails to parse or
        /// resolves to no valid help is logged and dropped.
        /// </summary>
        public void OnReceived(object sender, ReceivedDataEventArgs receivedDataEventArgs)
        {
            try
            {
                // The reset comes first, so every arriving address restarts the idle period, even
                // one that fails to parse.
                this.IdleTimer.Reset();
                this.Logger.Log("received: " + receivedDataEventArgs.Data);

                ICommand command = new Command();
                // Parse fills the empty command in place and reports success.
                if (!this.ProtocolParser.Parse(receivedDataEventArgs.Data, command))
                {
                    this.Logger.Log("Unable to parse: " + receivedDataEventArgs.Data, MessageType.Error);
                    return;
                }

                this.HelpMappingResolver.ResolveCommand(command);
                // The error resolver runs after the mapping resolver, on the same command.
                new HelpMappingErrorResolver(this.Logger, command).Resolve();

                if (this.TestMode)
                {
                    // The dialog comes before the validity check, so invalid commands are shown as
                    // well.
                    new TestModeDialog(this.Logger, command).ShowDialog();
                }

                if (!command.IsValid)
                {
                    this.Logger.Log("Command is invalid. Stopped HelpRequest.", MessageType.Error);
                    return;
                }

                this.HelpViewerManager.RequestHelp(command);
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not passed on to the host.
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        public void Exit(int exitCode)
        {
            // ExitCode is set first so the log line below reports it.
            Environment.ExitCode = exitCode;
            // The writer is null when Exit is called from Initialize before the port file exists.
            this.PortFileWriter?.DeletePortFile();
            this.Logger.Log("Return code: " + Environment.ExitCode);
            this.Logger.Log("SESSION END");
            Environment.Exit(exitCode);
        }

        private void OnIdleTimeReached(object sender, EventArgs e)
        {
            this.Logger.Log("No data received. Timed out.", MessageType.Warning);
            // Running out of idle time is a normal end, so the process exits with success.
            this.Exit(ExitCodes.Success);
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // ExceptionObject need not be an Exception; the cast then gives null, and the null is
            // what gets printed and logged.
            var exception = e.ExceptionObject as Exception;
            Console.WriteLine("An unexpected error has occurred: " + exception);
            this.Logger?.Log(exception, MessageType.Error);
            this.Exit(1);
        }
    }
}
