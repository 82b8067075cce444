namespace torneTec.Common.CorePlatformManagement.Operations
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Gives information about occurred I/O incompatibility situations.
    /// </summary>
    [Guid("CF89AB78-573F-49e6-905F-B926471C7ABA")]
    [Flags]
    [Serializable]
    public enum IncompatibilityClasses
    {
        /// <summary>
        /// No incompatibility.
        /// </summary>
        None = 0,

        /// <summary>
        /// Some I/O variables are missing in the imported hardware topology.
        /// </summary>
        MissingIO = 0x1,

        /// <summary>
        /// I/O variables are incompatible.
        /// </summary>
        IncompatibleIO = 0x2,

        /// <summary>
        /// I/O variables were added, removed or modified.
        /// </summary>
        ChangedIO = 0x4,

        /// <summary>
        /// I/O configuration changed.
        /// </summary>
        ChangedIOConfiguration = 0x8,

        /// <summary>
        /// I/O is not compliant.
        /// </summary>
        NonCompliantIO = 0x40,

        /// <summary>
        /// Firmware significantly differs from the specified firmware.
        /// </summary>
        NonCompliantFirmware = 0x80
    }
}
