using System;
using System.Collections.Generic;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel
{
    /// <summary>
    /// Compares items by the value of one column in one direction. A value that is not
    /// <see cref="IComparable"/> counts as null; nulls come first in ascending order.
    /// </summary>
    public class BasePropertyComparer<T> : IComparer<T>
    {
        public BasePropertyComparer(IColumnInfo column, SortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public IColumnInfo Column { get; }

        public SortOrder SortOrder { get; }

        public virtual IComparable GetValue(T item)
        {
            return Column.GetValue(item) as IComparable;
        }

        public int Compare(T x, T y)
        {
            return CompareValues(GetValue(x), GetValue(y));
        }

        /// <summary>
        /// Rows with equal values keep their model order.
        /// </summary>
        internal int Compare(SortRow<T> x, SortRow<T> y)
        {
            int result = CompareValues(x.Value, y.Value);
            return result != 0 ? result : x.Item.OriginalIndex.CompareTo(y.Item.OriginalIndex);
        }

        protected virtual int CompareValues(IComparable x, IComparable y)
        {
            int result;
            if (x == null)
            {
                result = y == null ? 0 : -1;
            }
            else
            {
                result = y == null ? 1 : x.CompareTo(y);
            }
            return SortOrder == SortOrder.Descending ? -result : result;
        }
    }
}
