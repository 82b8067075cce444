/*
 * Picks a log directory in three steps and stores it in LogDirectory for callers.
 */
using System;
using System.IO;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Logging
{
  /// <summary>
  /// Resolves the log directory once, at construction: the environment variable first, then
  /// ProgramData\torneTec\&lt;guid&gt;, then the fixed fallback.
  /// </summary>
  public class LogDirectoryProvider
  {
    public string LogDirectory { get; private set; }

    public LogDirectoryProvider()
    {
      this.Initialize();
    }

    private void Initialize()
    {
      try
      {
        // Only the machine-level variable is read. A value set for the process or the user is not
        // used here.
        string directory = System.Environment.GetEnvironmentVariable(Constants.DefaultLogDirectoryEnvironmentVariable,
           System.EnvironmentVariableTarget.Machine);

        if (!string.IsNullOrEmpty(directory))
        {
          this.LogDirectory = directory;
          return;
        }

        // Builds ProgramData, then the folder name, then the guid, and creates that directory if
        // it does not exist, so callers can write to it at once.
        string programDataDsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
          Constants.DefaultdSpaceFolderName, Constants.DefaultHelpDeskAccessGlobalResourceGuid);

        if (!Directory.Exists(programDataDsPath))
        {
          Directory.CreateDirectory(programDataDsPath);
        }

        directory = programDataDsPath;

        this.LogDirectory = directory;
      }
      catch (Exception)
      {
        // Any failure, for example when CreateDirectory is denied, lands on the fixed path. That
        // path is only normalized here and is not created.
        this.LogDirectory = Path.GetFullPath(Constants.DefaultLogDirectoryFallback);
      }
    }
  }
}
