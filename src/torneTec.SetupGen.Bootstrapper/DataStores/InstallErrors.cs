namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// Windows Installer results that the bootstrapper treats apart.
    /// </summary>
    public enum InstallErrors : uint
    {
        ERROR_SUCCESS = 0,
        ERROR_SUCCESS_REBOOT_INITIATED = 1641,
        ERROR_SUCCESS_REBOOT_REQUIRED = 3010
    }
}
