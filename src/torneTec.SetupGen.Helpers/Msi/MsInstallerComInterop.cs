/*
 * Maps the setups' Windows Installer calls onto the `Installer` class, turning each call's
 * parameters into the fewer arguments that `Installer` takes. Arguments with no counterpart, such
 * as transaction attributes, install level and log mode, are dropped. The file also holds the
 * enums for these parameters and two exception types for failed reads and failed installer
 * operations.
 */
using System;
using System.Text;
using WindowsInstaller;

namespace torneTec.SetupGen.Helpers.MsInstallerInterface
{
    /// <summary>
    /// The Windows Installer functions that the setups call. There is no msi.dll here: the calls
    /// go to the Windows Installer stand-in (stubs/WindowsInstaller).
    /// </summary>
    public static class MsInstallerComInterop
    {
        /// <summary>
        /// Values 0 to 5 are levels chosen one at a time, while `SOURCERESONLY` (0x100) shares no
        /// bits with them and can be ORed onto a level.
        /// </summary>
        [Flags]
        public enum INSTALLUILEVEL
        {
            NOCHANGE = 0,
            DEFAULT = 1,
            NONE = 2,
            BASIC = 3,
            REDUCED = 4,
            FULL = 5,
            SOURCERESONLY = 0x100
        }

        public enum InstallLevel
        {
            Default = 0,
            Minimum = 1,
            Maximum = 0xFFFF
        }

        public enum MsiInstallState
        {
            Absent = 2,
            Local = 3,
            Default = 5
        }

        [Flags]
        public enum MsiEnableLogMode : uint
        {
            /// <summary>
            /// `Fixed` (0x2FFF) already contains the `Verbose` bit 0x1000.
            /// </summary>
            Fixed = 0x2FFF,
            Verbose = 0x1000
        }

        [Flags]
        public enum LogAttributes : uint
        {
            PerformAppend = 1,
            FlushEachLine = 2,
            TimestampWithSeconds = 4
        }

        public enum MsiTransactionAttributes : uint
        {
            None = 0,
            ChainEmbeddedUi = 1,
            RollbackDisabled = 2
        }

        public enum MsiTransactionState : uint
        {
            Rollback = 0,
            Commit = 1
        }

        public static uint MsiBeginTransaction(string name, MsiTransactionAttributes attributes, out uint transactionId, out IntPtr changeOfOwnerEvent)
        {
            // No owner-change event is ever handed out, and only the name reaches
            // `Installer.BeginTransaction`.
            changeOfOwnerEvent = IntPtr.Zero;
            return Installer.BeginTransaction(name, out transactionId);
        }

        public static uint MsiEndTransaction(MsiTransactionState state)
        {
            // Only `Commit` passes true, so `Rollback` or any other value ends the transaction as
            // a rollback.
            return Installer.EndTransaction(MsiTransactionState.Commit == state);
        }

        public static INSTALLUILEVEL MsiSetInternalUI(INSTALLUILEVEL level, ref IntPtr window)
        {
            // `DEFAULT` comes back whatever level is asked for, and `window` is left as it was.
            return INSTALLUILEVEL.DEFAULT;
        }

        public static uint MsiInstallProduct(string packagePath, string commandLine)
        {
            return Installer.InstallProduct(packagePath, commandLine);
        }

        public static uint MsiConfigureProductEx(string productCode, InstallLevel level, MsiInstallState state, string commandLine)
        {
            // Only `Absent` passes true (remove), while `Local` and `Default` pass false and
            // `level` is not used.
            return Installer.ConfigureProduct(productCode, MsiInstallState.Absent == state, commandLine);
        }

        public static uint MsiGetProductInfo(string productCode, string property, out string value)
        {
            return Installer.GetProductInfo(productCode, property, out value);
        }

        public static uint MsiEnableLog(MsiEnableLogMode mode, string logFile, LogAttributes attributes)
        {
            // Of the attributes, only the `PerformAppend` bit reaches `EnableLog`, so
            // `PerformAppend | FlushEachLine` gives append true and `FlushEachLine` alone gives
            // false.
            return Installer.EnableLog(logFile, 0 != (attributes & LogAttributes.PerformAppend));
        }
    }

    /// <summary>
    /// An MSI file or its data could not be read.
    /// </summary>
    [Serializable]
    public class MsiAccessException : Exception
    {
        public MsiAccessException()
        { }

        public MsiAccessException(string message)
            : base(message)
        { }

        public MsiAccessException(string message, Exception inner)
            : base(message, inner)
        { }
    }

    /// <summary>
    /// A Windows Installer operation failed.
    /// </summary>
    [Serializable]
    public class MsiInstallException : Exception
    {
        public MsiInstallException(string message)
            : base(message)
        { }

        public MsiInstallException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
