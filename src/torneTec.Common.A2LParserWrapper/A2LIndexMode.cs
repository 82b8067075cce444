/*
 * Defines five A2L index modes, numbered 0 to 4, from ColumnDir to AlternateCurves.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LIndexMode
    {
        ColumnDir = 0,
        RowDir = 1,
        AlternateWithX = 2,
        AlternateWithY = 3,
        AlternateCurves = 4,
    }
}
