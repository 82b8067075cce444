namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel
{
    /// <summary>
    /// A command of the tree list's context menu. The node is one row, or an object[] of the
    /// selected rows.
    /// </summary>
    public interface ITreeMultiCommand
    {
        bool IsSupported(object sender, object node);

        bool CanExecute(object sender, object node);

        bool IsChecked(object sender, object node);

        void Execute(object sender, object node);
    }
}
