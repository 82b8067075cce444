/*
 * Names the three ways two sets can be combined.
 */
namespace torneTec.Common.Foundation.FundamentalTypes
{
    public enum SetOperation
    {
        Union,
        Intersection,
        Difference,
    };
}
