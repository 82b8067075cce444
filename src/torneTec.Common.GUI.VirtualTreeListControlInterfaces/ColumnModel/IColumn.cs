namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel
{
    /// <summary>
    /// The layout of a column that the user changes and that is saved: place, visibility, width.
    /// </summary>
    public interface IColumn
    {
        string UniqueId { get; }

        int Index { get; set; }

        bool IsMainColumn { get; }

        bool IsVisible { get; set; }

        double Width { get; set; }
    }
}
