/*
 * GridView that tracks every GridViewColumnEx added to it, so a column can be hidden by taking it
 * out of Columns and later put back. ConnectColumns runs after the columns exist. It stops
 * tracking new columns, records default widths, binds each column's visibility to its
 * configuration and orders the columns by configured index. From then on, OnColumnIsVisibleChanged
 * removes or reinserts columns as their visibility changes. GetUserSettings and ApplyUserSettings
 * move order, visibility and width to and from ColumnSettings, storing a hidden column's last
 * position as a negative index.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class GridViewEx : GridView
    {
        /// <summary>
        /// Includes hidden columns that are no longer in Columns. After ConnectColumns it is kept
        /// in configured order.
        /// </summary>
        private readonly List<GridViewColumnEx> initialColumns = new List<GridViewColumnEx>();

        public GridViewEx()
        {
            Columns.CollectionChanged += OnColumnsCollectionChanged;
        }

        internal void GetUserSettings(ColumnSettings settings)
        {
            foreach (var column in initialColumns)
            {
                var index = Columns.IndexOf(column);
                // Index encoding: a visible column stores its position. A hidden column with a
                // remembered position p stores -p-2, so p=0 gives -2 and p=3 gives -5. A hidden
                // column with no position keeps IndexOf's -1.
                if (index < 0 && column.LastVisibleIndex >= 0)
                {
                    index = -column.LastVisibleIndex - 2;
                }
                settings.SetVisibleIndex(column.Key, index);
                int width;
                try
                {
                    // A width that cannot be converted is stored as 0, which ColumnSettings reads
                    // back as unset.
                    width = System.Convert.ToInt32(column.ActualWidth);
                }
                catch (System.Exception)
                {

                    width = 0;
                }
                settings.SetWidth(column.Key, width);
            }
        }

        internal void ApplyUserSettings(ColumnSettings settings)
        {
            var count = initialColumns.Count;
            var oldIndizes = new int[count];
            for (var i = 0; i < count; i++)
            {
                var column = initialColumns[i];
                var visibleIndex = settings.GetVisibleIndex(column.Key);
                if (visibleIndex.HasValue)
                {
                    oldIndizes[i] = visibleIndex.Value;
                    // Setting IsVisible can fire OnColumnIsVisibleChanged, which removes or
                    // reinserts the column at once. For a hiding column, that handler overwrites
                    // LastVisibleIndex with the current position, so the saved position is written
                    // after it. For example, -5 restores position 3.
                    column.IsVisible = visibleIndex.Value >= 0;
                    if (visibleIndex.Value < -1)
                    {
                        column.LastVisibleIndex = -visibleIndex.Value - 2;
                    }
                }
                else
                {
                    // A key with no saved index gets -1 here, so no slot matches it below and its
                    // visibility is left as it is.
                    oldIndizes[i] = -1;
                }

                // A saved width is applied only to columns that had a width at connect time. A
                // column that was auto-sized stays auto, and a saved 0 leaves the current width.
                if (!double.IsNaN(column.DefaultWidth))
                {

                    var width = settings.GetWidth(column.Key) ?? 0;
                    if (width > 0)
                    {
                        column.Width = width;
                    }
                }
            }
            // Fills slots 0, 1, 2 and so on in order, each with the first column saved at that
            // slot. Later moves go to higher slots, so they never disturb the ones already filled.
            // Negative indices never match.
            for (var i = 0; i < count; i++)
            {
                for (var j = 0; j < count; j++)
                {
                    if (oldIndizes[j] == i)
                    {
                        MoveColumnTo(initialColumns[j], i);
                        break;
                    }
                }
            }
        }

        internal void FitAllColumns()
        {
            foreach (var item in Columns)
            {
                if (item is GridViewColumnEx column)
                {
                    column.FitColumnWidth();
                }
            }
        }

        internal void ResetColums()
        {
            // Visible columns get consecutive positions in initialColumns order and their default
            // widths. Hidden columns stay hidden.
            var index = 0;
            foreach (var column in initialColumns)
            {
                if (column.IsVisible)
                {
                    MoveColumnTo(column, index);
                    // A DefaultWidth of NaN puts the column back to automatic sizing.
                    column.Width = column.DefaultWidth;
                    ++index;
                }
            }
        }

        /// <summary>
        /// Moves the column, or inserts it when it is not in Columns.
        /// </summary>
        private void MoveColumnTo(GridViewColumn column, int index)
        {
            var colums = Columns;
            var oldIndex = colums.IndexOf(column);
            if (oldIndex >= 0)
            {
                colums.Move(oldIndex, index);
            }
            else
            {
                colums.Insert(index, column);
            }
        }

        internal void ConnectColumns(IColumnConfigurations configurations)
        {
            // Columns added after this call are no longer tracked.
            Columns.CollectionChanged -= OnColumnsCollectionChanged;
            var count = initialColumns.Count;
            var origIndizes = new List<int>(count);
            for (var i = 0; i < count; i++)
            {
                var column = initialColumns[i];
                // Captures the current Width, which may be NaN, as the width ResetColums restores.
                column.DefaultWidth = column.Width;
                column.IsVisibleChanged += OnColumnIsVisibleChanged;
                var visibleIndex = -1;
                var configuration = configurations.GetConfiguration(column.Key);
                if (configuration != null)
                {
                    visibleIndex = configuration.VisibleIndex;
                    var binding = new System.Windows.Data.Binding(nameof(ColumnConfiguration.IsVisible))
                    {
                        Source = configuration,
                        Mode = System.Windows.Data.BindingMode.TwoWay
                    };
                    // A change to the configuration's IsVisible reaches the column and fires its
                    // event. A change made on the column flows back to the configuration.
                    System.Windows.Data.BindingOperations.SetBinding(column, GridViewColumnEx.IsVisibleProperty, binding);
                }
                origIndizes.Add(visibleIndex);
                // A column without a usable configured index remembers its own list position.
                column.LastVisibleIndex = visibleIndex >= 0 ? visibleIndex : i;
            }
            // Uses the same slot filling as ApplyUserSettings, but also moves entries within
            // initialColumns and origIndizes. For example, indices [2,0,1] become [0,2,1] after
            // slot 0 and [0,1,2] after slot 1, so later passes and GetUserSettings follow the
            // configured order.
            for (var i = 0; i < count; ++i)
            {
                for (var j = 0; j < count; ++j)
                {
                    if (origIndizes[j] == i)
                    {
                        var column = initialColumns[j];
                        var index = origIndizes[j];
                        MoveColumnTo(column, i);
                        initialColumns.RemoveAt(j);
                        initialColumns.Insert(i, column);
                        origIndizes.RemoveAt(j);
                        origIndizes.Insert(i, index);
                        break;
                    }
                }
            }
        }

        private void OnColumnIsVisibleChanged(GridViewColumnEx column)
        {
            if (column.IsVisible)
            {
                if (Columns.IndexOf(column) < 0)
                {
                    // A stale position is clamped. For example, LastVisibleIndex 7 with 4 shown
                    // columns inserts the column at 4.
                    var index = column.LastVisibleIndex;
                    if (index < 0 || index > Columns.Count)
                    {
                        index = Columns.Count;
                    }
                    Columns.Insert(index, column);
                }
            }
            else
            {
                var index = Columns.IndexOf(column);
                if (index >= 0)
                {
                    // Records the position before removal so that showing the column again
                    // restores it.
                    column.LastVisibleIndex = index;
                    Columns.Remove(column);
                }
            }
        }

        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only additions are handled, so a column removed by hiding stays tracked. The
            // Contains check stops a column that is removed and added again from being listed
            // twice.
            if (args.NewItems != null)
            {
                foreach (var o in args.NewItems)
                {
                    if (o is GridViewColumnEx newColumn
                        && !initialColumns.Contains(newColumn))
                    {
                        initialColumns.Add(newColumn);
                    }
                }
            }
        }
    }
}
