/*
 * Defines the three A2L data sizes, Byte, Word and Long, as 0 to 2.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LDatasize
    {
        Byte = 0,
        Word = 1,
        Long = 2,
    }
}
