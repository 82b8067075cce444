/*
 * Nine per-user window and ribbon values live in one shared, synchronized settings object. Each
 * property reads and writes the base class's indexer under a key equal to its own name. The
 * attribute text is the value a user gets until one is stored.
 */
namespace torneTec.FirmwareManager.Gui.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user settings of the Firmware Manager: the positions of the main window and the
    /// splash window, and the ribbon's state.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized turns on locked access for this same object and returns it, so the cast
        /// back to Settings holds and every caller of Default shares one set of values.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DefaultSettingValue("600")]
        public double WindowHeight { get { return (double)this["WindowHeight"]; } set { this["WindowHeight"] = value; } }

        [UserScopedSetting, DefaultSettingValue("900")]
        public double WindowWidth { get { return (double)this["WindowWidth"]; } set { this["WindowWidth"] = value; } }

        [UserScopedSetting, DefaultSettingValue("100")]
        public double WindowLeft { get { return (double)this["WindowLeft"]; } set { this["WindowLeft"] = value; } }

        [UserScopedSetting, DefaultSettingValue("100")]
        public double WindowTop { get { return (double)this["WindowTop"]; } set { this["WindowTop"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int WindowState { get { return (int)this["WindowState"]; } set { this["WindowState"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsRibbonMinimized { get { return (bool)this["IsRibbonMinimized"]; } set { this["IsRibbonMinimized"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool RibbonAutoHideMode { get { return (bool)this["RibbonAutoHideMode"]; } set { this["RibbonAutoHideMode"] = value; } }

        /// <summary>
        /// The text -1 becomes the double -1.0 on first read, while the main window's left and top
        /// start at 100.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-1")]
        public double SplashWindowLeft { get { return (double)this["SplashWindowLeft"]; } set { this["SplashWindowLeft"] = value; } }

        [UserScopedSetting, DefaultSettingValue("-1")]
        public double SplashWindowTop { get { return (double)this["SplashWindowTop"]; } set { this["SplashWindowTop"] = value; } }
    }
}
