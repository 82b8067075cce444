namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>
    /// The kind of a product extension.
    /// </summary>
    public enum ExtensionKind
    {
        Hotfix,

        Patch,

        ServicePack
    }
}
