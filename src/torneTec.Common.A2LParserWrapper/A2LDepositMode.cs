/*
 * Defines two deposit modes, Absolut as 0 and Difference as 1, with the name Absolut spelled as it
 * stands.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LDepositMode
    {
        Absolut = 0,
        Difference = 1,
    }
}
