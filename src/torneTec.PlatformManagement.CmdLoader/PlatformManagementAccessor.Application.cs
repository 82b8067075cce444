using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;

namespace torneTec.PlatformManagement.CmdLoader
{
    internal partial class PlatformManagementAccessor
    {
        /// <summary>
        /// Starts or stops the platform's application (-start, -stop), else loads the application
        /// given on the command line without asking: -fl loads to flash, -suppress_start only loads.
        /// </summary>
        private bool HandleApplication(IRTApplicationSupportingPlatform platform)
        {
            if (this.commandOptions.StartRTA || this.commandOptions.StopRTA)
            {
                return ControlApplication(platform);
            }

            return LoadApplication(platform, new AutomationDownloadSteerer(this.commandOptions.LoadToFlash, !this.commandOptions.SuppressStart));
        }
    }
}
