/*
 * Starts and tracks the external help viewer executable for one port. Start launches the program
 * at PathManager.PathToViewer with the port as its only argument and the help layer directory as
 * its working directory. IsRunning reports whether that process is still present.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpViewerProcess : IHelpViewerProcess
    {
        public HelpViewerProcess(ILogger logger, IPathManager pathManager, int port)
        {
            this.Logger = logger;
            this.PathManager = pathManager;
            this.Port = port;
            this.ProcessInstance = null;
        }

        private ILogger Logger { get; }

        private int Port { get; }

        private IPathManager PathManager { get; }

        /// <summary>
        /// Start sets this once and nothing here clears it, so a second Start on the same object
        /// returns early even after the process has exited; HelpViewer creates a new object to
        /// restart the viewer.
        /// </summary>
        private Process ProcessInstance { get; set; }

        public bool IsRunning
        {
            get
            {
                if (this.ProcessInstance == null)
                {
                    return false;
                }

                // Compares the stored process Id against a snapshot of all processes on the
                // machine, so each read of IsRunning lists every process.
                return Process.GetProcesses().Any(p => this.ProcessInstance.Id == p.Id);
            }
        }

        public void Start()
        {
            try
            {
                if (this.ProcessInstance != null)
                {
                    this.Logger.Log("already running", MessageType.Warning);
                    return;
                }

                // A missing viewer executable leaves ProcessInstance null, so IsRunning stays
                // false.
                if (!File.Exists(this.PathManager.PathToViewer))
                {
                    this.Logger.Log("no Viewer at: " + this.PathManager.PathToViewer, MessageType.Warning);
                    return;
                }

                this.ProcessInstance = new Process
                {
                    StartInfo =
                    {
                        FileName = this.PathManager.PathToViewer,
                        Arguments = this.Port.ToString(),
                        WorkingDirectory = this.PathManager.PathToHelpAbsLayerDirectory,
                    },
                };

                this.Logger.Log("starting: \"" + this.ProcessInstance.StartInfo.FileName + "\" \"" + this.ProcessInstance.StartInfo.Arguments + "\"", MessageType.Info);
                this.ProcessInstance.Start();
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }
    }
}
