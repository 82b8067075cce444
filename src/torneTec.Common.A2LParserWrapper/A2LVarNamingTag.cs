namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Defines the variable-naming tag as Numeric, which is 0, or Alpha, which is 1.
    /// </summary>
    public enum A2LVarNamingTag
    {
        Numeric = 0,
        Alpha = 1,
    }
}
