/*
 * Defines the five A2L address types as fixed integers 0 to 4, with Direct last.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LAddrType
    {
        Pbyte = 0,
        Pword = 1,
        Plong = 2,
        Plonglong = 3,
        Direct = 4,
    }
}
