/*
 * Exit codes for the help installer. Zero means success, and each failure stage has its own
 * non-zero number, so a caller can tell from the code where the run stopped.
 */
namespace torneTec.Common.Help.HelpInstaller
{
   public class ReturnCodes
   {
      public const int Success = 0;
      public const int ErrorUnknown = 1;
      public const int ErrorNoCommandLineArgumentsProvided = 2;
      public const int ErrorWrongNumberOfCommandLineArgumentsProvided = 3;
      public const int ErrorParsingCommandLineArguments = 4;
      public const int ErrorValidatingHelpInstallerConfiguration = 5;
      public const int ErrorInitializingHelpInstaller = 6;
      public const int ErrorExecutingHelpInstaller = 7;
      public const int ErrorProcessingHelpFile = 8;
      public const int ErrorTimedOutWaitingForHelpInstallerHandler = 9;
   }
}
