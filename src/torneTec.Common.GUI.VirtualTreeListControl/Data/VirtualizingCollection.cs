using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;

namespace torneTec.Common.GUI.VirtualTreeListControl.Data
{
    /// <summary>
    /// The rows of a <see cref="Tree{T}"/> as a read-only list, the tree list's ItemsSource. A row
    /// is made only when the list view asks for its index, and kept until the rows change. Rows
    /// that the tree inserts or removes are reported one by one with their positions; while they
    /// are reported, the list shows the rows as they are after each report (the rows not yet
    /// reported as inserted are left out, those not yet reported as removed are kept), as a list
    /// view that follows the reports expects.
    /// </summary>
    public class VirtualizingCollection<T> : IList, IEnumerable<INodeInfoEx<T>>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Tree<T> tree;
        private readonly Dictionary<int, NodeInfo<T>> cache = new Dictionary<int, NodeInfo<T>>();
        private int pendingFirst = int.MaxValue;
        private int insertedHidden;
        private int removedShown;
        private IList<INodeInfoEx<T>> removedRows;
        private int reportedCount;

        public VirtualizingCollection(Tree<T> tree)
        {
            this.tree = tree;
            reportedCount = tree.Count;
            tree.RowsInserted += TreeOnRowsInserted;
            tree.RowsRemoved += TreeOnRowsRemoved;
            tree.RowsReset += TreeOnRowsReset;
            tree.SortingChanged += TreeOnSortingChanged;
            tree.CheckStatesChanged += TreeOnCheckStatesChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// A property of a row changed; the sender is the row.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler SortingChanged;

        /// <summary>
        /// Raised before the rows are reported as changed; true when the data changed, not only
        /// the expansion.
        /// </summary>
        public event Action<bool> PrepareCollectionChange;

        public event EventHandler AfterCollectionChange;

        public int Count => tree.Count - insertedHidden + removedShown;

        public bool IsReadOnly => true;

        public bool IsFixedSize => false;

        public object SyncRoot => this;

        public bool IsSynchronized => false;

        public INodeInfoEx<T> this[int index]
        {
            get
            {
                if (index >= pendingFirst)
                {
                    if (index < pendingFirst + removedShown)
                    {
                        return removedRows[removedRows.Count - removedShown + index - pendingFirst];
                    }
                    index += insertedHidden - removedShown;
                }
                return TreeRow(index);
            }
        }

        private INodeInfoEx<T> TreeRow(int index)
        {
            if (!cache.TryGetValue(index, out var row))
            {
                row = (NodeInfo<T>)tree.SelectForwardSingleRow(index);
                if (row == null)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                row.PropertyChanged += RowOnPropertyChanged;
                cache[index] = row;
            }
            return row;
        }

        object IList.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        public void Expand(INodeInfoEx<T> node, bool all)
        {
            if (all)
            {
                node.ExpandAll();
            }
            else
            {
                node.IsExpanded = true;
            }
        }

        public void Collapse(INodeInfoEx<T> node, bool all)
        {
            if (all)
            {
                node.CollapseAll();
            }
            else
            {
                node.IsExpanded = false;
            }
        }

        /// <summary>
        /// Forgets the rows made so far, which the next access makes anew.
        /// </summary>
        public void ClearCache()
        {
            foreach (var row in cache.Values)
            {
                row.PropertyChanged -= RowOnPropertyChanged;
            }
            cache.Clear();
        }

        /// <summary>
        /// With clearData, the tree drops all its rows; with raiseReset, the list reports it.
        /// </summary>
        public void Clear(bool raiseReset, bool clearData)
        {
            PrepareCollectionChange?.Invoke(clearData);
            if (clearData)
            {
                tree.Clear();
            }
            ClearCache();
            reportedCount = tree.Count;
            if (raiseReset)
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            AfterCollectionChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The nodes whose item fulfils the predicate, in the order shown, also those under
        /// collapsed parents.
        /// </summary>
        public IEnumerable<INodeInfoEx<T>> FindForward(Predicate<T> predicate)
        {
            return tree.FindForward(predicate);
        }

        /// <summary>
        /// As <see cref="FindForward(Predicate{T})"/>, for a search in the sorted column: the
        /// nodes come in the sort order that the tree shows.
        /// </summary>
        public IEnumerable<INodeInfoEx<T>> FindForward(MyPredicate<T> predicate, SortOrder sortOrder)
        {
            return tree.FindForward(FilterBuilder.BuildPredicate(predicate));
        }

        public int IndexOf(object value)
        {
            if (!(value is INodeInfoEx<T> node))
            {
                return -1;
            }
            for (int i = 0; i < removedShown; i++)
            {
                if (node.Equals(removedRows[removedRows.Count - removedShown + i]))
                {
                    return pendingFirst + i;
                }
            }
            int index = node.IsReachable ? node.GetUpdatedIndex() : -1;
            if (index < pendingFirst)
            {
                return index;
            }
            index -= insertedHidden;
            return index < pendingFirst ? -1 : index + removedShown;
        }

        public bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public IEnumerator<INodeInfoEx<T>> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        int IList.Add(object value) => throw new NotSupportedException();

        void IList.Clear() => throw new NotSupportedException();

        void IList.Insert(int index, object value) => throw new NotSupportedException();

        void IList.Remove(object value) => throw new NotSupportedException();

        void IList.RemoveAt(int index) => throw new NotSupportedException();

        private void TreeOnRowsInserted(int first, int count)
        {
            PrepareCollectionChange?.Invoke(false);
            ClearCache();
            try
            {
                for (int i = first; i < first + count; i++)
                {
                    pendingFirst = i + 1;
                    insertedHidden = first + count - i - 1;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, this[i], i));
                }
            }
            finally
            {
                pendingFirst = int.MaxValue;
                insertedHidden = 0;
                reportedCount += count;
            }
            AfterCollectionChange?.Invoke(this, EventArgs.Empty);
        }

        private void TreeOnRowsRemoved(int first, IList<INodeInfoEx<T>> rows)
        {
            PrepareCollectionChange?.Invoke(false);
            ClearCache();
            try
            {
                removedRows = rows;
                pendingFirst = first;
                // Rows that the same change inserted are left out until they are reported.
                insertedHidden = tree.Count - (reportedCount - rows.Count);
                for (int i = 0; i < rows.Count; i++)
                {
                    removedShown = rows.Count - i - 1;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, rows[i], first));
                }
            }
            finally
            {
                pendingFirst = int.MaxValue;
                removedShown = 0;
                removedRows = null;
                insertedHidden = 0;
                reportedCount -= rows.Count;
            }
            AfterCollectionChange?.Invoke(this, EventArgs.Empty);
        }

        private void TreeOnRowsReset(object sender, EventArgs e)
        {
            PrepareCollectionChange?.Invoke(true);
            ClearCache();
            reportedCount = tree.Count;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            AfterCollectionChange?.Invoke(this, EventArgs.Empty);
        }

        private void TreeOnSortingChanged(object sender, EventArgs e)
        {
            ClearCache();
            SortingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TreeOnCheckStatesChanged(object sender, EventArgs e)
        {
            foreach (var row in cache.Values)
            {
                PropertyChanged?.Invoke(row, new PropertyChangedEventArgs(nameof(INodeInfo.IsChecked)));
            }
        }

        private void RowOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }
    }
}
