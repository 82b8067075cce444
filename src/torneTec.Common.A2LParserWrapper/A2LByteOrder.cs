/*
 * Defines six byte orders: LittleEndian and BigEndian first, then four Msb combinations, 0 to 5.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LByteOrder
    {
        LittleEndian = 0,
        BigEndian = 1,
        MsbFirst = 2,
        MsbLast = 3,
        MsbFirstMswLast = 4,
        MsbLastMswFirst = 5,
    }
}
