/*
 * A single-instance WCF service that, when Extract is called, looks up the installation set for a
 * root path and runs its archive decryption. While that runs, progress goes back to the caller
 * through its duplex callback, and the result is reported once it finishes. Extract then clears
 * Program.ContinueRunning, which ends the host's wait loop. Because InstanceContextMode is Single,
 * one service object and its InstallationSetServer serve every call.
 */
using System;
using System.ServiceModel;

using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces.ServiceContracts;

namespace torneTec.InstallationManager.ServiceHost
{
    /// <summary>
    /// Implements the IArchiveExtractionService interface.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class ArchiveExtractionService : IArchiveExtractionService
    {
        /// <summary>
        /// Global session manger instance.
        /// </summary>
        private readonly InstallationSetServer sessionManager;

        /// <summary>
        /// Initializes the class instance.
        /// </summary>
        public ArchiveExtractionService()
        {
            // With a single instance, this constructor runs once for the hosted service, so the
            // session manager is created and initialized only once.
            this.sessionManager = new InstallationSetServer();
            this.sessionManager
                .Initialize(true);
        }

        /// <summary>
        /// Extracts the given archive which is related to the given root path.
        /// </summary>
        /// <param name="force">Forces the session manager to delete the previous extraction folder if it exists.</param>
        /// <param name="installationRootPath">Path to archive file.</param>
        public void Extract(bool force, string installationRootPath)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(this.Extract));
                SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Passed parameter: force='{force}', installationRootPath='{installationRootPath}'", nameof(this.Extract));

                IArchiveExtractionServiceCallback callback = OperationContext.Current.GetCallbackChannel<IArchiveExtractionServiceCallback>();

                // A missing callback is only logged here; execution continues, and the combined
                // check below skips the extraction.
                if (callback == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), $"Failed to get {nameof(IArchiveExtractionServiceCallback)} callback channel. Method will do nothing.", nameof(this.Extract));
                }

                // Both lookups run even if the first fails, so both errors can be logged in one
                // call.
                InstallationSet installationSet = this.sessionManager.GetInstallationSet(installationRootPath);
                if (installationSet == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), $"Failed to get {nameof(InstallationSet)} instance. Method will do nothing.", nameof(this.Extract));
                }

                if (installationSet != null && callback != null)
                {
                    // Each progress value is forwarded straight to the client, so progress calls
                    // arrive before OnOperationCompleted.
                    bool success = installationSet.PerformArchiveDecryption(force, (double progress) =>
                    {
                        callback.OnProgressChanged(progress);
                    }, out string resultSummary, out string resultDetails, false);

                    SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Calling {nameof(callback.OnOperationCompleted)} on callback channel. Passed parameter: extractionSucceeded='{success}', {nameof(resultSummary)}='{resultSummary}', {nameof(resultDetails)}='{resultDetails}'.", nameof(this.Extract));
                    callback.OnOperationCompleted(success, resultSummary, resultDetails);
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(this.Extract));
                // This runs whether or not extraction took place, so the host process ends after
                // the first Extract call.
                global::InstallationManager.ServiceHost.Program.ContinueRunning = false;
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.Extract));
                // Cleared on failure too, so an exception can't leave Main waiting forever.
                global::InstallationManager.ServiceHost.Program.ContinueRunning = false;
            }
        }
    }
}
