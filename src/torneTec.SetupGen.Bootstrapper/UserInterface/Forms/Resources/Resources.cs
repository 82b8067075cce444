/*
 * Fixed English texts of the bootstrapper's window and messages, each a static read-only property
 * that returns a string literal; BackgroundWindow shows the title and the initial activity text,
 * and the texts with {0} or {1} are composite format strings.
 */
namespace torneTec.SetupGen.Bootstrapper.UserInterface.Forms.Resources
{
    /// <summary>
    /// The texts of the bootstrapper's window and messages.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The caption that InitBackgroundWindow gives the background form.
        /// </summary>
        public static string BackgroundWindow_Title => "torneTec Setup";

        /// <summary>
        /// The first text of the background form's activity label.
        /// </summary>
        public static string BackgroundWindow_Activity_Init => "Preparing the setup...";

        public static string BackgroundWindow_Activity_WaitMSI => "Waiting for other installations to finish...";

        public static string Msg_Error_ParseCmdLine => "Error while parsing the command line: {0}";

        /// <summary>
        /// Takes two format arguments: {0} inside the quotes for the file, {1} after the colon.
        /// </summary>
        public static string Msg_Error_LoadConfigFile => "Can't load the configuration file \"{0}\": {1}";

        public static string Msg_NoCompatLayer => "torneTec Setup must not run in a compatibility mode of Windows. Turn the compatibility mode off and start the setup again.";

        public static string Msg_Error_PreviousRebootRequired => "A previous installation requires a restart of the computer. Restart the computer and start torneTec Setup again.";

        public static string Msg_Error_GlobalErrors => "Errors occurred during the setup. See the log files for details.";

        /// <summary>
        /// Takes two format arguments: {0} for the installation and {1} for the product.
        /// </summary>
        public static string Msg_Maint_Set_Not_Active => "The installation \"{0}\" of product {1} is not active. Activate it before changing, repairing or removing it.";

        public static string Msg_Error_ReadInstallationData1 => "The installation data of the setup could not be read.";
    }
}
