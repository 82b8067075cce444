/*
 * Defines handle-list types, where Numeric aliases Long so both equal 0 and a stored 0 cannot show
 * which name was meant.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LHandleListType
    {
        Long = 0,
        Ident = 1,
        Numeric = Long,
    }
}
