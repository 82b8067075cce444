/*
 * Integer exit codes shared by the help tools: zero or positive values mean success, including
 * protocol install and uninstall, and negative values name failures, from argument checks to
 * handler, mapping file, mutex and port synchronization errors.
 */
namespace torneTec.Common.Help
{
    public static class ExitCodes
    {
        #region Success
        public const int Success = 0;
        /// <summary>
        /// Success is not only zero: 1 and 2 also report success.
        /// </summary>
        public const int SuccessInstallDsHelpDeskProtocol = 1;
        public const int SuccessUnInstallDsHelpDeskProtocol = 2;
        #endregion Success

        #region General
        public const int ErrorNullArgument = -1;
        /// <summary>
        /// Shares -1 with ErrorNullArgument, so the value alone cannot tell the two apart.
        /// </summary>
        public const int ErrorReturn = -1;
        public const int ErrorEmptyArgument = -2;
        public const int ErrorWrongArgumentCount = -3;
        #endregion General

        #region HelpAbsLayerHelper
        public const int ErrorInstallDsHelpDeskProtocol = -4;
        public const int ErrorUnInstallDsHelpDeskProtocol = -5;
        public const int ErrorInvalidUri = -6;
        public const int ErrorHandlerExecutableFilenameSettingNullOrEmpty = -7;
        public const int ErrorHandlerExecutableDirectoryInvalid = -8;
        public const int ErrorHandlerExecutableNotFound = -9;
        public const int ErrorUnableToAccessHandlerStartEvent = -10;
        public const int ErrorMappingFileNotFound = -11;
        public const int ErrorUnableToAcquireReceiverMutex = -12;
        public const int ErrorHelpDeskLocationNotFound = -13;
        public const int ErrorReceiverHandlerPortSynchronizationFailed = -14;
        public const int ErrorHandlerPathConstruction = -15;
        #endregion HelpAbsLayerHelper
    }
}
