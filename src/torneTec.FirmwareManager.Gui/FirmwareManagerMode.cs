namespace torneTec.FirmwareManager.Gui
{
    /// <summary>
    /// Enumeration of available modes of the firmware manager.
    /// </summary>
    public enum FirmwareManagerMode
    {
        /// <summary>
        /// ModeToVisibilityConverter compares against these two members only. A third member would
        /// always be collapsed by that converter.
        /// </summary>
        Update,
        Repair
    }
}
