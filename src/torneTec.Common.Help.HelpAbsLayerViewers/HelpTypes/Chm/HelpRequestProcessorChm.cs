/*
 * Carries out an incoming HelpRequest by opening, searching or closing CHM windows through
 * HtmlHelpApiInterop. Process reads the request's path, topic, navigator flag and search text,
 * then picks a call by command name; each window handle it gets back is brought to the foreground
 * and stored in a list. ViewerIsActive is a flag that is set on open and cleared on close, while
 * IsActive asks whether any stored handle still has an open window. Both methods log errors
 * through the injected ILogger and do not throw them to the caller.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using torneTec.Common.Help.HelpAbsLayerHelper;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

#endregion

namespace torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Chm
{
    /// <summary>
    /// An instance of this handles the incoming <see cref="torneTec.Common.Help.HelpAbsLayerHelper.HelpRequest"/>.
    /// </summary>
    internal class HelpRequestProcessorChm
    {
        /// <summary>
        /// Fallback help file that a ProcessUrl request opens when it names no existing file.
        /// </summary>
        private const string FilenameTornetecHelpDeskChm = "torneTecHelpDesk.chm";

        public HelpRequestProcessorChm(ILogger logger)
        {
            Logger = logger;
            OpenChms = new List<int>();
            ViewerIsActive = false;
        }

        private ILogger Logger { get; }

        internal bool ViewerIsActive { get; private set; }
        /// <summary>
        /// Handles returned by the open and search calls; only the Close command removes entries.
        /// </summary>
        private List<int> OpenChms { get; }

        internal void Process(HelpRequest helpRequest)
        {
            try
            {
                // Two forms of the path are kept. The stripped one is used for File.Exists and for
                // the fallback folder, and the unchanged one is passed to the viewer. For
                // 'a.chm>$global_merged_context', the check looks for 'a.chm', but the viewer gets
                // the full string with the suffix.
                string filePath = helpRequest.FilePath?.Replace(">$global_merged_context", string.Empty);
                string filePathUrl = helpRequest.FilePath;

                string htmlAnchor = string.Empty;

                if (helpRequest.DocId != null)
                {
                    // A DocId becomes the topic to open; without one the anchor stays empty and
                    // the table of contents is shown.
                    htmlAnchor = helpRequest.DocId;
                }

                // Navigation window
                bool showNavigator = true;
                // Null counts as true, so the navigator is hidden only when the request explicitly
                // says false.
                if (helpRequest.ShowNavigator != null && helpRequest.ShowNavigator == false)
                {
                    showNavigator = false;
                }

                string searchText = helpRequest.SearchText;

                // A command name not handled below makes no call and changes no state.
                switch (helpRequest.CommandName)
                {
                    case HelpRequest.CommandNames.ProcessUrl:
                    {
                        // A null or empty FilePath, or a missing file, switches to the fallback
                        // torneTecHelpDesk.chm instead of failing.
                        if (string.IsNullOrEmpty(helpRequest.FilePath) || !File.Exists(filePath))
                        {
                            Logger.Log("No file at: '" + filePath + "'. Opening torneTecHelpDesk.chm", MessageType.Warn);

                            // The folder is taken from the stripped path, so the fallback file
                            // sits next to the file that was requested.
                            string directoryName = Path.GetDirectoryName(filePath);
                            if (string.IsNullOrEmpty(directoryName))
                            {
                                Logger.Log("Unable to read folder for CHM files.", MessageType.Trace);
                                return;
                            }

                            // For example, the stripped path 'docs\a.chm' gives the folder 'docs'
                            // and the fallback 'docs\torneTecHelpDesk.chm'.
                            filePathUrl = Path.Combine(directoryName, FilenameTornetecHelpDeskChm);

                            // Only an existing fallback file is opened; otherwise an error is
                            // logged and the list and flag stay unchanged.
                            if (string.IsNullOrEmpty(helpRequest.FilePath) || !File.Exists(filePathUrl))
                            {
                                Logger.Log("No file at: '" + filePath + "'.", MessageType.Error);
                                return;
                            }

                            // The fallback is shown with its table of contents, and any topic or
                            // navigator flag in the request is ignored.
                            int handle = HtmlHelpApiInterop.HtmlHelp_DisplayTOC(0, filePathUrl);

                            HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                            OpenChms.Add(handle);
                            Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                            ViewerIsActive = true;
                            return;
                        }

                        // Four open variants follow: with or without a topic, each with the
                        // navigator shown or hidden.
                        if (!string.IsNullOrEmpty(htmlAnchor))
                        {
                            if (showNavigator)
                            {
                                Logger.Log("Opening: '" + filePathUrl + "'. With path, topic ID, nav=true.", MessageType.Trace);
                                int handle = HtmlHelpApiInterop.HtmlHelp_OpenTopic(0, filePathUrl, htmlAnchor);

                                HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                                OpenChms.Add(handle);
                                Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                            }
                            else
                            {
                                Logger.Log("Opening: '" + filePathUrl + "'. With path, topic ID, nav=false.", MessageType.Trace);
                                int handle = HtmlHelpApiInterop.HtmlHelp_OpenTopic(0, filePathUrl, htmlAnchor, false);

                                HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                                OpenChms.Add(handle);
                                Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                            }
                        }
                        else
                        {
                            if (showNavigator)
                            {
                                Logger.Log("Opening: '" + filePathUrl + "'. With path, NO topic ID, nav=true.", MessageType.Trace);
                                int handle = HtmlHelpApiInterop.HtmlHelp_DisplayTOC(0, filePathUrl);

                                HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                                OpenChms.Add(handle);
                                Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                            }
                            else
                            {
                                Logger.Log("Opening: '" + filePathUrl + "'. With path, NO topic ID, nav=false.", MessageType.Trace);
                                // Without a topic and with the navigator hidden, the overload that
                                // takes no topic string is used.
                                int handle = HtmlHelpApiInterop.HtmlHelp_OpenTopic(0, filePathUrl, false);

                                HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                                OpenChms.Add(handle);
                                Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                            }
                        }
                        
                        ViewerIsActive = true;
                        break;
                    }
                    case HelpRequest.CommandNames.Search:
                    {
                        // Search has no fallback: a missing file is logged as an error and nothing
                        // opens.
                        if (string.IsNullOrEmpty(helpRequest.FilePath) || !File.Exists(filePath))
                        {
                            Logger.Log("No file at: '" + filePath + "'", MessageType.Error);
                            return;
                        }

                        if (string.IsNullOrEmpty(searchText))
                        {
                            Logger.Log("Opening search: '" + filePathUrl + "'. With path, NO search text, nav=false.", MessageType.Trace);
                            // An empty or null search text opens the search view with nothing
                            // filled in.
                            int handle = HtmlHelpApiInterop.HtmlHelp_DisplaySearch(0, filePathUrl, string.Empty);

                            HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                            OpenChms.Add(handle);
                            Logger.Log($"Added opened CHM: {handle}", MessageType.Trace);
                        }
                        else
                        {
                            Logger.Log("Opening search: '" + filePathUrl + "'. With path, with search text = '" + searchText + "', nav=false.", MessageType.Trace);
                            int handle = HtmlHelpApiInterop.HtmlHelp_DisplaySearch(0, filePathUrl, searchText);

                            HtmlHelpApiInterop.PutWindowToForeground(new IntPtr(handle));

                            OpenChms.Add(handle);
                            Logger.Log("Added opened CHM: " + handle, MessageType.Trace);
                        }
                        
                        ViewerIsActive = true;
                        break;
                    }
                    case HelpRequest.CommandNames.Close:
                    {
                        Logger.Log("Closing", MessageType.Trace);

                        // The value returned by HtmlHelp_CloseAll is used as a handle; List.Remove
                        // drops only the first matching entry and does nothing if none matches.
                        int handle = HtmlHelpApiInterop.HtmlHelp_CloseAll();
                        Logger.Log($"Removed open CHM: {handle}", MessageType.Trace);
                        OpenChms.Remove(handle);

                        // Cleared in every case, even if other stored handles remain in the list.
                        ViewerIsActive = false;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and swallowed, so the log is the only sign of failure;
                // ViewerIsActive keeps whatever value it had.
                Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        /// Checks the real windows rather than the ViewerIsActive flag.
        /// </summary>
        internal bool IsActive()
        {
            try
            {
                if (OpenChms != null)
                {
                    // True as soon as any stored handle still has an open window; an empty list
                    // gives false.
                    if (OpenChms.Any(HtmlHelpApiInterop.IsWindowOpen))
                    {
                        return true;
                    }
                }
                else
                {
                    Logger.Log("No CHMs open.", MessageType.Trace);
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }

            // Also reached after an exception, so a failing check reports the viewer as inactive.
            return false;
        }
    }
}
