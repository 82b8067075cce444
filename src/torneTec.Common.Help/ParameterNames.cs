/*
 * Collects the string and character constants that name request parameters, separators and
 * commands, so the code that builds a help request and the code that reads it use identical
 * spellings; none of it has behavior or state.
 */
using System;

namespace torneTec.Common.Help
{
    public class ParameterNames
    {
        public const string UriScheme = "dshelpdesk";

        public const string ProductName = "ProductName";
        public const string ProductUniqueId = "ProductUniqueId";
        public const string ProductVersionMajor = "ProductVersionMajor";
        public const string ProductVersionMinor = "ProductVersionMinor";
        public const string Caller = "Caller";

        /// <summary>
        /// These separators are chars rather than strings, so they can be passed directly to
        /// character-based split and join calls.
        /// </summary>
        public const char CallerSeparatorChar = '-';
        public const char VersionMajorMinorSeparatorChar = '.';

        public const string Domain = "Domain";
        public const string Context = "Context";
        public const string Scope = "Scope";
        public const string Type = "Type";
        public const string SearchText = "SearchText";
        public const string ShowNavigator = "ShowNavigator";

        public const string HelpFileName = "HelpFileName";
        public const string HelpFilePath = "HelpFilePath";


        public const string HelpTopicTitle = "HelpTopicTitle";
        public const string HelpDocId = "HelpDocId";

        public const string Command = "Command";
    }

    /// <summary>
    /// Each command value spells exactly one IHelpDesk method name, one per group of overloads.
    /// </summary>
    public static class CommandNames
    {
        public const string Open = "Open";
        public const string Search = "Search";
        public const string Close = "Close";

        public const string OpenMedia = "OpenMedia";
    }
}
