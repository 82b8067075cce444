namespace torneTec.SetupGen.Bootstrapper.ErrorStates
{
    /// <summary>
    /// The error levels that the phases of a bootstrapper run record. Each phase owns one decimal
    /// place of the exit code (pre-MSI -100, execute -1000, GUI/MSI -100000, post-MSI -1000000);
    /// setting a level again keeps the last value, so a phase counts once.
    /// </summary>
    public static class ErrorState
    {
        public static int PreMsiErrorLevel_3 { get; set; }

        public static int ExecuteErrorLevel_4 { get; set; }

        public static int GuiMsiErrorLevel_6 { get; set; }

        public static int PostMsiErrorLevel_7 { get; set; }

        /// <summary>
        /// The sum of all recorded levels.
        /// </summary>
        public static int ErrorLevelCollected
        {
            get { return PreMsiErrorLevel_3 + ExecuteErrorLevel_4 + GuiMsiErrorLevel_6 + PostMsiErrorLevel_7; }
        }
    }
}
