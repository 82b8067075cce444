namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The application states (the Automation ApplicationState) that the engine tells apart on the newer
    /// platforms before an update. They are values, not members of the enum: as its members they
    /// would change the names that its ToString gives.
    /// </summary>
    internal static class EngineApplicationStates
    {
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsRunningApplication = torneTec.PlatformManagement.Automation.ApplicationState.Running;
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsHalted = torneTec.PlatformManagement.Automation.ApplicationState.Paused;
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsStarting = (torneTec.PlatformManagement.Automation.ApplicationState)20;
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsOnlineDataExchanging = (torneTec.PlatformManagement.Automation.ApplicationState)21;
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsRtpKeepActive = (torneTec.PlatformManagement.Automation.ApplicationState)22;
        internal const torneTec.PlatformManagement.Automation.ApplicationState AsStouchBooted = (torneTec.PlatformManagement.Automation.ApplicationState)23;
    }
}
