/*
 * Pairs a column with a sort order, and the direction defaults to None.
 */
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public class SortColumnSetting
    {
        #region Constructors and Destructors

        public SortColumnSetting(IColumnInfo sortedColumn, SortOrder sortDirection = SortOrder.None)
        {
            this.SortedColumn  = sortedColumn;
            this.SortDirection = sortDirection;
        }

        #endregion

        #region Public Properties

        public SortOrder SortDirection
        {
            get; set;
        }

        public IColumnInfo SortedColumn
        {
            get; set;
        }

        #endregion

        #region Public Methods and Operators

        public override bool Equals(object obj)
        {
            var sortColumnSetting = obj as SortColumnSetting;
            // Two settings are equal only when both have a column, both columns have the same
            // UniqueId and both directions match. A setting with no column equals nothing, not
            // even itself.
            return sortColumnSetting != null && this.SortedColumn != null && sortColumnSetting.SortedColumn != null
                   && this.SortedColumn.UniqueId == sortColumnSetting.SortedColumn.UniqueId
                   && this.SortDirection        == sortColumnSetting.SortDirection;
        }

        public override int GetHashCode()
        {
            // The column's hash (or 0 when there is no column) is multiplied by 397 and XOR-ed
            // with the numeric sort order.
            return (this.SortedColumn != null ? this.SortedColumn.GetHashCode() : 0) * 397 ^ (int)this.SortDirection;
        }

        #endregion
    }
}
