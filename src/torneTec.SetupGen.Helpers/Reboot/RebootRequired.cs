using System;
using Microsoft.Win32;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// The reboot marks of the setups: the mark that a setup leaves when it needs a restart
    /// (HKLM\SOFTWARE\torneTec\_PendingReboot, value IsPrevRebootRequired: 1 restart, 2 restart as admin;
    /// the installation manager's Develop view clears it by deleting the key)
    /// and the file renames that Windows does at the next start.
    /// </summary>
    public static class RebootRequired
    {
        public const string SetupKey = @"SOFTWARE\torneTec\_PendingReboot";
        public const string RebootValue = "IsPrevRebootRequired";
        private const string SessionManagerKey = @"SYSTEM\CurrentControlSet\Control\Session Manager";

        public static bool CheckIsPreviousRebootRequired()
        {
            return CheckIsPreviousRebootRequiredEx() > 0;
        }

        /// <summary>
        /// 0 no restart, 1 a restart, 2 a restart as admin is required.
        /// </summary>
        public static int CheckIsPreviousRebootRequiredEx()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SetupKey, false))
            {
                object value = key?.GetValue(RebootValue);
                return value == null ? 0 : Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// Marks a restart: 1, or 2 for a restart as admin.
        /// </summary>
        public static void SetIsPrevRebootRequired(bool asAdmin)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupKey))
            {
                key.SetValue(RebootValue, asAdmin ? 2 : 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// True when file renames wait for the next start.
        /// </summary>
        public static bool FindPendingFileRenameOperationsKeyValue()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SessionManagerKey, false))
            {
                return key?.GetValue("PendingFileRenameOperations") is string[] renames && renames.Length > 0;
            }
        }

        public static bool CheckPendingFileRenameOperationsKeyValue()
        {
            return FindPendingFileRenameOperationsKeyValue();
        }
    }
}
