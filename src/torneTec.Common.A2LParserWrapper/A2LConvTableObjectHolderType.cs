/*
 * Defines the three conversion-table object kinds, CompuTab, CompuVtab and CompuVtabRange, as 0 to
 * 2.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LConvTableObjectHolderType
    {
        CompuTab = 0,
        CompuVtab = 1,
        CompuVtabRange = 2,
    }
}
