/*
 * Defines seven A2L conversion types, three Tab kinds followed by four others, numbered 0 to 6.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LConversType
    {
        TabIntp = 0,
        TabNointp = 1,
        TabVerb = 2,
        RatFunc = 3,
        Form = 4,
        Linear = 5,
        Identical = 6,
    }
}
