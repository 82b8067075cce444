/*
 * Holds constant fallback helpset and topic values, plus regular expressions that extract the
 * helpsetid and externalid parameter values from text.
 */
using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;

namespace torneTec.Common.Help.HelpAbsLayerViewers
{
    internal class SettingsViewer
    {
        internal const string FallbackValueHelpsetNotFoundHelpsetName = "torneTecHelpMessages";

        internal const string FallbackValueHelpsetNotFoundExternalId = "Topic_79925c1e-b604-4a6e-8028-bfb526ad2d40_--_";

        /// <summary>
        /// Lazily captures the text after "helpsetid=" up to an ampersand, a double quote or the
        /// end, so "helpsetid=abc&amp;x" yields "abc".
        /// </summary>
        internal const string RegExPatternTornetecHelpProtocolHelpset = "(?<=helpsetid=)(.*?)(?=\\&|$|\\\")";

        /// <summary>
        /// Same as the helpset pattern, except that a "&lt;" also ends the match.
        /// </summary>
        internal const string RegExPatternTornetecHelpProtocolExternalId = "(?<=externalid=)(.*?)(?=\\&|$|\\\"|<)";
    }
}
