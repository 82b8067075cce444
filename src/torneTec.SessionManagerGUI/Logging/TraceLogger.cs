using System;
using torneTec.SessionManager.Logging;

namespace torneTec.SessionManagerGUI.Logging
{
  /// <summary>
  /// The installation manager's trace: its entries go to the session manager's log file.
  /// </summary>
  internal static class TraceLogger
  {
    internal static string LogFilePath
    {
      // Read on every access, so it always follows LogItemServer's current path.
      get { return LogItemServer.Instance.LogFilePath; }
    }

    internal static void LogInfo(string message)
    {
      LogItemServer.Instance.LogInfo(message);
    }

    internal static void LogError(string message)
    {
      LogItemServer.Instance.LogError(message);
    }

    internal static void LogExceptionAsError(string message, Exception ex)
    {
      // The first argument picks the level: true logs the exception as an error, false as
      // information.
      LogItemServer.Instance.LogException(true, message, ex);
    }

    internal static void LogExceptionAsInfo(string message, Exception ex)
    {
      LogItemServer.Instance.LogException(false, message, ex);
    }

    internal static void LogUserResponse(string message, bool error, string userResponse)
    {
      LogItemServer.Instance.LogUserResponse(message, error, userResponse);
    }
  }
}
