/*
 * Carries out the platform management's menu commands for its host through the coordinator. The
 * host asks OnUpdateCommandUi for each command's state and calls OnCommand with the same id; both
 * go by the CommandId enum, so an id outside it is hidden and does nothing. Registering a platform
 * asks the user in a WinForms dialog built in code. Managing recent hardware uses such a dialog
 * too, or a WPF window when WPF is loaded. The firmware mode and archive commands go to the
 * UpdateFirmwareProvider2 feature.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.Coordinator
{
    /// <summary>
    /// The platform management's commands in its host's menu: register a platform (asked in a
    /// dialog), refresh the interface connections and the platform configuration, manage the
    /// recent hardware, write the support information, clear the system; and the firmware
    /// manager's: the update or repair mode and the firmware archive (asked in a file dialog) of
    /// the feature UpdateFirmwareProvider2.
    /// </summary>
    public class CommandManager : ICommandManager
    {
        /// <summary>
        /// The coordinator supplies the platform object manager, the registered platforms and the
        /// feature manager that the commands use.
        /// </summary>
        private readonly PlatformManagementCoordinator coordinator;

        internal CommandManager(PlatformManagementCoordinator coordinator)
        {
            this.coordinator = coordinator;
        }

        public void OnUpdateCommandUi(int commandId, out bool enabled, out int checkState, out bool visible, out string text)
        {
            bool known = Enum.IsDefined(typeof(CommandId), commandId);
            visible = known;
            checkState = 0;
            // The menu text is the enum name without MenuItem, so
            // RefreshInterfaceConnectionsMenuItem shows as RefreshInterfaceConnections.
            text = known ? ((CommandId)commandId).ToString().Replace("MenuItem", string.Empty) : string.Empty;
            // Nothing is enabled before the platform object manager exists, and Clear System also
            // needs a registered platform. The last clause relies on enum order: ids below
            // UpdateModeMenuItem skip the mode check. With RepairMode true, Update Mode is enabled
            // and Repair Mode disabled, and the reverse when it is false.
            enabled = known && coordinator.PlatformObjectManager != null
                && (commandId != (int)CommandId.ClearSystemMenuItem || coordinator.RegisteredPlatforms.Any())
                // A mode command switches to the mode that is not set (as Workspace.CommandCanExecute does); Browse always.
                && (commandId < (int)CommandId.UpdateModeMenuItem || commandId == (int)CommandId.BrowseMenuItem || FirmwareProvider.RepairMode == (commandId == (int)CommandId.UpdateModeMenuItem));
        }

        /// <summary>
        /// The feature is fetched anew on each use and cast to the concrete provider, so the mode
        /// and Browse commands need the feature registered as that type.
        /// </summary>
        private FwUpdateManager.UpdateFirmwareProvider FirmwareProvider => (FwUpdateManager.UpdateFirmwareProvider)coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2);

        public void OnCommand(int commandId)
        {
            switch ((CommandId)commandId)
            {
                case CommandId.RegisterPlatformMenuItem:
                    var info = AskRegisterInfo();
                    // A null from RegisterPlatform counts as failure. A cancelled dialog gives
                    // null info and shows no message.
                    if (info != null && coordinator.RegisterPlatform(info) == null)
                    {
                        MessageBox.Show("The platform could not be registered.", "Register Platform", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case CommandId.RefreshInterfaceConnectionsMenuItem:
                    coordinator.RefreshInterfaceConnections();
                    break;
                case CommandId.RefreshPlatformConfigurationMenuItem:
                    coordinator.RefreshPlatforms();
                    break;
                case CommandId.ManageRecentPlatformConfigurationMenuItem:
                    ManageRecentHardware();
                    break;
                case CommandId.CreateServiceInfoMenuItem:
                    MessageBox.Show("Support information written to " + coordinator.CreateSupportInfoFile(), "Support Information");
                    break;
                case CommandId.ClearSystemMenuItem:
                    coordinator.ClearSystem();
                    break;
                case CommandId.UpdateModeMenuItem:
                case CommandId.RepairModeMenuItem:
                    // Both mode ids land here, and the chosen id alone sets the flag: Repair Mode
                    // sets true and Update Mode sets false.
                    FirmwareProvider.RepairMode = commandId == (int)CommandId.RepairModeMenuItem;
                    break;
                case CommandId.BrowseMenuItem:
                    using (var dialog = new PlatformObjects.Utils.OpenFileDialogWrapper { Title = "Open Firmware Archive", FileFilter = "Firmware archives (*.arc)|*.arc|All files (*.*)|*.*", DefaultExtension = "arc" })
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Only the first selected file is used, and the dialog wrapper is
                            // disposed when the block ends.
                            FirmwareProvider.SetCurrentArchive(dialog.SelectedFiles[0]);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the platform type, name and address of the platform to register; null where the
        /// user cancels.
        /// </summary>
        private static PlatformRegisterInfo AskRegisterInfo()
        {
            using (var form = new Form { Text = "Register Platform", FormBorderStyle = FormBorderStyle.FixedDialog, Width = 360, Height = 200, StartPosition = FormStartPosition.CenterParent })
            {
                // DropDownList allows only the PlatformType enum names, and index 0 preselects the
                // first one.
                var type = new ComboBox { Left = 120, Top = 10, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
                type.Items.AddRange(Enum.GetNames(typeof(PlatformType)));
                type.SelectedIndex = 0;
                var name = new TextBox { Left = 120, Top = 40, Width = 200 };
                var address = new TextBox { Left = 120, Top = 70, Width = 200 };
                var ok = new Button { Text = "OK", Left = 160, Top = 110, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Left = 245, Top = 110, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = "Platform type", Left = 10, Top = 13 }, type,
                    new Label { Text = "Name", Left = 10, Top = 43 }, name,
                    new Label { Text = "IP address", Left = 10, Top = 73 }, address, ok, cancel,
                });
                // Enter confirms and Escape cancels through these buttons, whose DialogResult
                // values close the form.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                // Name and address are trimmed. An empty address gives a Bus connection and any
                // other gives Net, so an address of only spaces becomes empty and selects Bus.
                return new PlatformRegisterInfo
                {
                    PlatformType = (string)type.SelectedItem,
                    Name = name.Text.Trim(),
                    IPAddress = address.Text.Trim(),
                    ConnectionType = string.IsNullOrEmpty(address.Text.Trim()) ? InterfaceConnectionType.Bus : InterfaceConnectionType.Net,
                };
            }
        }

        /// <summary>
        /// Shows the recent hardware with the active platforms checked; OK keeps the checks.
        /// </summary>
        private void ManageRecentHardware()
        {
            // The items are copied into a list so that list positions match the check box indexes
            // used below.
            var items = coordinator.PlatformObjectManager.PlatformRegisterInfoServer.RecentHardware.GetItems(null, false).ToList();
            if (FwUpdateManager.UpdateFirmwareProvider.WpfLoaded)
            {
                // A WPF host (the Firmware Manager) gets 035's dialog; WPF doesn't load elsewhere.
                ManageRecentHardwareWpf(items);
                return;
            }
            using (var form = new Form { Text = "Recent Hardware", Width = 360, Height = 300, StartPosition = FormStartPosition.CenterParent })
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (var item in items)
                {
                    // Each row reads "Name (PlatformType)", is checked from Active, and is added
                    // in the same order as the items.
                    list.Items.Add(item.Name + " (" + item.PlatformType + ")", item.Active);
                }
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Index i of the check list is item i, so each check goes back to its own
                    // register info before the recent hardware is saved. Closing the form any
                    // other way leaves Active unchanged and saves nothing.
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].Active = list.GetItemChecked(i);
                    }
                    ((PlatformObjectManager)coordinator.PlatformObjectManager).SaveRecentHardware();
                }
            }
        }

        /// <summary>
        /// 035's manage dialog: OK keeps the activations that it made on the register infos and
        /// drops the removed ones from the recent hardware.
        /// </summary>
        private void ManageRecentHardwareWpf(System.Collections.Generic.List<IPlatformRegisterInfo> items)
        {
            // The remove and save calls need the coordinator's manager to be the concrete
            // PlatformObjectManager.
            var manager = (PlatformObjectManager)coordinator.PlatformObjectManager;
            var view = new BasicControls.Views.ManageRecentPlatformConfigurationWindow();
            // The view model reads the prepared list through a lambda, gets null for the other
            // four arguments, and is disposed with the dialog.
            using (var dialog = new BasicControls.ViewModels.ManageRecentPlatformConfigurationViewModel(view, () => items, null, null, null, null))
            {
                if (view.ShowDialog() == true)
                {
                    // Only the items the dialog marked as removed are dropped, matched with
                    // Contains and so by the register infos' own equality. The rest are then
                    // saved.
                    var removed = dialog.GetModifiedItems(RecentHWItemModifiedType.removedItem).ToList();
                    manager.RemoveRecentHardware(info => removed.Contains(info));
                    manager.SaveRecentHardware();
                }
            }
        }
    }
}
