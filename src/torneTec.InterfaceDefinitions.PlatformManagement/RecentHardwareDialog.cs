using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// Which of the items that the recent hardware dialog changed are asked for.
    /// </summary>
    public enum RecentHWItemModifiedType
    {
        changedItem,
        removedItem,
    }

    /// <summary>
    /// The dialog that manages the recent hardware: it lists the register infos, activates,
    /// deactivates or marks them and hands back what it changed.
    /// </summary>
    public interface IManagedRecentHardwareDialog
    {
        bool IsDirty { get; }

        string RecentHardwareBackupFile { get; set; }

        bool AutoRefreshInterfaceConnection { get; set; }

        IntPtr Handle { get; set; }

        Point Location { get; set; }

        Size Size { get; set; }

        event EventHandler<CancelEventArgs> ApplyClicked;

        event EventHandler<CancelEventArgs> RestoreClicked;

        IEnumerable<IPlatformRegisterInfo> GetAllItems();

        IEnumerable<IPlatformRegisterInfo> GetModifiedItems(RecentHWItemModifiedType modifiedType);

        void RefreshTree(IEnumerable<IPlatformRegisterInfo> platforms);

        void SetTreeListStyle(string newStyle);

        DialogResult ShowDialog(Func<IEnumerable<IPlatformRegisterInfo>> platformsGetter);
    }

    /// <summary>
    /// The help topics of the platform management's dialogs.
    /// </summary>
    public static class PlatformManagementHelpIDs
    {
        public const int IDS_HELP_MANAGERECENTHW_DIALOG = 1001;
        public const int IDS_HELP_FIRMWARE_GENERAL_DIALOG = 1002;
        public const int IDS_HELP_FIRMWARE_ARCHIVE_DIALOG = 1003;
        public const int IDS_HELP_FIRMWARE_SELECTION_DIALOG = 1004;
        public const int IDS_HELP_SWITCH_CONFIGURATION_DILAOG = 1005;
        public const int IDS_HELP_CLIENTOVERVIEW_DIALOG = 1006;
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// An object whose network client property offers the clients used before.
    /// </summary>
    public interface IRecentNetworkClients
    {
        List<string> RecentNetworkClients { get; set; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.PHS
{
}
