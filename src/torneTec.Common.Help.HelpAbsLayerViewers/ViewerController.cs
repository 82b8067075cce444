using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using torneTec.Common.Help.HelpAbsLayerHelper;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
using torneTec.Common.Help.HelpAbsLayerHelper.Controlling;
using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;
using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpAbsLayerViewers.Communication;
using torneTec.Common.Help.HelpAbsLayerViewers.Gui;
using torneTec.Common.Help.HelpAbsLayerViewers.Interfaces;
using Timer = System.Timers.Timer;


namespace torneTec.Common.Help.HelpAbsLayerViewers
{
    /// <summary>
    ///     This class represents the viewer-controller.
    /// </summary>
    internal class ViewerController : IController, IReceivable
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ViewerController" /> class.
        /// </summary>
        /// <param name="commandLineArguments">The command line arguments.</param>
        public ViewerController(string[] commandLineArguments)
        {
            // Kept only for PortNumberReader, which gets them in Initialize before the port is
            // read.
            this.CommandLineArguments = commandLineArguments;

            // Created before the unhandled-exception hook is attached, so the handler can log from
            // the first failure on.
            this.Logger = new FileLogger("DS_HAL_TRACELOGFILEPATH_VIEWERS", false);

            // Any unhandled exception on any thread ends the process with exit code 1 through
            // Exit.
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainUnhandledException;
        }

        #endregion

        #region Properties

        private string[] CommandLineArguments { get; }

        private ILogger Logger { get; }

        private ProcessAttacher ProcessAttacher { get; set; }

        private HelpSplashScreen SplashScreen { get; set; }

        private PortNumberReader PortNumberReader { get; set; }

        private IHelpRequestHost HelpRequestHost { get; set; }

        private SignalWriter SignalWriterReceiverReceiveReady { get; set; }

        private HelpAbsLayerViewer HelpAbsLayerViewer { get; set; }

        private IdleTimer IdleTimer { get; set; }

        private Timer KeepAliveTimer { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Failures here are only logged, so Run can still go ahead with members left null and
            // fail on first use.
            try
            {
                this.Logger.Log("SESSION START");

                this.ProcessAttacher = new ProcessAttacher(this.Logger, HelpAbsLayerComponent.Viewers);
                this.ProcessAttacher.Check();

                // 600000 ms is ten minutes; with no help request in that time, the process exits
                // with code 0.
                this.IdleTimer = new IdleTimer(this.Logger, 600000);
                this.IdleTimer.TimeoutReached += this.OnIdleTimeReached;
                this.IdleTimer.Enabled = true;

                // Starts disabled; only the first displayed topic turns it on, so the splash phase
                // is covered by the idle timer alone.
                this.KeepAliveTimer = new Timer
                {
                    Enabled = false,
                    Interval = 5000
                };

                this.KeepAliveTimer.Elapsed += this.OnKeepAliveTimerTick;

                this.PortNumberReader = new PortNumberReader(this.Logger)
                {
                    CommandLineArguments = this.CommandLineArguments
                };

                // Created here on the main thread so that the form belongs to the thread that
                // later runs Application.Run.
                this.SplashScreen = new HelpSplashScreen();
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception);
            }
        }

        /// <summary>
        ///     Runs the application message loop.
        /// </summary>
        public void Run()
        {
            // Started before the message loop so the ten-minute limit also covers a listener that
            // never receives a request.
            this.IdleTimer.Start();

            Application.EnableVisualStyles();

            this.ShowSplashScreen();

            // The listener is set up off the UI thread, so Application.Run is not held up by host
            // setup or port reading.
            Task.Factory.StartNew(this.StartHelpAbsLayerViewer);

            // Runs without a main form, so closing the splash screen does not end the process;
            // only Exit does.
            Application.Run();
        }

        /// <summary>
        ///     Shows splash screen.
        /// </summary>
        internal void ShowSplashScreen()
        {
            this.Logger.Log("show");

            this.SplashScreen.Show();
        }

        /// <summary>
        ///     Starts the help viewer.
        /// </summary>
        private void StartHelpAbsLayerViewer()
        {
            // The viewer is built before the host starts listening, so a request arriving at once
            // finds its handlers ready.
            this.HelpAbsLayerViewer = new HelpAbsLayerViewer(this.Logger);
            this.HelpAbsLayerViewer.OnDisplayingHelp += this.OnDisplayingHelp;

            this.HelpRequestHost = new HelpRequestHost(this.Logger);
            this.HelpRequestHost.Initialize();
            this.HelpRequestHost.OnReceiveReady += this.OnReceiveReady;
            this.HelpRequestHost.OnReceivedData += this.OnReceived;
            // The port has to be set before StartListening, which binds to it.
            this.HelpRequestHost.Port = this.PortNumberReader.Read();

            this.HelpRequestHost.StartListening();
        }

        /// <summary>
        ///     Hides splash screen.
        /// </summary>
        internal void HideSplashScreen()
        {
            // Called again for every displayed topic, so after the first hide it returns early.
            if (!this.SplashScreen.Visible) return;

            this.Logger.Log("hide");

            // Called from the listener's thread: the form is hidden on the thread that owns it.
            this.SplashScreen.BeginInvoke((Action)this.SplashScreen.Hide);
        }

        /// <summary>
        ///     Called when help is being displayed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="receivedDataEventArgs">The argument.</param>
        public void OnDisplayingHelp(object sender, EventArgs receivedDataEventArgs)
        {
            try
            {
                // Starting an already running timer has no further effect, so later topics leave
                // the five-second period unchanged.
                this.KeepAliveTimer.Start();
                this.HideSplashScreen();
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception);
            }
        }

        /// <summary>
        ///     Called when receive ready event was fired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The argument.</param>
        public void OnReceiveReady(object sender, EventArgs eventArgs)
        {
            try
            {
                // This event notifies the help launcher, that the viewer is ready to process requests.
                this.SignalWriterReceiverReceiveReady = new SignalWriter(
                    this.Logger,
                    "{D9F22649-31AF-4F8A-ACBF-65C98146B2B7}");

                this.SignalWriterReceiverReceiveReady.Write();
                this.Logger.Log("signal receive ready");
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception);
            }
        }

        /// <summary>
        ///     Called when data was received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="receivedDataEventArgs">The <see cref="ReceivedDataEventArgs" /> instance containing the event data.</param>
        public void OnReceived(object sender, ReceivedDataEventArgs receivedDataEventArgs)
        {
            try
            {
                // After the first request the idle limit no longer applies; from then on only the
                // keep-alive check can end the process.
                this.IdleTimer.Stop();
                this.HelpAbsLayerViewer.ProcessReceivedData(receivedDataEventArgs.Data);
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception);
            }
        }

        /// <summary>
        ///     Exits the specified exit code.
        /// </summary>
        /// <param name="exitCode">The exit code.</param>
        public void Exit(int exitCode)
        {
            // Set before the log lines so the logged return code matches what the process returns.
            Environment.ExitCode = exitCode;

            this.Logger.Log($"Return code: {Environment.ExitCode}");
            this.Logger.Log("SESSION END");

            Environment.Exit(exitCode);
        }

        #endregion
        
        #region Event handler

        /// <summary>
        ///     Current domain unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="UnhandledExceptionEventArgs" /> instance containing the event data.</param>
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast directly, so a thrown non-Exception object gives a null
            // exception here.
            if (e == null) return;
            
            var exception = (Exception) e.ExceptionObject;

            Console.WriteLine("An unexpected error has occurred: " + exception);
            
            // The null check covers an exception raised while the logger was being built.
            this.Logger?.Log(exception);
            
            Exit(1);
        }

        /// <summary>
        ///     Called when idle time reached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnIdleTimeReached(object sender, EventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                this.Logger.Log("Timeout reached while debugging. Ignoring time out.");
                return;
            }

            // Stop sets Enabled to false, so a tick that was already queued when a request arrived
            // does not end the process.
            if (!this.IdleTimer.Enabled) return;

            this.Logger.Log("No data received. Timed out.", MessageType.Warning);
            Exit(0);
        }

        /// <summary>
        ///     Called when the keep alive timer ticks.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnKeepAliveTimerTick(object sender, EventArgs e)
        {
            // Stopping and restarting spaces the next check a full five seconds after this one,
            // even if this tick ran late.
            this.KeepAliveTimer.Stop();
            this.KeepAliveTimer.Start();

            if (System.Diagnostics.Debugger.IsAttached)
            {
                this.Logger.Log("Ignoring keep alive timer tick while debugging.");
                return;
            }

            // Checked after the restart, so this only returns when the timer was stopped from
            // another thread in between.
            if (!this.KeepAliveTimer.Enabled) return;

            // The process lives on for as long as any CHM or HTML viewer window stays open.
            if (this.HelpAbsLayerViewer.IsActive) return;

            this.Logger.Log("Viewer is not active.");

            Exit(0);
        }

        #endregion
    }
}
