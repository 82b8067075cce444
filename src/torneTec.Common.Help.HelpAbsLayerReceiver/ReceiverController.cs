/*
 * Drives one receiver session. Initialize builds every collaborator around a shared file logger
 * and path manager. Run then validates the single argument, applies any install or uninstall
 * switch, makes sure the handler is running, reads the handler's current port and sends the
 * argument to it. Each failed step calls Exit(1), which ends the process at once, so later steps
 * never run on bad state. Initialize must come before Run, which uses the objects it creates.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper;
    using Common.Help.HelpAbsLayerHelper.Communication.Port;
    using static Common.Help.HelpAbsLayerHelper.Enums;
    using Common.Help.HelpAbsLayerHelper.Interfaces;
    using Common.Help.HelpAbsLayerHelper.Logging;
    using Common.Help.HelpAbsLayerReceiver.Interfaces;
    using System;

    public class ReceiverController : IController
    {
        public ReceiverController()
        {
            // The logger exists from the constructor on, before Initialize runs, so the
            // unhandled-exception handler registered next can always log.
            Logger = new FileLogger("DS_HAL_TRACELOGFILEPATH_RECEIVER", false, null);
            // register a handler to the unhanled exception environment event
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        private ILogger Logger { get; }
        private ProcessAttacher ProcessAttacher { get; set; }
        private IPathManager PathManager { get; set; }
        private IProcessManager HandlerProcessManager { get; set; }
        private PortFileReader PortFileReader { get; set; }
        private IProtocolSender ProtocolSender { get; set; }
        private IArgumentValidator ArgumentValidator { get; set; }
        private IProtocolRegistrator ProtocolRegistrator { get; set; }
        public string[] CommandLineArguments { get; set; }

        public void Initialize()
        {
            Logger.Log("SESSION START");
            ProcessAttacher = new ProcessAttacher(Logger, HelpAbsLayerComponent.Receiver);
            ProcessAttacher.Check();
            ArgumentValidator = new ArgumentValidator(Logger);
            // PathManager is initialized before the registrator and the handler manager receive
            // it, because both read its paths.
            PathManager = new PathManager(Logger);
            PathManager.Initialize();
            ProtocolRegistrator = new ProtocolRegistrator(Logger, PathManager);
            HandlerProcessManager = new HandlerProcessManager(Logger, PathManager);
            PortFileReader = new PortFileReader(Logger);
            ProtocolSender = new ProtocolSender(Logger);
        }

        public void Run()
        {
            try
            {
                // Validate arguments
                ArgumentValidator.Arguments = CommandLineArguments;
                if (!ArgumentValidator.Validate())
                {
                    Logger.Log("Invalid comand line arguments.", MessageType.Error);
                    // Environment.Exit does not return, so the steps below run only with a valid
                    // argument.
                    Exit(1);
                }

                // Log command line arguments
                var commandLineArgsString = string.Join(" ", CommandLineArguments);
                Logger.Log("command line arguments: " + commandLineArgsString);

                // Process registration and deregistration
                ProtocolRegistrator.CommandLineArguments = CommandLineArguments;
                // An install or uninstall switch that succeeds does not stop the run: it continues
                // to the handler steps and is then sent like a protocol.
                ProtocolRegistrator.Process();
                if (!ProtocolRegistrator.ProcessingSuccess)
                {
                    Logger.Log("Unable to process protocol registration.", MessageType.Error);
                    Exit(1);
                }

                // Start Handler if it isn't started yet
                if (!HandlerProcessManager.IsRunning())
                {
                    Logger.Log("Handler not running");
                    HandlerProcessManager.Start();
                    Logger.Log("starting Handler");
                }
                Logger.Log("Handler running");

                // Read socket port
                // The port is dynamic, so it is read every time.
                ProtocolSender.Port = PortFileReader.Read();

                if (!ProtocolSender.ReadyToSend)
                {
                    Logger.Log("unable to send", MessageType.Error);
                    Exit(1);
                }

                // Validation proved there is exactly one non-empty argument, so index 0 always
                // exists here.
                var protocol = CommandLineArguments[0];
                ProtocolSender.Send(protocol);
                Logger.Log("SESSION END");
            }
            catch (Exception ex)
            {
                // Exceptions in Run are logged and swallowed, so the process exit code stays
                // unchanged.
                Logger.Log(ex, MessageType.Error);
            }
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A null event argument is ignored, and the process does not exit on that path.
            if (e == null)
            {
                return;
            }

            var unhanldedException = (Exception)e.ExceptionObject;
            Console.WriteLine("An unexpected error has occurred: " + unhanldedException);
            Logger?.Log(unhanldedException, MessageType.Error);

            Exit(1);
        }

        public void Exit(int exitCode)
        {
            // Setting ExitCode before logging lets the log line report the same code that
            // Environment.Exit then applies.
            Environment.ExitCode = exitCode;
            Logger?.Log("Return code: " + Environment.ExitCode); 
            Logger?.Log("Exiting application.");
            Environment.Exit(exitCode);
        }
    }
}
