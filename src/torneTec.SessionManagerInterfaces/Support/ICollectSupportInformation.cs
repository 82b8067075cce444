namespace torneTec.SessionManagerInterfaces.Support
{
    /// <summary>
    /// A collector of one piece of support information, wrapped by the support manager.
    /// </summary>
    public interface ICollectSupportInformation
    {
    }
}
