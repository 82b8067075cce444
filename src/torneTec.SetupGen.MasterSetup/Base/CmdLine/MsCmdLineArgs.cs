/*
 * Parses the process arguments once per run into a shared ClOptions instance that other code reads
 * through the static Options property. ParseCommandLine first normalises each argument, then marks
 * the class initialized and builds fresh defaults, and finally lets the CommandLine parser fill
 * them. A parse failure or an exception is logged, counted in DsErrorState and returned as false.
 * On success the main options are logged and true is returned.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Helper.Errors;

#endregion

namespace torneTec.SetupGen.MasterSetup.Base.CmdLine
{
  /// <summary>
  /// Global Commandline parser class
  /// </summary>
  public static class MsCmdLineArgs
  {
    public static bool IsInitialized { get; private set; }

    public static ClOptions Options { get; set; }

    static MsCmdLineArgs()
    {
      IsInitialized = false;
    }

    public static bool ParseCommandLine(string[] args, bool containsExecutable)
    {
      Logger.Instance.LogTraceMessage("Start parsing commandline");

      // IsInitialized is set before parsing, so even a failed first call makes any later call end
      // in this exception.
      if( IsInitialized )
        throw new InvalidOperationException("The ParseCommandLine method can't be called twice.");

      Logger.Instance.LogTraceMessage("Commandline argument string is            : <" + string.Join(" ", args) + ">");

      string[] cleanedArgs = new string[args.Length];

      int i = 0;
      foreach (String arg in args)
      {
        // Quotes and spaces are stripped from both ends, for example "\" --load \"" becomes
        // --load.
        string cleanedArg = arg.Trim('"', ' '); // first remove quotes and spaces.

        // A bare drive such as d: becomes d:\ so that it names the drive root; only two-character
        // values ending in a colon are changed.
        if (cleanedArg.Length == 2 && cleanedArg.EndsWith(":"))
          cleanedArg = string.Format("{0}\\", cleanedArg); // needed for "setup.exe d: -configonly" usage

        cleanedArgs[i] = cleanedArg;
        i++;

      }

      Logger.Instance.LogTraceMessage("Transformed Commandline argument string is: <" + string.Join(" ", cleanedArgs) + ">");

      IsInitialized = true;

      // set default values
      Options = new ClOptions();

      // parse commandline
      try
      {
          // The factory hands the parser the Options object just created, so parsed values
          // overwrite the constructor defaults in place; any result other than Parsed counts as a
          // command-line error.
          if (Parser.Default.ParseArguments(() => Options, cleanedArgs).Tag != ParserResultType.Parsed)
          {
              Logger.Instance.LogErrorMessage("Commandline error!");
              DsErrorState.IncrementErrorCount( );
              return false;
          }
      }
      catch (Exception ex)
      {
        // Exceptions are counted as errors and written both to the log and to the console, with
        // the inner exception when there is one.
        DsErrorState.IncrementErrorCount();
        Logger.Instance.LogErrorMessage("Error while parsing the commandline parameters: \"" + ex.Message + "\"");
        if (ex.InnerException != null)
        {
          Logger.Instance.LogErrorMessage(String.Format("Error while parsing the commandline parameters: \"{0}\"", ex.InnerException));
        }

        Logger.Instance.LogErrorMessage("Stack trace: " + Logger.Instance.GetFullStackTrace(ex));
        Console.WriteLine("Message: " + ex.Message);
        if (ex.InnerException != null)
        {
          Console.WriteLine(String.Format("Message: {0}", ex.InnerException));
        }

        Console.WriteLine("Stack trace: " + Logger.Instance.GetFullStackTrace(ex));
        Console.WriteLine();
        return false;
      }

      Logger.Instance.LogInfoMessage("ParseCommandLine:");
      Logger.Instance.LogInfoMessage("--install              <{0}>", Options.Install);
      Logger.Instance.LogInfoMessage("--modify               <{0}>", Options.Modify);
      Logger.Instance.LogInfoMessage("--repair               <{0}>", Options.Repair);
      Logger.Instance.LogInfoMessage("--uninstall            <{0}>", Options.Uninstall);
      Logger.Instance.LogInfoMessage("--verbose              <{0}>", Options.Verbose);
      Logger.Instance.LogInfoMessage("--configonly           <{0}>", Options.Configonly);
      Logger.Instance.LogInfoMessage("--load                 <{0}>", Options.LoadFileName ?? "");
      Logger.Instance.LogInfoMessage("--logfolder            <{0}>", Options.Logfolder ?? "");
      Logger.Instance.LogInfoMessage("--noreboot             <{0}>", Options.NoReboot);
      // Dvdroot, --ignorependingreboot and --multiinstance are logged only when they are set,
      // unlike the options above.
      if (!string.IsNullOrEmpty(Options.Dvdroot))
        Logger.Instance.LogInfoMessage("--dvdroot              <{0}>", Options.Dvdroot);
      if (Options.Ignorependingreboot)
        Logger.Instance.LogInfoMessage("--ignorependingreboot      <{0}>", Options.Ignorependingreboot);
      if (Options.Multiinstance)
        Logger.Instance.LogInfoMessage("--multiinstance            <{0}>", Options.Multiinstance);

      return true;
    }
  }
}
