/*
 * Defines the five A2L axis-description attributes as fixed integers, numbered 0 to 4.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LAxidescrAttribute
    {
        StdAxis = 0,
        FixAxis = 1,
        ComAxis = 2,
        ResAxis = 3,
        CurveAxis = 4,
    }
}
