/*
 * Wraps the trace logger in a singleton created on first use, routing messages and exceptions to
 * error or info entries and optionally echoing them to System.Diagnostics.Trace. Message boxes
 * shown through it log the text together with the user's answer. It can also delete or open the
 * log file, logging any failure instead of throwing.
 */
using torneTec.SessionManagerGUI.Logging;
using torneTec.SessionManagerGUI.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows;

namespace torneTec.SessionManagerGUI.UserMessages
{
  public class MessageHandler
  {
    private static MessageHandler instance;

    public static MessageHandler Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new MessageHandler();
        }

        return instance;
      }
    }

    private string EventSourceName
    {
      get { return Resources.EventSourceName; }
    }

    private string LogName
    {
      get { return Resources.LogName; }
    }

    public MessageHandler()
    {
    }

    /// <summary>
    /// bTrace echoes to Trace first; error then selects error or info level in the trace log.
    /// </summary>
    public void WriteExceptionToLog(string message, Exception ex, bool error = true, bool bTrace = false)
    {
      if (bTrace)
      {
        Trace.WriteLine(message + " " + ex);
      }
      if (error)
      {
        torneTec.SessionManagerGUI.Logging.TraceLogger.LogExceptionAsError(message, ex);
      }
      else
      {
        torneTec.SessionManagerGUI.Logging.TraceLogger.LogExceptionAsInfo(message, ex);
      }
    }

    public void WriteToLog(string message, bool error = false, bool bTrace = false)
    {
      if (bTrace)
      {
        Trace.WriteLine(message);
      }
      if (error)
      {
        torneTec.SessionManagerGUI.Logging.TraceLogger.LogError(message);
      }
      else
      {
        torneTec.SessionManagerGUI.Logging.TraceLogger.LogInfo(message);
      }
    }

    /// <summary>
    /// Blocks until the user closes the box, then logs the message, the error flag and the chosen
    /// button.
    /// </summary>
    public MessageBoxResult WriteToLogAndDisplay(string message, string caption, MessageBoxButton msgBoxBtn, MessageBoxImage icon, bool error)
    {
      MessageBoxResult result = MessageBox.Show(message, caption, msgBoxBtn, icon);
      TraceLogger.LogUserResponse(message, error, result.ToString());
      return result;
    }

    internal void ClearTrace()
    {
      try
      {
        FileInfo traceLog = new FileInfo(TraceLogger.LogFilePath);

        // A missing log file is left alone and nothing is logged; otherwise the info entry is
        // written only after the deletion.
        if (traceLog.Exists)
        {
          traceLog.Delete();
          TraceLogger.LogInfo("Clearing log file.");
        }
      }
      catch (Exception exc)
      {
        TraceLogger.LogExceptionAsError("Clearing log file failed.", exc);
      }
    }

    internal void ShowTrace()
    {
      try
      {
        TraceLogger.LogInfo("Launching viewer for log file.");
        // On failure the user sees an error box as well as the log entry.
        System.Diagnostics.Process.Start(TraceLogger.LogFilePath);
      }
      catch (Exception exc)
      {
        TraceLogger.LogExceptionAsError("Launching viewer for log file failed.", exc);
        this.WriteToLogAndDisplay("Cannot display log file. Contact torneTec support.",
          Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
      }
    }
  }
}
