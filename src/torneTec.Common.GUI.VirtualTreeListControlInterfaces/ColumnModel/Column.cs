using System;
using System.Xml.Serialization;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel
{
    /// <summary>
    /// A serializable copy of a column's layout, saved and loaded with the tree list's settings.
    /// </summary>
    [Serializable]
    public class Column : IColumn
    {
        public Column()
        {
        }

        public Column(IColumnInfo columnInfo)
        {
            UniqueId = columnInfo.UniqueId;
            Index = columnInfo.Index;
            IsMainColumn = columnInfo.IsMainColumn;
            IsVisible = columnInfo.IsVisible;
            Width = columnInfo.Width;
            Header = columnInfo.DisplayString;
        }

        public string UniqueId { get; set; }

        public int Index { get; set; }

        public bool IsMainColumn { get; set; }

        public bool IsVisible { get; set; }

        public double Width { get; set; }

        /// <summary>
        /// The caption shown in the column dialog; not saved.
        /// </summary>
        [XmlIgnore]
        public string Header { get; set; }
    }
}
