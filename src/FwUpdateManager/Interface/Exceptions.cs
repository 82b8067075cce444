/*
 * Defines the failures that the firmware update engine raises: one base class over
 * System.Exception and a flat set of subclasses that add no members, so the type alone tells which
 * failure happened. A caller can catch the base to handle any of them, as
 * UpdateFirmwareProvider.Components does when it returns an empty component list instead. Only the
 * base offers a message constructor. The subclasses have just the implicit parameterless one, so
 * their Message is the default .NET text that names the exception type.
 */
using System;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The failures of the firmware update engine; its hosts catch them by type and show the
    /// message of each.
    /// </summary>
    public class FwUpdateManagerException : Exception
    {
        /// <summary>
        /// Message falls back to the default text of Exception, which names the runtime type.
        /// </summary>
        public FwUpdateManagerException() { }
        /// <summary>
        /// This is the only way to attach a specific text, and only an instance of the base class
        /// itself can use it, because no subclass declares a constructor that passes a message on.
        /// </summary>
        public FwUpdateManagerException(string message) : base(message) { }
    }
    /// <summary>
    /// The Arc, BaseFwUpdater, Common and PfHandling prefixes group these types by name only. Each
    /// derives directly from FwUpdateManagerException with no intermediate group class, so handling
    /// one group takes one catch per type or a catch of the base.
    /// </summary>
    public class ArcHandlingActiveReleaseArchiveNotFoundException : FwUpdateManagerException { }
    public class ArcHandlingActiveReleaseNotSpecifiedException : FwUpdateManagerException { }
    public class ArcHandlingActiveReleaseNotSupportedException : FwUpdateManagerException { }
    public class ArcHandlingArcFormatException : FwUpdateManagerException { }
    public class ArcHandlingArcNotFoundException : FwUpdateManagerException { }
    public class ArcHandlingArchiveDoesNotSupport32BitException : FwUpdateManagerException { }
    public class ArcHandlingArchiveDoesNotSupport64BitException : FwUpdateManagerException { }
    public class ArcHandlingArchiveFormatOutdatedException : FwUpdateManagerException { }
    public class ArcHandlingCommonException : FwUpdateManagerException { }
    public class ArcHandlingCorruptBootFirmwareAndSilentModeException : FwUpdateManagerException { }
    public class ArcHandlingDefaultArcNotFoundException : FwUpdateManagerException { }
    public class ArcHandlingExtractToolNotFoundException : FwUpdateManagerException { }
    public class ArcHandlingExtractToolTimeoutException : FwUpdateManagerException { }
    public class ArcHandlingGoldenCodeAndSilentModeException : FwUpdateManagerException { }
    public class ArcHandlingInconsistentArchiveException : FwUpdateManagerException { }
    public class ArcHandlingPlatformMismatchException : FwUpdateManagerException { }
    public class ArcHandlingPlatformStateUndefinedException : FwUpdateManagerException { }
    public class ArcHandlingTempDirException : FwUpdateManagerException { }
    public class ArcHandlingUnsupportedArchiveFormatException : FwUpdateManagerException { }
    public class ArcHandlingUpdateServerCommunicationException : FwUpdateManagerException { }
    public class BaseFwUpdaterDLLException : FwUpdateManagerException { }
    public class BaseFwUpdaterLoadErrorException : FwUpdateManagerException { }
    public class BaseFwUpdaterVersionMismatchException : FwUpdateManagerException { }
    public class CommonAutomationDeskInstanceRunningException : FwUpdateManagerException { }
    public class CommonControlDeskInstanceRunningException : FwUpdateManagerException { }
    public class CommonControlDeskNGInstanceRunningException : FwUpdateManagerException { }
    public class CommonFwManagerCmdExitWithoutAnyChangesException : FwUpdateManagerException { }
    public class CommonFwManagerCmdInstanceRunningException : FwUpdateManagerException { }
    public class CommonFwManagerGuiInstanceRunningException : FwUpdateManagerException { }
    public class CommonFwManagerProgramCommandAndCorruptBootFirmwareException : FwUpdateManagerException { }
    public class CommonFwManagerRepairCommandAndCorruptBootFirmwareException : FwUpdateManagerException { }
    public class CommonFwManagerRepairCommandInSecuredModeException : FwUpdateManagerException { }
    public class CommonModelDeskInstanceRunningException : FwUpdateManagerException { }
    public class CommonMotionDeskInstanceRunningException : FwUpdateManagerException { }
    public class PfHandlingInventoryInconsistentAfterUpdateException : FwUpdateManagerException { }
    public class PfHandlingPfAccessException : FwUpdateManagerException { }
    public class PfHandlingPfInUpdateModeException : FwUpdateManagerException { }
    public class PfHandlingPfInventoryFormatException : FwUpdateManagerException { }
    public class PfHandlingPfMpAccessException : FwUpdateManagerException { }
    /// <summary>
    /// These two end in Error rather than Exception but still derive from the base, so a catch of
    /// FwUpdateManagerException handles them as well.
    /// </summary>
    public class PfHandlingRootInventoryLoadError : FwUpdateManagerException { }
    public class PfHandlingSCALEXIORootInventoryLoadError : FwUpdateManagerException { }
}
