/*
 * Holds the process exit codes that Main returns, the clamp limit for the error-check time, and
 * module identifiers.
 */
using System;

namespace torneTec.PlatformManagement.CmdLoader
{
    class CmdLoaderConstants
    {
        /// <summary>
        /// Code 2 is set when a relevant board message has error class Error or higher.
        /// RealTimeMessageProcessing keeps it in preference to code 1 once it is set.
        /// </summary>
        internal const Int32 NO_ERROR = 0;
        internal const Int32 ERROR_CMDLOADER_OR_LOADING_APP = 1;
        internal const Int32 ERROR_BY_CHECK_MECHANISM_OF_BOARD = 2;

        /// <summary>
        /// Upper bound in seconds, to which CommandOptions.CheckErrorTime clamps.
        /// </summary>
        internal const Int32 MAX_CHECK_ERROR_TIME = 120;

        internal static string PLATFORM_MANAGEMENT_MODULE_NAME = "Platform Management";
        internal const Int32 COMMON_MODULE_NUMBER = 0;
        internal const Int32 MAIN_MODULE_NUMBER = 6;
        internal const Int32 SUB_MODULE_NUMBER = 1826;
        internal const Int32 CORE_PM_MAIN_MODULE_NUMBER = 211;
    }
}
