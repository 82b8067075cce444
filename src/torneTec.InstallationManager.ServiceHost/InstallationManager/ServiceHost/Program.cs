using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

using torneTec.InstallationManager.ServiceHost;
using torneTec.SessionManager;
using torneTec.SessionManager.Logging;
using torneTec.SessionManagerInterfaces.ServiceContracts;

namespace InstallationManager.ServiceHost
{
    /// <summary>
    /// Implements the executable.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Specify whether the executable should continue running and waiting for WCF communication or not.
        /// </summary>
        internal static bool ContinueRunning { get => continueRunning; set => continueRunning = value; }

        /// <summary>
        /// Backing field of <see cref="ContinueRunning"/>, read fresh on every access.
        /// </summary>
        private static volatile bool continueRunning = true;

        /// <summary>
        /// Main method which is executed on startup.
        /// In case a pipe name, a URL and a filename for logging are passed, the code sets up a WCF server which makes the archive extraction accessible via a named pipe.
        /// </summary>
        /// <param name="args">Need to be three strings containing information about pipe name, URL for communication as well as a filename to be used for logging (may be empty).</param>
        internal static void Main(string[] args)
        {
            bool hostOpened = false;
            try
            {
                if (args != null)
                {
                    // collect arguments in one string
                    string argumentsAll = string.Empty;
                    for (int i = 0; i < args.Length; i++)
                    {
                        argumentsAll += args[i];
                        if (i < args.Length - 1)
                        {
                            argumentsAll += ", ";
                        }
                    }

                    // Only the first three arguments are used, and any extra ones are ignored.
                    if (args.Length >= 3)
                    {
                        string serviceName = args[0];
                        string serviceEndpoint = args[1];
                        string customLogFileName = args[2];

                        // If the log file name is empty, the default log file is kept.
                        if (!string.IsNullOrEmpty(customLogFileName))
                        {
                            LogItemServer.CustomLogFileName = customLogFileName;
                        }

                        SessionManagerLogging.WriteInfoLogEntry(typeof(Program), "Start.", "Main");
                        SessionManagerLogging.WriteInfoLogEntry($"Passed parameters: name='{serviceName}', address='{serviceEndpoint}', logFileName='{customLogFileName}'.");
                        // Reading ApplicationSettings here runs its static constructor for the
                        // first time. Its log entries therefore come after the custom log file
                        // name has been set.
                        SessionManagerLogging.WriteInfoLogEntry(typeof(Program), $"Property ReceiveTimeout will be set to '{torneTec.InstallationManager.ServiceHost.ApplicationSettings.ArchiveDecryptionTimeOutMinutes}' minutes and '{torneTec.InstallationManager.ServiceHost.ApplicationSettings.ArchiveDecryptionTimeOutSeconds}' seconds.", "Main");

                        // Only this exact service name opens a host. With any other name nothing
                        // listens, and the loop below ends at once.
                        if (serviceName == @"net.pipe://localhost/ArchiveExtractionService/")
                        {
                            Uri address = ArchiveExtractionServiceTransport.GetAddress(serviceEndpoint);
                            System.ServiceModel.ServiceHost host = new System.ServiceModel.ServiceHost(typeof(ArchiveExtractionService), address);
                            // Example: 5 minutes and 30 seconds give TimeSpan(0, 5, 30). The
                            // session may stay idle that long between received messages.
                            Binding binding = ArchiveExtractionServiceTransport.CreateBinding(address);
                            binding.ReceiveTimeout = new TimeSpan(0, torneTec.InstallationManager.ServiceHost.ApplicationSettings.ArchiveDecryptionTimeOutMinutes, torneTec.InstallationManager.ServiceHost.ApplicationSettings.ArchiveDecryptionTimeOutSeconds);
                            host.AddServiceEndpoint(typeof(IArchiveExtractionService), binding, address);
                            host.Open();

                            // The named event uses the endpoint address, so the caller that passed
                            // the address can wait on it until the host is open. It is manual
                            // reset, so it stays signalled once set.
                            EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, serviceEndpoint);
                            // set event if service is running
                            eventWaitHandle.Set();
                            hostOpened = true;
                            ArchiveExtractionServiceTransport.MarkEventSet(serviceEndpoint);
                        }
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(typeof(Program), "Start.", "Main");
                        SessionManagerLogging.WriteInfoLogEntry($"Passed parameters: '{argumentsAll}'.");
                        SessionManagerLogging.WriteErrorLogEntry("Wrong number of arguments.");
                    }
                }
            }
            catch (Exception exception)
            {
                // Setup failures are only logged. Execution still reaches the wait loop below.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(Program), true, exception, "Main");
            }

            // wait till WCF communication is finished
            do
            {
            }
            while (hostOpened && ContinueRunning);
            // This is reached after Extract has cleared ContinueRunning, or at once if no host was opened.
            SessionManagerLogging.WriteInfoLogEntry(typeof(Program), "End.", "Main");
        }
    }
}
