namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Defines the two A2L unit types, ExtendedSi as 0 and Derived as 1.
    /// </summary>
    public enum A2LUnitType
    {
        ExtendedSi = 0,
        Derived = 1,
    }
}
