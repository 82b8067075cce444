using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel
{
    /// <summary>
    /// The context menu of a tree list: its items in order, the command of each item's id, and
    /// the commands for renaming (F2) and deleting (Delete).
    /// </summary>
    public class TreeContextMenuModel
    {
        public ITreeMultiCommand EditCommand { get; set; }

        public ITreeMultiCommand DeleteCommand { get; set; }

        public List<TreeMenuItem> MenuItems { get; } = new List<TreeMenuItem>();

        public Dictionary<string, ITreeMultiCommand> CommandMapping { get; } = new Dictionary<string, ITreeMultiCommand>();
    }

    /// <summary>
    /// An item of the context menu. The default item is shown bold and runs on double click and
    /// Enter; an item that starts a group gets a separator before it.
    /// </summary>
    public class TreeMenuItem
    {
        public TreeMenuItem(string caption, string commandId, bool isDefault = false, bool startsGroup = false)
        {
            Caption = caption;
            CommandId = commandId;
            IsDefault = isDefault;
            StartsGroup = startsGroup;
        }

        public string Caption { get; }

        public string CommandId { get; }

        public bool IsDefault { get; }

        public bool StartsGroup { get; }
    }
}
