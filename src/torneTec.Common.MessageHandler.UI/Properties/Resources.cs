/*
 * Supplies the English texts of the message dialogs and log views as fixed string literals: button
 * captions, formats for the start, stop and date-change messages and the loading and filtering
 * counters, search notes and a default caption. Each is a read-only static property that looks
 * nothing up, so every culture gets the same text.
 */
namespace torneTec.Common.MessageHandler.Properties
{
    /// <summary>
    /// The texts of the message dialogs and views.
    /// </summary>
    internal static class Resources
    {
        internal static string ButtonCaptionOk => "OK";

        internal static string ButtonCaptionCancel => "Cancel";

        internal static string ButtonCaptionClose => "Close";

        internal static string ButtonCaptionAbort => "Abort";

        internal static string ButtonCaptionRetry => "Retry";

        internal static string ButtonCaptionIgnore => "Ignore";

        internal static string ButtonCaptionYes => "Yes";

        internal static string ButtonCaptionNo => "No";

        internal static string ButtonCaptionExpandDetails => "Details <<";

        internal static string ButtonCaptionCollapseDetails => "Details >>";

        /// <summary>
        /// The {0} in this string and in the next four is a composite-format placeholder, so each
        /// needs one argument when formatted; a literal brace added to them would have to be
        /// doubled.
        /// </summary>
        internal static string StartMessageTextFormat => "{0} started.";

        internal static string StopMessageTextFormat => "{0} stopped.";

        internal static string DateChangedMessageTextFormat => "Date changed to {0}.";

        internal static string LoadingMessageCounterTextFormat => "Loading messages... {0}";

        internal static string FilteringMessageCounterTextFormat => "Filtering messages... {0}";

        internal static string SearchTextNotFound => "The search text was not found.";

        internal static string SearchContinuedAtStart => "The search continued at the beginning.";

        internal static string SearchContinuedAtEnd => "The search continued at the end.";

        internal static string DefaultCaption => "Messages";
    }
}
