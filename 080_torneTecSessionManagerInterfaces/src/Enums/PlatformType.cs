namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>
    /// The platform an installation set was built for.
    /// </summary>
    public enum PlatformType
    {
        X86,

        X64
    }
}
