namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An application that an application extension brings.
    /// </summary>
    public interface IAppExtensionApplication
    {
        string DisplayName { get; }
    }
}
