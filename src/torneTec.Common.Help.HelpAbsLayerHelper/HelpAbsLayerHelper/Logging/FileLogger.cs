using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Logging
{
  /// <summary>
  /// Appends tab-separated lines (timestamp, identifier, severity, message) to a file, and writes
  /// exceptions to the Windows event log when its source exists.
  /// </summary>
  public class FileLogger : ILogger
  {
    private const string LogMessageTimeStampFormat = "yyyy-MM-dd HH:mm:ss:fff";
    private const string LogMessageSeparator = "\t";
    private const string ValueUnknownClass = "UnknownClass";
    private const string ValueHelpAbsLayer = "HelpAbsLayer";
    private const string ValueEnabled = "enabled";
    private const string ValueDisabled = "disabled";

    private string identifier;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileLogger"/> class.
    /// </summary>
    /// <param name="logEnvironmentVariable">The log environment variable.</param>
    /// <param name="usePathToLogfile">If the log file should be located by a path.</param>
    /// <param name="pathToLogFile">The path to log file.</param>
    public FileLogger(string logEnvironmentVariable, bool usePathToLogfile, string pathToLogFile)
    {
      this.LogEnvironmentVariable = logEnvironmentVariable;
      this.UsePathToLogfile = usePathToLogfile;
      this.PathToLogFile = pathToLogFile;

      // File logging starts first, so its "enabled" line can be written. The event-log step that
      // follows also logs to the file.
      this.InitializeFileLogging();
      this.InitializeEventViewerLogging();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileLogger"/> class that names its own log
    /// file from the environment variable.
    /// </summary>
    public FileLogger(string logEnvironmentVariable, bool usePathToLogfile)
      : this(logEnvironmentVariable, usePathToLogfile, null)
    {
    }

    /// <summary>
    /// Gets the log environment variable.
    /// </summary>
    private string LogEnvironmentVariable { get; }

    /// <summary>
    /// Gets the if log file should be located by a path.
    /// </summary>
    private bool UsePathToLogfile { get; }

    /// <summary>
    /// Gets the path to the log file. Is used when UsePathToLogFile is true.
    /// </summary>
    private string PathToLogFile { get; set; }

    /// <summary>
    /// Gets logging state.
    /// </summary>
    private bool FileLoggingEnabled
    {
      get;
      set;
    }

    /// <summary>
    /// Gets if logging into the windows event log is enabled.
    /// </summary>
    private bool EventViewerLoggingEnabled { get; set; }

    /// <summary>
    /// Logs the specified exception.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <param name="severity">The severity.</param>
    public void Log(Exception exception, MessageType severity)
    {
      // Goes through the file path first; the exception reaches the event log even when file
      // logging is disabled.
      this.Log(exception.ToString(), severity);
      this.WriteExceptionToEventLog(exception);
    }

    /// <summary>
    /// Logs the specified message as information.
    /// </summary>
    public void Log(string message)
    {
      this.Log(message, MessageType.Info);
    }

    /// <summary>
    /// Logs the specified exception as an error.
    /// </summary>
    public void Log(Exception exception)
    {
      this.Log(exception, MessageType.Error);
    }

    /// <summary>
    /// Logs the specified message.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="severity">The severity.</param>
    public void Log(string message, MessageType severity)
    {
      if (!this.FileLoggingEnabled)
      {
        return;
      }

      try
      {
        // Locking on this only serializes writers in this process. Other processes are handled by
        // the locked-file check.
        lock (this)
        {

          // If another handle holds the file, the message is dropped rather than waited for.
          if (File.Exists(this.PathToLogFile) && FileLogger.IsFileLocked(this.PathToLogFile))
          {
            return;
          }

          // Frame 2 of the stack is the caller of Log, reached through GetLogLocation and Log.
          // This holds only while calls arrive directly or through Log(Exception), which moves the
          // frame by one.
          message = FileLogger.GetLogLocation() + message;

          using (StreamWriter sw = new StreamWriter(this.PathToLogFile, true))
          {
            string text = string.Join(LogMessageSeparator, DateTime.Now.ToString(LogMessageTimeStampFormat),
               this.identifier, severity, message);

            sw.WriteLine(text);
            sw.Flush();
          }
        }
      }
      catch (Exception ex)
      {
        // When writing fails, the error goes to the event log, so failures in file logging are
        // never rethrown.
        this.WriteExceptionToEventLog(ex);
      }
    }

    /// <summary>
    /// Initializes the file logging.
    /// </summary>
    private void InitializeFileLogging()
    {
      try
      {
        this.FileLoggingEnabled = false;

        // In path mode, an empty path leaves file logging off.
        if ((this.UsePathToLogfile) && string.IsNullOrEmpty(this.PathToLogFile))
        {
          return;
        }

        // For example, process "HelpAbsLayerHandler" is logged as "Handler".
        string processName = Process.GetCurrentProcess().ProcessName.Replace(ValueHelpAbsLayer, string.Empty);
        int processId = Process.GetCurrentProcess().Id;
        // The identifier holds the constructing thread's id, not the id of the thread that later
        // logs.
        int threadId = Thread.CurrentThread.ManagedThreadId;

        this.identifier = string.Format("{0} ({1}) ({2})", processName, processId, threadId);

        // The variable holds a full file path, not a directory. In path mode it still must be set,
        // and its directory is created.
        // Mono has no machine-level variables; there the process environment stands in for them.
        string logEnvironmentVariableValue = Environment.GetEnvironmentVariable(this.LogEnvironmentVariable,
          EnvironmentVariableTarget.Machine) ?? Environment.GetEnvironmentVariable(this.LogEnvironmentVariable);

        if (string.IsNullOrEmpty(logEnvironmentVariableValue))
        {
          return;
        }

        string logDirectory = Path.GetDirectoryName(logEnvironmentVariableValue);
        if (logDirectory == null)
        {
          throw new DirectoryNotFoundException();
        }

        if (!Directory.Exists(logDirectory))
        {
          Directory.CreateDirectory(logDirectory);
        }

        if (!this.UsePathToLogfile)
        {
          string fileName = Path.GetFileNameWithoutExtension(logEnvironmentVariableValue);
          string extension = Path.GetExtension(logEnvironmentVariableValue);

          // A new GUID in each file name gives every logger instance its own file; for example,
          // "hal.log" becomes "hal_<guid>.log".
          string logFileName = string.Format("{0}_{1}{2}", fileName, Guid.NewGuid(), extension);

          this.PathToLogFile = Path.Combine(logDirectory, logFileName);
        }

        this.FileLoggingEnabled = true;

        this.Log(ValueEnabled, MessageType.Info);
      }
      catch (Exception ex)
      {
        // Event-log source must exist; if it does not, this call itself can throw out of the
        // constructor.
        EventLog.WriteEntry(Properties.Settings.Default.EventLogSourceName,
            "Unable to initialize file logging for: " + this.LogEnvironmentVariable + Environment.NewLine + "Error: " + ex,
            EventLogEntryType.Error);
      }
    }

    private void InitializeEventViewerLogging()
    {
      try
      {
        this.EventViewerLoggingEnabled = false;

        // SourceExists may need elevated rights; if it throws, the exception goes to the file log.
        if (EventLog.SourceExists(Properties.Settings.Default.EventLogSourceName))
        {
          this.EventViewerLoggingEnabled = true;
          this.Log(ValueEnabled, MessageType.Info);
        }
        else
        {
          this.EventViewerLoggingEnabled = false;
          this.Log(ValueDisabled, MessageType.Info);
        }
      }
      catch (Exception ex)
      {
        this.Log(ex, MessageType.Error);
      }
    }

    /// <summary>
    /// Writes the exception to event viewer.
    /// </summary>
    /// <param name="exception">The exception.</param>
    private void WriteExceptionToEventLog(Exception exception)
    {
      if (!this.EventViewerLoggingEnabled)
      {
        return;
      }

      try
      {
        EventLog.WriteEntry(Properties.Settings.Default.EventLogSourceName,
            exception.ToString(),
            EventLogEntryType.Error);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Gets the log location - if there is one.
    /// </summary>
    /// <returns></returns>
    private static string GetLogLocation()
    {
      string result = string.Empty;

      try
      {
        StackTrace stackTrace = new StackTrace();

        string className = ValueUnknownClass;
        // Frame 2 is the method that called Log; see the note in Log.
        Type classType = stackTrace.GetFrame(2).GetMethod().DeclaringType;

        if (classType != null)
        {
          className = classType.Name;
        }

        string methodName = stackTrace.GetFrame(2).GetMethod().Name;

        result = className + "." + methodName + ": ";
      }
      catch
      {
      }

      return result;
    }

  /// <summary>
  /// Determines whether the file is locked.
  /// </summary>
  /// <param name="pathToFile">The path to file.</param>
  /// <returns>
  ///   <c>true</c> if the specified file is locked; otherwise <c>false</c>.
  /// </returns>
  private static bool IsFileLocked(string pathToFile)
    {
      // Opening with FileShare.None fails if any other handle is open, which counts as locked.
      // Every other IOException also counts as locked.
      FileInfo fileInfo = new FileInfo(pathToFile);
      FileStream fileStream = null;

      try
      {
        fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
      }
      catch (Exception)
      {
        return true;
      }
      finally
      {
        fileStream?.Close();
      }

      return false;
    }
  }
}
