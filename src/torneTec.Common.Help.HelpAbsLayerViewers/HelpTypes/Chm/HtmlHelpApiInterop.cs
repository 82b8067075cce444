#region Using directives

using System;

using HtmlHelp;

#endregion

namespace torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Chm
{
    /// <summary>
    /// Calls of the HTML Help API and of the window functions that go with it. Every call returns
    /// the handle of the help window it opened, or 0.
    /// </summary>
    internal static class HtmlHelpApiInterop
    {
        internal static int HtmlHelp_DisplayTOC(int hwndCaller, string filePath)
        {
            return HtmlHelpApi.HtmlHelp(hwndCaller, filePath, HtmlHelpApi.HH_DISPLAY_TOC, null);
        }

        internal static int HtmlHelp_OpenTopic(int hwndCaller, string filePath, string topic)
        {
            return HtmlHelp_OpenTopic(hwndCaller, filePath, topic, true);
        }

        /// <summary>
        /// Without the navigator only the topic is shown; with it the table of contents is shown
        /// beside it.
        /// </summary>
        internal static int HtmlHelp_OpenTopic(int hwndCaller, string filePath, string topic, bool showNavigator)
        {
            return HtmlHelpApi.HtmlHelp(hwndCaller, filePath,
                showNavigator ? HtmlHelpApi.HH_DISPLAY_TOC : HtmlHelpApi.HH_DISPLAY_TOPIC, topic);
        }

        /// <summary>
        /// Opens the file at its default topic.
        /// </summary>
        internal static int HtmlHelp_OpenTopic(int hwndCaller, string filePath, bool showNavigator)
        {
            return HtmlHelpApi.HtmlHelp(hwndCaller, filePath,
                showNavigator ? HtmlHelpApi.HH_DISPLAY_TOC : HtmlHelpApi.HH_DISPLAY_TOPIC, null);
        }

        internal static int HtmlHelp_DisplaySearch(int hwndCaller, string filePath, string searchText)
        {
            return HtmlHelpApi.HtmlHelp(hwndCaller, filePath, HtmlHelpApi.HH_DISPLAY_SEARCH, searchText);
        }

        internal static int HtmlHelp_CloseAll()
        {
            return HtmlHelpApi.HtmlHelp(0, null, HtmlHelpApi.HH_CLOSE_ALL, null);
        }

        internal static void PutWindowToForeground(IntPtr windowHandle)
        {
            HtmlHelpApi.SetForegroundWindow(windowHandle);
        }

        internal static bool IsWindowOpen(int windowHandle)
        {
            return HtmlHelpApi.IsWindow(new IntPtr(windowHandle));
        }
    }
}
