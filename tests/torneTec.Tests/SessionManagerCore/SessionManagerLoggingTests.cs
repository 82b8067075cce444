/*
 * Writes an error entry through the session manager's logging and reads the log file back to find
 * the entry with its caller.
 */
using System;
using System.IO;
using torneTec.SessionManager;
using torneTec.SessionManager.Logging;
using Xunit;

namespace torneTec.Tests.SessionManagerCore
{
    /// <summary>
    /// The session manager's log: entries with their caller go to the log file.
    /// </summary>
    public class SessionManagerLoggingTests
    {
        [Fact]
        public void WriteErrorLogEntry_WritesCallerAndMessageToLogFile()
        {
            // A fresh GUID keeps older entries in the same log from matching.
            string message = "SessionManagerCore test " + Guid.NewGuid();

            SessionManagerLogging.WriteErrorLogEntry(typeof(SessionManagerLoggingTests), message, "Run");

            // FileShare.ReadWrite lets the file be read while the logger still has it open.
            using (StreamReader log = new StreamReader(new FileStream(LogItemServer.Instance.LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("ERROR torneTec.Tests.SessionManagerCore.SessionManagerLoggingTests.Run: " + message, log.ReadToEnd());
            }
        }
    }
}
