/*
 * Declares the session manager's log. The Log methods add entries, LogItems reads them back as
 * ILogItem values, and Save or SaveAs write them out.
 */
using System;
using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// The log of the session manager.
    /// </summary>
    public interface ILogging
    {
        bool Enabled { get; set; }

        IEnumerable<ILogItem> LogItems { get; }

        string LogFilePath { get; }

        bool Save();

        bool SaveAs(string path);

        /// <summary>
        /// The error flag marks whether the entry counts as an error.
        /// </summary>
        void LogException(bool error, string message, Exception ex);

        void LogInfo(string message);

        void LogError(string message);

        void LogUserResponse(string message, bool error, string userResponse);
    }
}
