/*
 * Defines ten A2L data types as 0 to 9: integer widths pair unsigned before signed, and the two
 * IEEE float kinds close the list.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LDatatype
    {
        Ubyte = 0,
        Sbyte = 1,
        Uword = 2,
        Sword = 3,
        Ulong = 4,
        Slong = 5,
        Uint64 = 6,
        Sint64 = 7,
        Float32Ieee = 8,
        Float64Ieee = 9,
    }
}
