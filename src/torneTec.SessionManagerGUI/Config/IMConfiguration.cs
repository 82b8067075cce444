using System;
using System.IO;
using System.Xml.Serialization;
using torneTec.SessionManagerGUI.Logging;

namespace torneTec.SessionManagerGUI.Config
{
  /// <summary>
  /// The installation manager's own settings: verbose logging and the tabs and log file shown.
  /// </summary>
  public class IMConfiguration
  {
    public bool Verbose { get; set; }

    public bool ShowDevelopTab { get; set; }

    public bool ShowLicenseTab { get; set; } = true;

    public bool ShowLogFile { get; set; }
  }

  /// <summary>
  /// Reads the settings from IMConfiguration.xml in the installation manager's config folder; without one, the defaults.
  /// </summary>
  internal class IMConfigFileAccessor
  {
    internal const string FileName = "IMConfiguration.xml";

    internal bool TryLoad(out IMConfiguration configuration)
    {
      configuration = null;
      try
      {
        if (ApplicationState.Instance.TryGetAppDataConfigFolder(out DirectoryInfo configFolder))
        {
          string path = Path.Combine(configFolder.FullName, FileName);
          if (File.Exists(path))
          {
            using (FileStream stream = File.OpenRead(path))
            {
              configuration = (IMConfiguration)new XmlSerializer(typeof(IMConfiguration)).Deserialize(stream);
            }
          }
        }
      }
      catch (Exception exc)
      {
        TraceLogger.LogExceptionAsError("Reading the installation manager's configuration failed.", exc);
        configuration = null;
      }

      bool loaded = configuration != null;
      configuration = configuration ?? new IMConfiguration();
      return loaded;
    }
  }
}
