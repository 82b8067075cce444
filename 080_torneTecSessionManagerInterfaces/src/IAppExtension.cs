namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An application extension installed into an installation set.
    /// </summary>
    public interface IAppExtension
    {
        string Name { get; }

        string Version { get; }

        string Path { get; }
    }
}
