using System;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel
{
    /// <summary>
    /// A column of the tree model: its layout, caption and the value it shows for an item.
    /// </summary>
    public interface IColumnInfo : IColumn
    {
        string DisplayString { get; }

        double MinWidth { get; }

        bool AllowSort { get; }

        /// <summary>
        /// True for a column that shows text, which the search looks in by default.
        /// </summary>
        bool HasText { get; }

        Type PropertyType { get; }

        /// <summary>
        /// The value of this column for an item; sorting compares it, search and filter match it.
        /// </summary>
        object GetValue(object item);
    }
}
