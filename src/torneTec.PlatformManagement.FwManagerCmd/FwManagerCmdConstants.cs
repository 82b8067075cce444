/*
 * Exit codes and message-module identifiers for the command-line tool. ConsoleInput sets
 * ERROR_COMMON as the exit code when silent mode blocks a needed answer.
 */
namespace torneTec.PlatformManagement.FwManagerCmd
{
    internal class FwManagerCmdConstants
    {
        internal const int NO_ERROR = 0;
        internal const int ERROR_COMMON = 1;
        internal const int REBOOT_REQUIRED = 2;

        internal const int MAX_CHECK_ERROR_TIME = 120; // Max. time for check for error information


        // Messaging
        internal const int COMMON_MODULE_NUMBER = 0;

        internal const int MAIN_MODULE_NUMBER = 6;
        internal const int SUB_MODULE_NUMBER = 1826;
        /// <summary>
        /// Static but not readonly or const, so unlike the values above it can be reassigned at run
        /// time.
        /// </summary>
        internal static string PLATFORM_MANAGEMENT_MODULE_NAME = "Platform Management";
    }
}
