namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The command ids of the platforms' node menus (the commandId of InvokeMenuCommand).
    /// </summary>
    public enum MenuCommands
    {
        Connect = 100,
        ShowProperties,
        StartOfflineApplication,
        StopOfflineApplication,
        PauseOfflineApplication,
        StepOfflineApplication,
        UnloadOfflineApplication,
        ReloadOfflineApplicationInit,
        ReloadOfflineApplicationKeep
    }

    /// <summary>
    /// Which menu commands a platform shows: the default ones, or those it supports.
    /// </summary>
    public enum MenuCommandSupport
    {
        DefaultOnly,
        Supported
    }
}
