namespace torneTec.SetupGen.Bootstrapper.DataStores.Interfaces
{
    /// <summary>
    /// When a bootstrapper action runs: before or after the Windows Installer call.
    /// </summary>
    public enum ActionExecutePoint
    {
        PreMsi,
        PostMsi
    }
}
