namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>
    /// The platform an installation set was built for.
    /// </summary>
    public enum PlatformType
    {
        X86,

        X64,

        x86 = X86,

        x64 = X64
    }
}
