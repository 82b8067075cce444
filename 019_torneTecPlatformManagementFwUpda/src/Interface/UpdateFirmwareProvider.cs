using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The coordinator's feature UpdateFirmwareProvider2: updates a platform (or members of it)
    /// through the firmware update engine, FwUpdateManager.dll beside the library, from the
    /// current archive (else the installed release's), and reports the update's start, progress
    /// and end. No view of its own (Control is null).
    /// </summary>
    public class UpdateFirmwareProvider : IUpdateFirmwareProvider3
    {
        private string currentArchiveName = string.Empty;

        public event EventHandler CurrentArchiveChanged;

        public event EventHandler FirmwareOperationStarted;

        public event EventHandler<FirmwareProgressedEventArgs> FirmwareOperationProgressed;

        public event EventHandler FirmwareOperationFinished;

        public string CurrentArchiveName => currentArchiveName;

        public object Control => null;

        /// <summary>Whether the last update succeeded.</summary>
        public bool LastUpdateSucceeded { get; private set; }

        public void SetCurrentArchive(string archiveName)
        {
            currentArchiveName = archiveName ?? string.Empty;
            CurrentArchiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateFirmware(IPlatformObject platform)
        {
            UpdateFirmware(platform, null);
        }

        /// <summary>
        /// Loads the archive and the platform's inventory, updates the components that are newer
        /// in the archive and reloads the inventory; the engine's failures reach the caller.
        /// </summary>
        public void UpdateFirmware(IPlatformObject platform, IEnumerable<IPlatformObjectBase> members)
        {
            string folder = Path.GetDirectoryName(typeof(UpdateFirmwareProvider).Assembly.Location);
            Type engineType = Assembly.LoadFrom(Path.Combine(folder, "FwUpdateManager.dll")).GetTypes().First(t => typeof(IFwUpdateManager).IsAssignableFrom(t) && !t.IsInterface);
            var engine = (IFwUpdateManager)Activator.CreateInstance(engineType);
            LastUpdateSucceeded = false;
            FirmwareOperationStarted?.Invoke(this, EventArgs.Empty);
            try
            {
                uint processId;
                string description = string.Empty;
                engine.FwUpdateManagerCmdListCreate(out processId);
                engine.FwUpdateManagerCmdListMessageListenerSet(processId, message => description = message);
                engine.FwUpdateManagerCmdListCmdProgressListenerSet(processId, (index, progress) => FirmwareOperationProgressed?.Invoke(this, new FirmwareProgressedEventArgs((int)progress, (int)progress, description)));
                string selectedArchive;
                ((IFwUpdateManagerCmdTool)engine).FwUpdateManagerCmdListArchiveAndInventoryLoad(processId, platform, members, currentArchiveName.Length == 0 ? null : currentArchiveName, out selectedArchive, null);
                if (engine.FwUpdateManagerCmdListStartPrepare(processId, null))
                {
                    engine.FwUpdateManagerCmdListStart(processId, FWCommand.eFW_CMD_UPDATE_SELECTED, FWCommandModifier.eFW_CMD_MOD_SILENT);
                    FWCommandState state = FWCommandState.eFW_CMD_RUNNING;
                    do
                    {
                        System.Threading.Thread.Sleep(200);
                        engine.FwUpdateManagerCmdListStatusGet(processId, ref state);
                    }
                    while (state == FWCommandState.eFW_CMD_RUNNING);
                    engine.FwUpdateManagerCmdListInventoryReload(processId);
                    bool success;
                    uint updated;
                    string userInfo;
                    engine.FwUpdateManagerCmdListOverallResultGet(processId, out success, out updated, out userInfo);
                    LastUpdateSucceeded = success;
                }
            }
            finally
            {
                (engine as IDisposable)?.Dispose();
                FirmwareOperationFinished?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
