/*
 * Finds the installed help sets and the program files that serve them. Initialize asks the session
 * manager for help installation sets, ordered by version, and keeps each set's parent directory.
 * It collects every .hmap file below those directories. From the newest set it derives the
 * HelpDeskAccess\bin directory and the receiver, handler and viewer executables. All path
 * properties stay null until Initialize runs, and Initialized is true only when the walk gets
 * through to the end.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace torneTec.Common.Help.HelpAbsLayerHelper
{
  public class PathManager : IPathManager
  {
    /// <summary>
    /// The constructor does no lookup, so callers must call Initialize before reading any path.
    /// </summary>
    public PathManager(ILogger logger)
    {
      this.Logger = logger;

      this.SessionManager = null;

      this.PathToHelpAbsLayerDirectory = null;
      this.PathToReceiver = null;
      this.PathToHandler = null;
      this.PathToViewer = null;
    }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    private ILogger Logger { get; }

    /// <summary>
    /// Gets or sets the session manager.
    /// </summary>
    private ISessionManager SessionManager { get; set; }

    /// <summary>
    /// Gets if this path manager was initialized.
    /// </summary>
    public bool Initialized { get; private set; }

    /// <summary>
    /// Gets the path to the HelpAbsLayer directory.
    /// </summary>
    public string PathToHelpAbsLayerDirectory { get; private set; }

    /// <summary>
    /// Gets the path to the HelpAbsLayer receiver.
    /// </summary>
    public string PathToReceiver { get; private set; }

    /// <summary>
    /// Gets the path to the HelpAbsLayer handler.
    /// </summary>
    public string PathToHandler { get; private set; }

    /// <summary>
    /// Gets the path to the HelpAbsLayer viewer.
    /// </summary>
    public string PathToViewer { get; private set; }

    /// <summary>
    /// Gets help installation paths.
    /// </summary>
    public IList<string> HelpInstallationPaths { get; private set; }

    /// <summary>
    /// Gets the help mapping paths.
    /// </summary>
    public IList<string> HelpMappingPaths { get; private set; }

    /// <summary>
    /// Initializes this path manager.
    /// </summary>
    public void Initialize()
    {
      // Cleared first, so a second call that fails reports false even if an earlier call
      // succeeded.
      this.Initialized = false;

      try
      {
        this.SessionManager = new InstallationSetServer();
        this.SessionManager.Initialize();

        // Sorted by Version in ascending order, so the last kept path belongs to the highest
        // version.
        List<IInstallationSet> helpInstallationSets = this.SessionManager.InstallationSets
                                                      .Where(h => h.Type == InstallationSetKind.Help)
                                                      .OrderBy(h => h.Version)
                                                      .ToList<IInstallationSet>();

        this.HelpInstallationPaths = new List<string>();

        foreach (IInstallationSet helpInstallationSet in helpInstallationSets)
        {
          string path = helpInstallationSet.RootDirectory;

          if (string.IsNullOrEmpty(path))
          {
            this.Logger.Log("Help installation root directory is null or empty.", MessageType.Warning);
            continue;
          }

          if (!Directory.Exists(path))
          {
            this.Logger.Log("Help installation directory does not exist.", MessageType.Warning);
            continue;
          }

          // The parent of the root is what gets recorded. A root C:\X\Help\2019 is added as
          // C:\X\Help. Two sets with the same parent add that parent twice.
          DirectoryInfo parent = new DirectoryInfo(path).Parent;

          if (parent == null)
          {
            this.Logger.Log("Help installation directory info is null.", MessageType.Warning);
            continue;
          }

          string parentPath = parent.FullName;

          if (string.IsNullOrEmpty(parentPath))
          {
            this.Logger.Log("Help installation directory is null or empty.", MessageType.Warning);
            continue;
          }

          if (!Directory.Exists(parentPath))
          {
            this.Logger.Log("Help installation directory does not exist.", MessageType.Warning);
            continue;
          }

          this.HelpInstallationPaths.Add(parentPath);
        }

        this.HelpMappingPaths = new List<string>();

        foreach (string helpInstallationPath in this.HelpInstallationPaths)
        {
          // Searches all subdirectories. An access error here escapes to the catch below and
          // leaves Initialized false.
          List<FileInfo> helpMappingFiles = new DirectoryInfo(helpInstallationPath).GetFiles("*.hmap",
            SearchOption.AllDirectories).ToList();

          if (!helpMappingFiles.Any())
          {
            this.Logger.Log("No torneTecHelp mapping file(s) at: '" + helpInstallationPath + "'", MessageType.Warning);
          }

          foreach (FileInfo helpMappingFile in helpMappingFiles)
          {
            // Mapping paths are de-duplicated, so a directory listed twice through shared parents
            // contributes each file once.
            if (!this.HelpMappingPaths.Contains(helpMappingFile.FullName))
            {
              this.HelpMappingPaths.Add(helpMappingFile.FullName);
            }
          }
        }

        // Only the newest installation is used to find the executables.
        string currentHelpInstallationPath = this.HelpInstallationPaths.LastOrDefault();

        if (currentHelpInstallationPath == null)
        {
          this.Logger.Log("Found no help installation.", MessageType.Error);
          return;
        }

        // Goes one more level up: C:\X\Help becomes C:\X, and the directory below becomes
        // C:\X\HelpDeskAccess\bin.
        string helpDeskDirectoryPath = new DirectoryInfo(currentHelpInstallationPath).Parent?.FullName;

        if (string.IsNullOrEmpty(helpDeskDirectoryPath))
        {
          this.Logger.Log("Help installation directory is null or empty.", MessageType.Error);
          return;
        }

        if (!Directory.Exists(helpDeskDirectoryPath))
        {
          this.Logger.Log("Help installation directory does not exist.", MessageType.Error);
          return;
        }

        string helpDeskAccessDirectory = Path.Combine(helpDeskDirectoryPath, @"HelpDeskAccess", @"bin");

        if (string.IsNullOrEmpty(helpDeskAccessDirectory))
        {
          this.Logger.Log("HelpDeskAccess installation directory is null or empty.", MessageType.Error);
          return;
        }

        if (!Directory.Exists(helpDeskAccessDirectory))
        {
          this.Logger.Log("HelpDeskAccess installation directory does not exist.", MessageType.Error);
          return;
        }

        this.PathToHelpAbsLayerDirectory = helpDeskAccessDirectory;

        if (string.IsNullOrEmpty(this.PathToHelpAbsLayerDirectory))
        {
          this.Logger.Log("Path to HelpAbsLayer directory is null or empty.", MessageType.Error);
          return;
        }

        if (!Directory.Exists(this.PathToHelpAbsLayerDirectory))
        {
          this.Logger.Log("Path to HelpAbsLayer directory does not exists.", MessageType.Error);
          return;
        }

        // Each required file that is missing ends Initialize early. The paths set so far are kept,
        // and the later ones stay null.
        this.PathToReceiver = Path.Combine(this.PathToHelpAbsLayerDirectory, "HelpAbsLayerReceiver.exe");

        if (!File.Exists(this.PathToReceiver))
        {
          this.Logger.Log("Receiver does not exist at: " + this.PathToReceiver, MessageType.Error);
          return;
        }

        this.PathToHandler = Path.Combine(this.PathToHelpAbsLayerDirectory, "HelpAbsLayerHandler.exe");

        if (!File.Exists(this.PathToHandler))
        {
          this.Logger.Log("Handler does not exist at: " + this.PathToHandler, MessageType.Error);
          return;
        }

        this.PathToViewer = Path.Combine(this.PathToHelpAbsLayerDirectory, "HelpAbsLayerViewers.exe");

        // A missing viewer is only logged and does not end Initialize. Initialized still becomes
        // true, and PathToViewer points to a file that does not exist.
        if (!File.Exists(this.PathToViewer))
        {
          this.Logger.Log("Viewer does not exist at: " + this.PathToViewer, MessageType.Error);
        }

        this.Initialized = true;
      }
      catch (Exception ex)
      {
        // Any exception leaves Initialized false, with whatever lists and paths were filled before
        // it.
        this.Logger.Log(ex, MessageType.Error);
      }
    }
  }
}
