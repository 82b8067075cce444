/*
 * Defines the index order as Incr, which is 0, or Decr, which is 1.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LIndexOrder
    {
        Incr = 0,
        Decr = 1,
    }
}
