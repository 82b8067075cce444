/*
 * A GridView column that carries the IColumnInfo passed to its constructor; MyGridViewRowPresenter
 * uses its UniqueId as the automation name of the column's cells.
 */
using System.Windows.Controls;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class GridViewColumnInfo : GridViewColumn
    {
        public GridViewColumnInfo(IColumnInfo columnInfo)
        {
            ColumnInfo = columnInfo;
        }

        public IColumnInfo ColumnInfo { get; private set; }
    }
}
