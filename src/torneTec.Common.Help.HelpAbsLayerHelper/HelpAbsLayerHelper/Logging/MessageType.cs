/*
 * Log severities numbered 1 to 7; Warn is another name for Warning, value 2.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Logging
{
    public enum MessageType
    {
        Info = 1,
        Warning = 2,
        Error = 3,
        Warn = Warning,
        Trace = 4,
        Debug = 5,
        Fatal = 6,
        OptionalInformation = 7
    }
}
