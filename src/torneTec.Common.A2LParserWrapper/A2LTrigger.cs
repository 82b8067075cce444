namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Defines the two trigger kinds, OnChange as 0 and OnUserRequest as 1.
    /// </summary>
    public enum A2LTrigger
    {
        OnChange = 0,
        OnUserRequest = 1,
    }
}
