namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Defines eight variable shapes, 0 to 7, where Cube4 and Cube5 follow ValBlk and Ascii rather
    /// than Cuboid.
    /// </summary>
    public enum A2LVariableType
    {
        Value = 0,
        Curve = 1,
        Map = 2,
        Cuboid = 3,
        ValBlk = 4,
        Ascii = 5,
        Cube4 = 6,
        Cube5 = 7,
    }
}
