/*
 * Wraps the session manager's logger as a process-wide singleton. Every message gets the
 * "DSDecrypt: " prefix and each logging call is serialized through a lock, while Save, SaveAs and
 * the properties pass straight through. Instance stays null until Initialize is called, and the
 * first logger passed in is kept for all later calls.
 */
using System;
using System.Collections.Generic;

using torneTec.SessionManagerInterfaces;

namespace torneTec.InstallationSetArchive
{
    internal class Logger : ILogging
    {
        private const string DECRYPT_API_IDENTIFIER = "DSDecrypt: ";
        private readonly ILogging originalLogger;

        /// <summary>
        /// The lock belongs to the instance, but Initialize creates only the single Instance, so it
        /// serializes all logging calls from this library.
        /// </summary>
        private readonly object loggingLocker = new object();

        public static ILogging Instance { get; private set; } 

        public static void Initialize(ILogging originalLogger)
        {
            // Later calls are ignored, even when they pass a different logger.
            if (Instance == null)
            {
                Instance = new Logger(originalLogger);
            }
        }  

        private Logger(ILogging originalLogger)
        {
            this.originalLogger = originalLogger;
        }

        public bool Save()
        {
            return originalLogger.Save();
        }

        public bool SaveAs(string path)
        {
            return originalLogger.SaveAs(path);
        }

        public void LogException(bool error, string message, Exception ex)
        {
            lock (loggingLocker)
            {
                originalLogger.LogException(error, DECRYPT_API_IDENTIFIER + message, ex);
            }
        }

        public void LogInfo(string message)
        {
            lock (loggingLocker)
            {
                originalLogger.LogInfo(DECRYPT_API_IDENTIFIER + message);
            }
        }

        public void LogError(string message)
        {
            lock (loggingLocker)
            {
                originalLogger.LogError(DECRYPT_API_IDENTIFIER + message);
            }
        }

        public void LogUserResponse(string message, bool error, string userResponse)
        {
            lock (loggingLocker)
            {
                originalLogger.LogUserResponse(DECRYPT_API_IDENTIFIER + message, error, userResponse);
            }
        }

        public bool Enabled 
        { 
            get => originalLogger.Enabled; 
            set => originalLogger.Enabled = value;
        }

        public IEnumerable<ILogItem> LogItems => originalLogger.LogItems;

        public string LogFilePath => originalLogger.LogFilePath;
    }
}
