/*
 * Drives one help viewer process for a single caller and product version. Initialize takes a free
 * port from the port provider, clears the shared ready signal, starts a HelpViewerProcess on that
 * port and points a new HelpRequestSender at the same port. RequestHelp routes Open, SearchTopic
 * and Close through RequestHelpInternal, which restarts the viewer when it is not running, waits
 * for the ready signal, then serializes and sends the command. OpenMedia bypasses the viewer and
 * opens the file through the shell. Failures are logged, not thrown.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;
    using System.Diagnostics;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
    using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpViewer : IHelpViewer
    {
        /// <summary>
        /// These identity values stay fixed for the object's lifetime, and HelpViewerManager
        /// matches them against each command to decide whether to reuse this viewer.
        /// </summary>
        public HelpViewer(ILogger logger, IPathManager pathManager, IPortProvider portProvider, string caller, string productName, string productVersionMajor, string productVersionMinor)
        {
            this.Logger = logger;
            this.PathManager = pathManager;
            this.PortProvider = portProvider;
            this.Caller = caller;
            this.ProductName = productName;
            this.ProductVersionMajor = productVersionMajor;
            this.ProductVersionMinor = productVersionMinor;
        }

        public void Initialize()
        {
            try
            {
                // Each Initialize takes a fresh port, so a restarted viewer may listen on a
                // different port than before; the sender built below always uses the current one.
                this.PortProvider.Initialize();
                this.Port = this.PortProvider.GetAvailablePort();

                this.HelpViewerProcess = new HelpViewerProcess(this.Logger, this.PathManager, this.Port);
                // The ready signal is shared by all viewers; cleared here, it waits for this one.
                new SignalWriter(this.Logger, "{D9F22649-31AF-4F8A-ACBF-65C98146B2B7}").Reset();
                this.HelpViewerProcess.Start();
                this.HelpRequestSender = new HelpRequestSender(this.Logger) { Port = this.Port };
                this.HelpRequestXmlSerializer = new HelpRequestXmlSerializer(this.Logger);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }

        private ILogger Logger { get; }

        private IPathManager PathManager { get; }

        private IPortProvider PortProvider { get; }

        private IHelpViewerProcess HelpViewerProcess { get; set; }

        private IHelpRequestSender HelpRequestSender { get; set; }

        private IHelpRequestXmlSerializer HelpRequestXmlSerializer { get; set; }

        private int Port { get; set; }

        public string Caller { get; }

        public string ProductName { get; }

        public string ProductVersionMajor { get; }

        public string ProductVersionMinor { get; }

        public bool IsRunning
        {
            // False before Initialize has run, and after the viewer process has exited.
            get { return this.HelpViewerProcess != null && this.HelpViewerProcess.IsRunning; }
        }

        public void RequestHelp(ICommand command)
        {
            try
            {
                switch (command.CommandType)
                {
                    case CommandType.Open:
                        this.RequestHelpInternal(command);
                        break;
                    case CommandType.SearchTopic:
                        this.RequestHelpInternal(command);
                        break;
                    case CommandType.OpenMedia:
                        this.OpenMedia(command);
                        break;
                    case CommandType.Close:
                        this.RequestHelpInternal(command);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }

        private void RequestHelpInternal(ICommand command)
        {
            try
            {
                // Any request routed here, Close included, starts a new viewer when none is
                // running; HelpViewerManager skips Close for a viewer that is not running so that
                // no viewer is started only to be closed.
                if (this.HelpViewerProcess == null || this.HelpViewerProcess.IsRunning == false)
                {
                    this.Initialize();
                }

                // Checked again because Initialize logs instead of throwing, and Start returns
                // without a process when the viewer executable is missing.
                if (this.HelpViewerProcess.IsRunning == false)
                {
                    this.Logger.Log("Viewer process not running", MessageType.Error);
                    return;
                }

                // Waits on the ready signal that the viewer sets, and nothing is sent when the
                // signal read returns false.
                if (this.HelpRequestSender.ReadyToSend == false)
                {
                    this.Logger.Log("unable to send", MessageType.Error);
                    return;
                }

                this.Logger.Log("HelpViewer running and receive ready.", MessageType.Info);

                string serializedXml = this.HelpRequestXmlSerializer.CreateSerializedXmlHelpRequest(command);

                this.HelpRequestSender.Send(serializedXml);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Opens HelpFilePath with the shell's associated application, so the target can be any
        /// document or media file, and no viewer process is started.
        /// </summary>
        private void OpenMedia(ICommand command)
        {
            try
            {
                // A null verb becomes empty, which ProcessStartInfo treats as the file's default
                // action.
                string verb = string.IsNullOrEmpty(command.Verb) ? string.Empty : command.Verb;
                ProcessWindowStyle windowStyle = command.Show ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;

                if (string.IsNullOrEmpty(command.HelpFilePath))
                {
                    this.Logger.Log("Path is null or empty.", MessageType.Warning);
                    // Marks the command invalid instead of throwing.
                    command.IsValid = false;
                    return;
                }

                ProcessStartInfo psInfo = new ProcessStartInfo(command.HelpFilePath)
                {
                    UseShellExecute = true,
                    Verb = verb,
                    WindowStyle = windowStyle,
                };

                this.Logger.Log(psInfo.FileName, MessageType.Info);
                Process.Start(psInfo);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }
    }
}
