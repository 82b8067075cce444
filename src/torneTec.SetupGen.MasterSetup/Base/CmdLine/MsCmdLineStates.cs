#region Using directives

using System;
using System.Linq;
using Tornetec.SetupGen.Logging;
#endregion

namespace torneTec.SetupGen.MasterSetup.Base.CmdLine
{
  /// <summary>
  /// Static class which contains any Method and Information concerning the Commandline
  /// which can then be accessed from any place in the Program-code.
  /// </summary>
  public static class MsCmdLineStates
  {
    public static bool VerboseCmd { get; set; }

    /// <summary>
    /// the name of a file to load
    /// </summary>
    public static string LoadFileName { get; set; }

    public static bool Unattended
    {
      // True when any one of the four mode switches is set; --configonly, --load and
      // --multiinstance do not count as unattended.
      get { return Install || Modify || Repair || Uninstall; }
    }

    /// <summary>
    /// determines those a user should record the needed properties without installing.
    /// </summary>
    public static bool Configonly { get; set; }

    /// <summary>
    /// determines those the help of this setup should be shown
    /// </summary>
    public static bool Help { get; set; }
    
    /// <summary>
    /// determines those the setup should be run as unattended install
    /// </summary>
    public static bool Install { get; set; }

    /// <summary>
    /// determines those the setup should be run as unattended modify
    /// </summary>
    public static bool Modify { get; set; }

    /// <summary>
    /// determines those the setup should be run as unattended repair
    /// </summary>
    public static bool Repair { get; set; }

    /// <summary>
    /// determines those the pending reboot check on startup should be ignored
    /// </summary>
    public static bool Ignorependingreboot { get; set; }

    /// <summary>
    /// overrides reboot behavour of msi running scripts
    /// </summary>
    public static bool NoReboot { get; set; }

    /// <summary>
    /// determines those the setup should be run as unattended uninstall
    /// </summary>
    public static bool Uninstall { get; set; }

    /// <summary>
    /// determines those the installation of more than one instance is allowed
    /// </summary>
    public static bool Multiinstance { get; set; }

    /// <summary>
    /// for modify or repair: defines the path to the DVD root
    /// </summary>
    public static string Dvdroot { get; set; }

    /// <summary>
    /// additional log file copy 
    /// </summary>
    public static string Logfolder { get; set; }

    /// <summary>
    /// is bootstrappe internal installation
    /// </summary>
    public static bool Test { get; set; }
    
    static MsCmdLineStates()
    {
      Ignorependingreboot = false;
      Multiinstance = false;

      Uninstall = false;
      Repair = false;
      Modify = false;
      Install = false;
      Help = false;
      Configonly = false;
      LoadFileName = String.Empty;
      VerboseCmd = false;
      Logfolder = String.Empty;
      Test = false;
    }

    /// <summary>
    /// Checks that the switches form a valid combination, logging and returning false at the first
    /// conflict found. At most one of --install, --modify, --repair and --uninstall may be set, and
    /// each excludes --multiinstance and --configonly.
    /// </summary>
    public static bool VerifyCmdLine()
    {

      #region we verify here the command line for forbidden combinations

      if (Install)
      {

        if (Modify || Repair || Uninstall)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --install cannot be combined with --modify, --repair or --uninstall.");
          return false;
        }

        if (Multiinstance)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --install cannot be combined with --multiinstance.");
          return false;
        }

        if (Configonly)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --install cannot be combined with --configonly.");
          return false;
        }

        // --dvdroot is for maintenance and may not be used with --install; --uninstall accepts it
        // without requiring it.
        if (!String.IsNullOrEmpty(Dvdroot))
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --install cannot be combined with --dvdroot.");
          return false;
        }
      }

      if (Modify)
      {
        if (Install || Repair || Uninstall)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --modify cannot be combined with --install, --repair or --uninstall.");
          return false;
        }

        if (Multiinstance)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --modify cannot be combined with --multiinstance.");
          return false;
        }

        if (Configonly)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --modify cannot be combined with --configonly.");
          return false;
        }
      }

      if (Multiinstance)
      {
        // Repeats the per-mode checks above, so this branch is only reached when no mode switch is
        // set; the --configonly and --load checks still apply.
        if (Unattended)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --multiinstance is not available for unattended installation.");
          return false;
        }

        if (Configonly)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --multiinstance cannot be combined with --configonly.");
          return false;
        }

        if (!String.IsNullOrEmpty(LoadFileName))
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --multiinstance cannot be combined with --load.");
          return false;
        }
      }

      if (Repair)
      {
        if (Install || Modify || Uninstall)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --repair cannot be combined with --install, --modify or --uninstall.");
          return false;
        }

        if (Multiinstance)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --repair cannot be combined with --multiinstance.");
          return false;
        }

        if (Configonly)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --repair cannot be combined with --configonly.");
          return false;
        }

      }

      if (Uninstall)
      {
        if (Install || Modify || Repair)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --uninstall cannot be combined with --install, --modify or --repair.");
          return false;
        }

        if (Multiinstance)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --uninstall cannot be combined with --multiinstance.");
          return false;
        }

        if (Configonly)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --uninstall cannot be combined with --configonly.");
          return false;
        }

        if (!String.IsNullOrEmpty(LoadFileName))
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --uninstall cannot be combined with --load.");
          return false;
        }

      }

      if (Test && Unattended)
      {
        Logger.Instance.LogErrorMessage("Error parsing commandline! Forbidden combination --test cannot be used in unattended mode.");
        return false;
      }

      // Only whitespace counts as missing here, but --install rejects any value that is not null
      // or empty, so a blank path is treated differently by the two checks.
      if (String.IsNullOrWhiteSpace(Dvdroot))
      {
        if (Modify || Repair)
        {
          Logger.Instance.LogErrorMessage("Error parsing commandline! Missing value for --dvdroot in unatteded maintenance mode.");
          return false;
        }
      }

      // --noreboot means something only when no user is there to answer a reboot prompt.
      if (!Unattended && NoReboot)
      {
        Logger.Instance.LogErrorMessage("Error parsing commandline! Option --noreboot is only allowed in unattended mode.");
        return false;
      }
      #endregion

      return true;
    }
  }
}
