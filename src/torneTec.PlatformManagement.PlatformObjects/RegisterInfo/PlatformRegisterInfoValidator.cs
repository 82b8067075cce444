/*
 * Checks a custom name three separate ways and ORs each failure into one flags value, so a single
 * call can report several reasons at once. The bool result is true only when no flag was set.
 */
using System;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Coordinator;

namespace torneTec.PlatformManagement.PlatformObjects.RegisterInfo
{
    /// <summary>
    /// Why a custom platform name is refused.
    /// </summary>
    [Flags]
    public enum PropertyValidationError
    {
        None = 0,
        InvalidLength = 1,
        AlreadyInUse = 2,
        InvalidFormat = 4,
        /// <summary>
        /// Every alias below shares the value of one of the four base members, so testing an alias
        /// is the same as testing its base; for example, Syntax equals InvalidFormat, which is 4.
        /// </summary>
        Length = InvalidLength,
        Syntax = InvalidFormat,
        NoError = None,
        Undefined = None,
        AlreadyUsed = AlreadyInUse,
        AlreadyExists = AlreadyInUse,
        InUse = AlreadyInUse,
        InvalidSyntax = InvalidFormat,
        NullOrEmpty = InvalidLength
    }

    /// <summary>
    /// Checks the custom name of a platform to register against the naming rule and the names
    /// of the registered platforms.
    /// </summary>
    public static class PlatformRegisterInfoValidator
    {
        public const int MaxNameLength = 64;

        public static bool IsValidCustomName(string name, IFeatureManager featureManager, out PropertyValidationError error)
        {
            error = PropertyValidationError.None;
            // The length check fails on null, empty or more than 64 characters; a name of exactly
            // 64 characters passes.
            if (string.IsNullOrEmpty(name) || name.Length > MaxNameLength)
            {
                error |= PropertyValidationError.InvalidLength;
            }
            // The format check runs even when the length check has already failed.
            if (!PlatformObjectManager.IsValidCustomName(name))
            {
                error |= PropertyValidationError.InvalidFormat;
            }
            // Without coordinator access, the duplicate check is skipped. The comparison ignores
            // case, so "Board1" clashes with a registered "BOARD1".
            var access = featureManager?.Coordinator as IPlatformManagementAccess;
            if (access != null && access.RegisteredPlatforms.Any(platform => string.Equals(platform.PoName, name, StringComparison.OrdinalIgnoreCase)))
            {
                error |= PropertyValidationError.AlreadyInUse;
            }
            // Example: a 70-character name that is already registered but well formed gives
            // InvalidLength | AlreadyInUse = 3, and the method returns false.
            return error == PropertyValidationError.None;
        }
    }
}
