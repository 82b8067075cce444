using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The coordinator's feature UpdateFirmwareProvider2: updates a platform (or members of it)
    /// through the firmware update engine, FwUpdateManager.dll beside the library, from the
    /// current archive (else the installed release's), in a firmware update transaction of the
    /// coordinator, and reports the update's start, progress and end. Where WPF is loaded (a WPF
    /// host, the firmware manager GUI) its view (Control) is the BasicControls UpdateFirmwareControl with the
    /// registered platforms' components of the current archive, and a platform's update shows
    /// the BasicControls UpdateFirmwareWizard; their update command updates (repairs) the chosen components.
    /// </summary>
    public class UpdateFirmwareProvider : IUpdateFirmwareProvider3
    {
        private readonly IFeatureManager featureManager;

        private string currentArchiveName = string.Empty;

        private object control;

        private bool repairMode;

        public UpdateFirmwareProvider(IFeatureManager featureManager)
        {
            this.featureManager = featureManager;
        }

        public event EventHandler CurrentArchiveChanged;

        public event EventHandler FirmwareOperationStarted;

        public event EventHandler<FirmwareProgressedEventArgs> FirmwareOperationProgressed;

        public event EventHandler FirmwareOperationFinished;

        public string CurrentArchiveName => currentArchiveName;

        /// <summary>The BasicControls UpdateFirmwareControl where WPF is loaded; null elsewhere (WPF doesn't load there).</summary>
        public object Control => control ?? (control = WpfLoaded ? View.CreateControl(this) : null);

        /// <summary>Whether WPF is loaded (a WPF host); the coordinator's dialogs ask it too.</summary>
        internal static bool WpfLoaded => AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework");

        /// <summary>
        /// The firmware manager's mode (the coordinator's update and repair mode commands): the
        /// provider's updates repair the components that the archive holds in the same version,
        /// and the control shows the mode.
        /// </summary>
        public bool RepairMode
        {
            get => repairMode;
            set
            {
                repairMode = value;
                if (control != null)
                {
                    View.SetMode(control, value);
                }
            }
        }

        /// <summary>Whether the last update succeeded.</summary>
        public bool LastUpdateSucceeded { get; private set; }

        public void SetCurrentArchive(string archiveName)
        {
            currentArchiveName = archiveName ?? string.Empty;
            if (control != null)
            {
                View.ShowComponents(control, currentArchiveName);
            }
            CurrentArchiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateFirmware(IPlatformObject platform)
        {
            UpdateFirmware(platform, null);
        }

        /// <summary>
        /// Without a platform, the components chosen in the control (the firmware manager GUI);
        /// a platform in a WPF host through the wizard; else all of the platform's components
        /// that the mode takes.
        /// </summary>
        public void UpdateFirmware(IPlatformObject platform, IEnumerable<IPlatformObjectBase> members)
        {
            if (platform == null && control != null)
            {
                View.UpdateChosenComponents(control);
            }
            else if (platform != null && WpfLoaded)
            {
                View.ShowWizard(this, platform, members);
            }
            else
            {
                UpdateFirmware(new[] { new KeyValuePair<IPlatformObject, List<uint>>(platform, null) }, members, repairMode);
            }
        }

        /// <summary>
        /// Updates (repairs) the components of each platform (all of them for null) in one
        /// firmware update transaction, which locks the platform commands of the hosts; the
        /// engine's failures reach the caller, and abort the transaction.
        /// </summary>
        internal void UpdateFirmware(IEnumerable<KeyValuePair<IPlatformObject, List<uint>>> components, IEnumerable<IPlatformObjectBase> members, bool repair)
        {
            var platforms = components.Where(component => component.Key != null).Select(component => component.Key.PoName).ToList();
            LastUpdateSucceeded = false;
            FirmwareOperationStarted?.Invoke(this, EventArgs.Empty);
            try
            {
                using (var transaction = new TransactionHelper(featureManager as ITransactionState, TransactionType.FirmwareUpdate))
                {
                    if (transaction.StartTransaction(platforms))
                    {
                        LastUpdateSucceeded = components.Aggregate(true, (success, component) => UpdatePlatform(component.Key, members, component.Value, repair) && success);
                        transaction.FinishTransaction(platforms);
                    }
                }
            }
            finally
            {
                FirmwareOperationFinished?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads the archive and the platform's inventory, updates (repairs) the components given
        /// (all for null) and reloads the inventory.
        /// </summary>
        private bool UpdatePlatform(IPlatformObject platform, IEnumerable<IPlatformObjectBase> members, List<uint> components, bool repair)
        {
            var engine = CreateEngine();
            try
            {
                uint processId;
                string description = string.Empty;
                engine.FwUpdateManagerCmdListCreate(out processId);
                engine.FwUpdateManagerCmdListMessageListenerSet(processId, message => description = message);
                int count = 1, done = 0;
                uint current = uint.MaxValue;
                engine.FwUpdateManagerCmdListCmdProgressListenerSet(processId, (index, progress) =>
                {
                    // The total runs over the components that the update takes: those chosen, else those newer (equal for a repair).
                    done += current != uint.MaxValue && index != current ? 1 : 0;
                    current = index;
                    FirmwareOperationProgressed?.Invoke(this, new FirmwareProgressedEventArgs((done * 100 + (int)progress) / count, (int)progress, description));
                });
                Load(engine, processId, platform, members, currentArchiveName);
                count = Math.Max(1, components?.Count ?? Info(engine, processId, repair ? FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL : FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ELEMENTS).Last().Count);
                if (!engine.FwUpdateManagerCmdListStartPrepare(processId, components))
                {
                    return false;
                }
                engine.FwUpdateManagerCmdListStart(processId, repair ? FWCommand.eFW_CMD_REPAIR_SELECTED : FWCommand.eFW_CMD_UPDATE_SELECTED, FWCommandModifier.eFW_CMD_MOD_SILENT);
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
                return success;
            }
            finally
            {
                (engine as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// The archive's components for the platform: their index in the engine's command list,
        /// version on the platform and in the archive, description, and whether the archive's is
        /// newer (updateable) or the same (repairable); none where the archive doesn't fit it.
        /// </summary>
        internal List<(uint Index, string Current, string Available, string Description, bool Updateable, bool Repairable)> Components(IPlatformObject platform, IEnumerable<IPlatformObjectBase> members, string archive)
        {
            var engine = CreateEngine();
            try
            {
                uint processId;
                engine.FwUpdateManagerCmdListCreate(out processId);
                Load(engine, processId, platform, members, archive);
                var all = Info(engine, processId, FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ALLCOMPONENTS);
                var newer = Info(engine, processId, FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ELEMENTS).Last();
                var same = Info(engine, processId, FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL).Last();
                return all.Last().Select((key, row) => (uint.Parse(key), all[0][row], all[1][row], all[2][row], newer.Contains(key), same.Contains(key))).ToList();
            }
            catch (FwUpdateManagerException)
            {
                return new List<(uint, string, string, string, bool, bool)>();
            }
            finally
            {
                (engine as IDisposable)?.Dispose();
            }
        }

        private static IFwUpdateManager CreateEngine()
        {
            string folder = Path.GetDirectoryName(typeof(UpdateFirmwareProvider).Assembly.Location);
            Type engineType = Assembly.LoadFrom(Path.Combine(folder, "FwUpdateManager.dll")).GetTypes().First(t => typeof(IFwUpdateManager).IsAssignableFrom(t) && !t.IsInterface);
            return (IFwUpdateManager)Activator.CreateInstance(engineType);
        }

        /// <summary>The engine's update info: its columns, then the components' groups and indexes.</summary>
        private static List<List<string>> Info(IFwUpdateManager engine, uint processId, FWUpdateInfoType type)
        {
            bool abort;
            List<List<string>> lists;
            List<Dictionary<string, string>> dictionaries;
            ((IFwUpdateManagerCmdTool)engine).FwUpdateManagerCmdListUpdateInfoGenerate(processId, type, out abort, out lists, out dictionaries);
            return lists;
        }

        private static void Load(IFwUpdateManager engine, uint processId, IPlatformObject platform, IEnumerable<IPlatformObjectBase> members, string archive)
        {
            string selectedArchive;
            ((IFwUpdateManagerCmdTool)engine).FwUpdateManagerCmdListArchiveAndInventoryLoad(processId, platform, members, archive.Length == 0 ? null : archive, out selectedArchive, null);
        }

        /// <summary>
        /// The join with the BasicControls WPF views, called only where WPF is loaded: under Mono a method
        /// that names a WPF type fails as it is compiled, so none of the provider's own names one.
        /// </summary>
        private static class View
        {
            internal static object CreateControl(UpdateFirmwareProvider provider)
            {
                var view = new UpdateFirmwareControl();
                var model = new UpdateFirmwareControlViewModel(view);
                model.RefreshArchiveFunctor = (archive, setTree) => setTree(FirmwareTree(provider, ((IPlatformManagementAccess)provider.featureManager.Coordinator).RegisteredPlatforms, null, archive));
                view.UpdateFunctor = items =>
                {
                    provider.UpdateFirmware(ChosenComponents(items), null, provider.repairMode);
                    model.SelectedFirmwareArchive = provider.currentArchiveName;
                };
                model.SelectedFirmwareArchive = provider.currentArchiveName;
                return view;
            }

            internal static void ShowComponents(object control, string archive)
            {
                ((UpdateFirmwareControlViewModel)((UpdateFirmwareControl)control).DataContext).SelectedFirmwareArchive = archive;
            }

            internal static void SetMode(object control, bool repair)
            {
                ((UpdateFirmwareControl)control).SetMode(repair);
            }

            internal static void UpdateChosenComponents(object control)
            {
                ((UpdateFirmwareControl)control).UpdateFirmware();
            }

            internal static void ShowWizard(UpdateFirmwareProvider provider, IPlatformObject platform, IEnumerable<IPlatformObjectBase> members)
            {
                bool repair = provider.RepairMode;
                var wizard = new UpdateFirmwareWizard(value => repair = value, () => repair, true);
                wizard.SelectionControlModel.RefreshArchiveFunctor = (archive, setTree) => setTree(FirmwareTree(provider, new[] { platform }, members, archive));
                wizard.SelectedArchiveSetterFunctor = archive =>
                {
                    provider.SetCurrentArchive(archive);
                    wizard.SelectionControlModel.SelectedFirmwareArchive = archive;
                };
                wizard.SelectionControl.UpdateFunctor = items => provider.UpdateFirmware(ChosenComponents(items), members, repair);
                wizard.SelectionControlModel.SelectedFirmwareArchive = provider.currentArchiveName;
                wizard.ShowDialog();
            }

            /// <summary>An item per platform, below it one per component (Tag: the platform, Identifier: the index).</summary>
            private static IEnumerable<FirmwareItem> FirmwareTree(UpdateFirmwareProvider provider, IEnumerable<IPlatformObject> platforms, IEnumerable<IPlatformObjectBase> members, string archive)
            {
                var tree = new List<FirmwareItem>();
                foreach (var platform in platforms)
                {
                    var item = new FirmwareItem { Text = platform.PoName };
                    foreach (var component in provider.Components(platform, members, archive ?? string.Empty))
                    {
                        item.Items.Add(new FirmwareItem { Tag = platform, Identifier = component.Index.ToString(), CurrentFirmware = component.Current, AvailableFirmware = component.Available, Text = component.Description, IsUpdateable = component.Updateable, IsRepairable = component.Repairable });
                    }
                    tree.Add(item);
                }
                return tree;
            }

            private static List<KeyValuePair<IPlatformObject, List<uint>>> ChosenComponents(IEnumerable<FirmwareItem> items)
            {
                return items.Where(item => item.Tag is IPlatformObject).GroupBy(item => (IPlatformObject)item.Tag)
                    .Select(platform => new KeyValuePair<IPlatformObject, List<uint>>(platform.Key, platform.Select(item => uint.Parse(item.Identifier)).ToList())).ToList();
            }
        }
    }
}
