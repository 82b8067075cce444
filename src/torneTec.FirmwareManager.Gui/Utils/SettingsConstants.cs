/*
 * Groups the names for settings: three backslash-separated paths, each below Settings, and two
 * plain value names.
 */
namespace torneTec.FirmwareManager.Gui.Utils
{
    public static class SettingsConstants
    {
        #region Constants

        /// <summary>
        /// Internal, so only this assembly can use these names even though the class is public.
        /// </summary>
        internal const string Settings = @"FirmwareManager\Settings";
        internal const string SettingsWindow = @"FirmwareManager\Settings\MainWindow";
        internal const string SettingsRecentFiles = @"FirmwareManager\Settings\RecentFiles";
        internal const string SettingRecentFilesCount = "RecentFilesCount";
        internal const string SettingShowDisclaimer = "ShowDisclaimer";

        #endregion Constants
    }
}
