namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Defines seven monotony kinds, 0 to 6: four directional ones, then Monotonous, StrictMon and
    /// NotMon.
    /// </summary>
    public enum A2LMonotony
    {
        MonIncrease = 0,
        MonDecrease = 1,
        MonStrictIncrease = 2,
        MonStrictDecrease = 3,
        Monotonous = 4,
        StrictMon = 5,
        NotMon = 6,
    }
}
