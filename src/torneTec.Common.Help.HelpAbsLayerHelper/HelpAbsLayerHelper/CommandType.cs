/*
 * Help command kinds; SearchTopic and Media reuse the values of Search and OpenMedia.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper
{
    public enum CommandType
    {
        Open,
        Search,
        Close,
        OpenMedia,
        Saved,
        SearchTopic = Search,
        Media = OpenMedia
    }
}
