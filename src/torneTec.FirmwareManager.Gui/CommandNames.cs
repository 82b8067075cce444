/*
 * Holds the command identifiers as string constants, and each value is spelled exactly like its
 * member name. Being const, the strings are copied into every assembly that references them, so
 * changing a value takes effect only after those callers are rebuilt.
 */
namespace torneTec.FirmwareManager.Gui
{
    public static class CommandNames
    {
        public const string Exit = "Exit";
        public const string About = "About";
        public const string Browse = "Browse";
        public const string UpdateMode = "UpdateMode";
        public const string RepairMode = "RepairMode";
        public const string RegisterPlatform = "RegisterPlatform";
        /// <summary>
        /// Longest identifier here; like every value in this class it is one word with no spaces or
        /// separators.
        /// </summary>
        public const string ManageRecentPlatformConfiguration = "ManageRecentPlatformConfiguration";
        public const string RefreshPlatformConfiguration = "RefreshPlatformConfiguration";
        public const string RefreshInterfaceConnections = "RefreshInterfaceConnections";
        public const string ClearSystem = "ClearSystem";
        public const string CreateSupportInfo = "CreateSupportInfo";
        public const string OpenLogFile = "OpenLogFile";
        public const string HelpSearch = "HelpSearch";
        public const string HelpUsing = "HelpUsing";
    }
}
