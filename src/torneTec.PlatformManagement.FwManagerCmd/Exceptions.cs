/*
 * Exception types for the firmware manager command tool, all derived from one abstract base so
 * callers can catch every tool failure with a single handler. None carries a message text: the
 * base passes an empty string, so a failure is identified by its type alone. Some types also take
 * an inner exception to keep the underlying cause; the others have only a parameterless
 * constructor. FwUpdateManagerDllLoadException is the one CommonUtils.FwUpdateManagerDllLoad
 * throws when loading or creating the update manager fails.
 */
using System;
using System.Resources;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Abstract, so only the specific subclasses can be created and thrown.
    /// </summary>
    public abstract class FwManagerCmdException : Exception
    {
        /// <summary>
        /// Empty message and no cause. The second constructor keeps a cause but still has no
        /// message.
        /// </summary>
        public FwManagerCmdException() : base(String.Empty, null) { }
        public FwManagerCmdException(Exception innerException) : base(String.Empty, innerException) { }
    }
    public class DosBoxSizeException : FwManagerCmdException
    {
        public DosBoxSizeException() : base() { }
    }

    public class MessageHandlerException : FwManagerCmdException
    {
        public MessageHandlerException() : base() { }
    }

    public class PlatformManagementException : FwManagerCmdException
    {
        public PlatformManagementException() : base() { }
    }

    public class PlatformManagementProductContextException : FwManagerCmdException
    {
        public PlatformManagementProductContextException() : base() { }
    }
    public class TempDirectoryProviderException : FwManagerCmdException
    {
        public TempDirectoryProviderException() : base() { }
    }
    public class TransactionHelperException : FwManagerCmdException
    {
        public TransactionHelperException() : base() { }
    }
    public class PlatformAllocatedByOtherTool : FwManagerCmdException
    {
        public PlatformAllocatedByOtherTool() : base() { }
    }
    /// <summary>
    /// Created without an inner exception, so the load error that caused it cannot be recovered
    /// from it.
    /// </summary>
    public class FwUpdateManagerDllLoadException : FwManagerCmdException
    {
        public FwUpdateManagerDllLoadException() : base() { }
    }
    public class ArchiveSupportedPlatformUserSelectException : FwManagerCmdException
    {
        public ArchiveSupportedPlatformUserSelectException() : base() { }
    }
    public class ConnectedPlatformUserSelectException : FwManagerCmdException
    {
        public ConnectedPlatformUserSelectException() : base() { }
    }

    public class RegisterSpecifiedPlatformException : FwManagerCmdException
    {
        public RegisterSpecifiedPlatformException() : base() { }
    }

    public class InitializationException : FwManagerCmdException
    {
        public InitializationException() : base() { }
        /// <summary>
        /// Forwards the cause to the base, so the original error and its stack trace remain
        /// reachable through InnerException.
        /// </summary>
        public InitializationException(Exception innerException) : base(innerException) { }
    }

    public class ViewVersionsException : FwManagerCmdException
    {
        public ViewVersionsException() : base() { }
        public ViewVersionsException(Exception innerException) : base(innerException) { }
    }
    public class ProgramException : FwManagerCmdException
    {
        public ProgramException() : base() { }
        public ProgramException(Exception innerException) : base(innerException) { }
    }
    public class RepairException : FwManagerCmdException
    {
        public RepairException() : base() { }
        public RepairException(Exception innerException) : base(innerException) { }
    }

    public class UpdateException : FwManagerCmdException
    {
        public UpdateException() : base() { }
        public UpdateException(Exception innerException) : base(innerException) { }
    }
    public class BfwRestoreException : FwManagerCmdException
    {
        public BfwRestoreException() : base() { }
        public BfwRestoreException(Exception innerException) : base(innerException) { }
    }
}
