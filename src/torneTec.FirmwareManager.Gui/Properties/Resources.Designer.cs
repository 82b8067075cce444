namespace torneTec.FirmwareManager.Gui.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The Firmware Manager's strings (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("torneTec.FirmwareManager.Gui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string AboutBoxTitle => ResourceManager.GetString("AboutBoxTitle", Culture);
        internal static string CmdAbout => ResourceManager.GetString("CmdAbout", Culture);
        internal static string CmdClearSystem => ResourceManager.GetString("CmdClearSystem", Culture);
        internal static string CmdCreateSupportInfo => ResourceManager.GetString("CmdCreateSupportInfo", Culture);
        internal static string CmdExit => ResourceManager.GetString("CmdExit", Culture);
        internal static string CmdHelp => ResourceManager.GetString("CmdHelp", Culture);
        internal static string CmdManageRecentPlatformConfiguration => ResourceManager.GetString("CmdManageRecentPlatformConfiguration", Culture);
        internal static string CmdOpenLogFile => ResourceManager.GetString("CmdOpenLogFile", Culture);
        internal static string CmdRefreshInterfaceConnections => ResourceManager.GetString("CmdRefreshInterfaceConnections", Culture);
        internal static string CmdRefreshPlatformConfiguration => ResourceManager.GetString("CmdRefreshPlatformConfiguration", Culture);
        internal static string CmdRegisterPlatform => ResourceManager.GetString("CmdRegisterPlatform", Culture);
        internal static string CmdRepairMode => ResourceManager.GetString("CmdRepairMode", Culture);
        internal static string CmdUpdateMode => ResourceManager.GetString("CmdUpdateMode", Culture);
        internal static string ComponentName => ResourceManager.GetString("ComponentName", Culture);
        internal static string ControlKeyAlt => ResourceManager.GetString("ControlKeyAlt", Culture);
        internal static string ControlKeyCtrl => ResourceManager.GetString("ControlKeyCtrl", Culture);
        internal static string CopyrightText => ResourceManager.GetString("CopyrightText", Culture);
        internal static string DescriptionBrowseArchive => ResourceManager.GetString("DescriptionBrowseArchive", Culture);
        internal static string DescriptionClearSystem => ResourceManager.GetString("DescriptionClearSystem", Culture);
        internal static string DescriptionCreateSupportInfo => ResourceManager.GetString("DescriptionCreateSupportInfo", Culture);
        internal static string DescriptionExit => ResourceManager.GetString("DescriptionExit", Culture);
        internal static string DescriptionHelp => ResourceManager.GetString("DescriptionHelp", Culture);
        internal static string DescriptionKeyboardHelp => ResourceManager.GetString("DescriptionKeyboardHelp", Culture);
        internal static string DescriptionLogFile => ResourceManager.GetString("DescriptionLogFile", Culture);
        internal static string DescriptionManageRecent => ResourceManager.GetString("DescriptionManageRecent", Culture);
        internal static string DescriptionRefreshInterfaceConnection => ResourceManager.GetString("DescriptionRefreshInterfaceConnection", Culture);
        internal static string DescriptionRefreshPlatformConfiguration => ResourceManager.GetString("DescriptionRefreshPlatformConfiguration", Culture);
        internal static string DescriptionRegisterPlatform => ResourceManager.GetString("DescriptionRegisterPlatform", Culture);
        internal static string DescriptionRepairMode => ResourceManager.GetString("DescriptionRepairMode", Culture);
        internal static string DescriptionUpdateMode => ResourceManager.GetString("DescriptionUpdateMode", Culture);
        internal static string ProductName => ResourceManager.GetString("ProductName", Culture);
        internal static string TextAccept => ResourceManager.GetString("TextAccept", Culture);
        internal static string TextDecline => ResourceManager.GetString("TextDecline", Culture);
        internal static string TextInitializing => ResourceManager.GetString("TextInitializing", Culture);
        internal static string TextLoadingComponents => ResourceManager.GetString("TextLoadingComponents", Culture);
        internal static string TextOk => ResourceManager.GetString("TextOk", Culture);
        internal static string TextShowAlways => ResourceManager.GetString("TextShowAlways", Culture);
        internal static string TextStarting => ResourceManager.GetString("TextStarting", Culture);
        internal static string TextVersion => ResourceManager.GetString("TextVersion", Culture);
        internal static string TitleDisclaimer => ResourceManager.GetString("TitleDisclaimer", Culture);
        internal static string ToolTipClearSystem => ResourceManager.GetString("ToolTipClearSystem", Culture);
        internal static string ToolTipCreateSupportInfo => ResourceManager.GetString("ToolTipCreateSupportInfo", Culture);
        internal static string ToolTipManageRecentPlatformConfiguration => ResourceManager.GetString("ToolTipManageRecentPlatformConfiguration", Culture);
        internal static string ToolTipRefreshInterfaceConnections => ResourceManager.GetString("ToolTipRefreshInterfaceConnections", Culture);
        internal static string ToolTipRefreshPlatformConfiguration => ResourceManager.GetString("ToolTipRefreshPlatformConfiguration", Culture);
        internal static string ToolTipRegisterPlatform => ResourceManager.GetString("ToolTipRegisterPlatform", Culture);
    }
}
