/*
 * Launches the separate handler executable and checks whether the handler has signalled that it
 * started. Both paths come from the injected IPathManager. IsRunning waits on a named signal
 * through SignalReader and never looks at HandlerProcess, so it works even when Start was never
 * called in this process. Failures in either method are logged, not thrown.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
    using Common.Help.HelpAbsLayerHelper.Interfaces;
    using Common.Help.HelpAbsLayerHelper.Logging;
    using System;
    using System.Diagnostics;

    public class HandlerProcessManager : IProcessManager
    {
        public HandlerProcessManager(ILogger logger, IPathManager pathManager)
        {
            Logger = logger;
            PathManager = pathManager;
        }

        private ILogger Logger { get; }
        private IPathManager PathManager { get; }
        private Process HandlerProcess { get; set; }

        public void Start()
        {
            try
            {
                // The handler starts with the HelpAbsLayer directory as its working directory; the
                // process is neither awaited nor disposed here.
                HandlerProcess = new Process()
                {
                    StartInfo =
                    {
                      FileName = PathManager.PathToHandler,
                      WorkingDirectory = PathManager.PathToHelpAbsLayerDirectory
                    }
                };
                HandlerProcess.Start();
            }
            catch (Exception e)
            {
                Logger.Log(e, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns the current running status of the Handler
        /// </summary>
        public bool IsRunning()
        {
            try
            {
                // A false result, whether from the signal read or from a caught exception, is
                // treated by ReceiverController as the handler not running, which leads it to call
                // Start.
                var handlerStartedSignal = new SignalReader(Logger, "{8B2F099A-42E1-486F-A3A8-9FA8BD3F9C9A}", 10000);
                var success = handlerStartedSignal.Read();
                return success;
            }
            catch (Exception e)
            {
                Logger.Log(e, MessageType.Error);
            }

            return false;
        }
    }
}
