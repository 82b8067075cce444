// Stand-in for DevExpress WPF's grid and tree list (not served here): GridControl on WPF's DataGrid,
// TreeListControl on WPF's TreeView, with the columns, views, row handles and events that the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
  public enum FixedStyle { None, Left, Right }

  public class RowData
  {
    public object Row { get; internal set; }
  }

  public class ColumnBase : DependencyObject
  {
    public string FieldName { get; set; }
    public object Header { get; set; }
    public DataTemplate HeaderTemplate { get; set; }
    public DataTemplate CellTemplate { get; set; }
    public bool ReadOnly { get; set; }
    public DefaultBoolean AllowEditing { get; set; }
    public bool ShowInColumnChooser { get; set; } = true;
    public bool Visible { get; set; } = true;
    public double Width { get; set; } = double.NaN;
    public int VisibleIndex { get; set; } = -1;
    public int SortIndex { get; set; } = -1;
    public ColumnSortOrder SortOrder { get; set; }
    public int GroupIndex { get; set; } = -1;
    public bool IsGrouped { get { return this.GroupIndex >= 0; } }
    public FixedStyle Fixed { get; set; }
    public DefaultBoolean AllowBestFit { get; set; }
    public BestFitArea BestFitArea { get; set; }
    public BestFitMode BestFitMode { get; set; }

    internal object GetValue(object row)
    {
      var property = row == null || string.IsNullOrEmpty(this.FieldName) ? null : TypeDescriptor.GetProperties(row)[this.FieldName];
      return property?.GetValue(row);
    }
  }

  public class GridColumn : ColumnBase { }

  public class CellValueChangedEventArgs : RoutedEventArgs
  {
    public ColumnBase Column { get; internal set; }
    public object Row { get; internal set; }
    public object Value { get; internal set; }
    public object OldValue { get; internal set; }
  }

  public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

  public class ShowingEditorEventArgs : RoutedEventArgs
  {
    public ColumnBase Column { get; internal set; }
    public object Row { get; internal set; }
    public bool Cancel { get; set; }
  }

  public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

  public class FocusedRowChangedEventArgs : RoutedEventArgs
  {
    public object OldRow { get; internal set; }
    public object NewRow { get; internal set; }
  }

  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

  public class GridColumnDataEventArgs : RoutedEventArgs
  {
    public ColumnBase Column { get; internal set; }
    public object Value { get; set; }
  }

  /// <summary>A view of a data control: the focused row, the editing events, the column widths.</summary>
  public abstract class DataViewBase : DependencyObject
  {
    public DataControlBase DataControl { get; internal set; }
    /// <summary>
    /// AutoWidth and ShowGroupPanel are stored and never read in this stub. Columns keep their own
    /// widths and no group panel appears, unlike DevExpress, where AutoWidth stretches the columns
    /// to the view and ShowGroupPanel shows the panel.
    /// </summary>
    public bool AutoWidth { get; set; }
    public bool AllowEditing { get; set; } = true;
    public bool ShowGroupPanel { get; set; } = true;

    public bool IsEnabled
    {
      get { return this.DataControl == null || this.DataControl.IsEnabled; }
      set { if (this.DataControl != null) { this.DataControl.IsEnabled = value; } }
    }

    public RowData FocusedRowData
    {
      get { return new RowData { Row = this.DataControl?.CurrentItem }; }
    }

    public int FocusedRowHandle
    {
      get { return this.DataControl == null ? -1 : this.DataControl.GetRowHandle(this.DataControl.CurrentItem); }
    }

    public void BestFitColumns()
    {
      this.DataControl?.FitColumns();
    }

    internal abstract bool RaiseShowingEditor(ColumnBase column, object row);

    internal abstract void RaiseCellValueChanging(ColumnBase column, object row, object oldValue, object value);

    internal abstract void RaiseCellValueChanged(ColumnBase column, object row, object oldValue, object value);
  }

  public class TableView : DataViewBase
  {
    public event CellValueChangedEventHandler CellValueChanging;
    public event CellValueChangedEventHandler CellValueChanged;
    public event ShowingEditorEventHandler ShowingEditor;

    public void HideEditor()
    {
      (this.DataControl as GridControl)?.Grid.CancelEdit();
    }

    internal override bool RaiseShowingEditor(ColumnBase column, object row)
    {
      var args = new ShowingEditorEventArgs { Column = column, Row = row };
      this.ShowingEditor?.Invoke(this, args);
      return !args.Cancel;
    }

    internal override void RaiseCellValueChanging(ColumnBase column, object row, object oldValue, object value)
    {
      this.CellValueChanging?.Invoke(this, new CellValueChangedEventArgs { Column = column, Row = row, OldValue = oldValue, Value = value });
    }

    internal override void RaiseCellValueChanged(ColumnBase column, object row, object oldValue, object value)
    {
      this.CellValueChanged?.Invoke(this, new CellValueChangedEventArgs { Column = column, Row = row, OldValue = oldValue, Value = value });
    }
  }

  /// <summary>The part that grid and tree list share: items, current item and column, and the hosted WPF control.</summary>
  public abstract class DataControlBase : ContentControl
  {
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataControlBase),
      new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged()));

    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public abstract object CurrentItem { get; set; }

    public abstract ColumnBase CurrentColumn { get; }

    internal abstract IEnumerable<ColumnBase> AllColumns { get; }

    internal abstract void FitColumns();

    internal abstract int GetRowHandle(object row);

    protected abstract void OnItemsSourceChanged();

    protected void AttachView(DataViewBase view)
    {
      if (view != null)
      {
        view.DataControl = this;
      }
    }
  }

  public class GridColumnCollection : ObservableCollection<GridColumn> { }

  /// <summary>A grid on WPF's DataGrid. Data row handles are the rows' positions in the (sorted) view, group row handles are negative.</summary>
  public class GridControl : DataControlBase
  {
    private readonly Dictionary<int, bool> collapsedGroups = new Dictionary<int, bool>();
    private TableView view;
    private List<object> groups = new List<object>();

    public GridControl()
    {
      this.Grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false };
      this.Content = this.Grid;
      this.Columns = new GridColumnCollection();
      // Columns are rebuilt only when the collection itself changes. A later change to a column's
      // Header, Width, Visible or ReadOnly does not reach the DataGrid in this stub, unlike
      // DevExpress, whose column properties update the grid at once.
      this.Columns.CollectionChanged += (s, e) => this.BuildColumns();
      this.Grid.BeginningEdit += (s, e) =>
      {
        ColumnBase column = this.FindColumn(e.Column);
        if (this.view != null && (!this.view.AllowEditing || column == null || column.ReadOnly || column.AllowEditing == DefaultBoolean.False || !this.view.RaiseShowingEditor(column, e.Row.Item)))
        {
          e.Cancel = true;
        }
      };
      this.Grid.CellEditEnding += (s, e) =>
      {
        ColumnBase column = this.FindColumn(e.Column);
        if (this.view == null || column == null || e.EditAction != DataGridEditAction.Commit)
        {
          return;
        }
        object oldValue = column.GetValue(e.Row.Item);
        object value = e.EditingElement is CheckBox check ? check.IsChecked : (object)(e.EditingElement as TextBox)?.Text;
        object row = e.Row.Item;
        // CellValueChanging is raised once, at commit, with the editor's text or check state as
        // Value. DevExpress raises it while the user edits, before the value is posted.
        this.view.RaiseCellValueChanging(column, row, oldValue, value);
        this.Dispatcher.BeginInvoke(new Action(() => this.view.RaiseCellValueChanged(column, row, oldValue, column.GetValue(row))));
      };
    }

    internal DataGrid Grid { get; }

    public GridColumnCollection Columns { get; }

    public TableView View
    {
      get { return this.view; }
      set { this.view = value; this.AttachView(value); }
    }

    public override object CurrentItem
    {
      get { return this.Grid.CurrentItem; }
      set { this.Grid.CurrentItem = value; this.Grid.SelectedItem = value; }
    }

    public override ColumnBase CurrentColumn
    {
      get { return this.FindColumn(this.Grid.CurrentColumn); }
    }

    internal override IEnumerable<ColumnBase> AllColumns
    {
      get { return this.Columns; }
    }

    private ICollectionView CollectionView
    {
      get { return this.ItemsSource == null ? null : CollectionViewSource.GetDefaultView(this.ItemsSource); }
    }

    private List<object> DataRows
    {
      get { return this.CollectionView == null ? new List<object>() : this.CollectionView.Cast<object>().ToList(); }
    }

    public int VisibleRowCount
    {
      get { return this.VisibleHandles().Count; }
    }

    public int GetRowHandleByVisibleIndex(int visibleIndex)
    {
      List<int> handles = this.VisibleHandles();
      return visibleIndex >= 0 && visibleIndex < handles.Count ? handles[visibleIndex] : int.MinValue;
    }

    public bool IsGroupRowHandle(int rowHandle)
    {
      return rowHandle < 0 && rowHandle != int.MinValue;
    }

    public bool IsGroupRowExpanded(int groupRowHandle)
    {
      return !this.collapsedGroups.ContainsKey(groupRowHandle);
    }

    public int GetChildRowCount(int groupRowHandle)
    {
      return this.ChildHandles(groupRowHandle).Count;
    }

    public int GetChildRowHandle(int groupRowHandle, int childIndex)
    {
      return this.ChildHandles(groupRowHandle)[childIndex];
    }

    public int GetRowLevelByRowHandle(int rowHandle)
    {
      this.BuildGroups();
      int level = 0;
      object group = this.GroupOf(rowHandle);
      while (group != null)
      {
        level++;
        group = this.groups.FirstOrDefault(g => ((CollectionViewGroup)g).Items.Contains(group));
      }
      return this.IsGroupRowHandle(rowHandle) ? level - 1 : level;
    }

    public object GetRow(int rowHandle)
    {
      List<object> rows = this.DataRows;
      return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
    }

    public void RefreshData()
    {
      this.CollectionView?.Refresh();
    }

    public void GroupBy(GridColumn column, ColumnSortOrder sortOrder)
    {
      ICollectionView cv = this.CollectionView;
      if (cv == null)
      {
        return;
      }
      column.GroupIndex = cv.GroupDescriptions.Count;
      cv.GroupDescriptions.Add(new PropertyGroupDescription(column.FieldName));
      this.SortBy(column, sortOrder);
    }

    public void SortBy(GridColumn column, ColumnSortOrder sortOrder)
    {
      column.SortOrder = sortOrder;
      this.CollectionView?.SortDescriptions.Add(new SortDescription(column.FieldName, sortOrder == ColumnSortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending));
    }

    public void ClearGrouping()
    {
      this.CollectionView?.GroupDescriptions.Clear();
      foreach (GridColumn column in this.Columns)
      {
        column.GroupIndex = -1;
      }
    }

    public void ClearSorting()
    {
      this.CollectionView?.SortDescriptions.Clear();
      foreach (GridColumn column in this.Columns)
      {
        column.SortOrder = ColumnSortOrder.None;
      }
    }

    /// <summary>
    /// The column argument is ignored and the view's whole Filter is dropped, unlike DevExpress,
    /// where only the given column's filter is cleared.
    /// </summary>
    public void ClearColumnFilter(GridColumn column)
    {
      if (this.CollectionView != null)
      {
        this.CollectionView.Filter = null;
      }
    }

    public void ExpandAllGroups()
    {
      this.collapsedGroups.Clear();
    }

    /// <summary>
    /// Collapsing here only marks the group handles. With no GroupStyle the DataGrid shows no group
    /// rows, so nothing changes on screen, though VisibleRowCount and GetRowHandleByVisibleIndex
    /// then skip the children. In DevExpress the group rows collapse on screen.
    /// </summary>
    public void CollapseAllGroups()
    {
      this.BuildGroups();
      for (int i = 0; i < this.groups.Count; i++)
      {
        this.collapsedGroups[-(i + 1)] = true;
      }
    }

    internal override int GetRowHandle(object row)
    {
      return row == null ? int.MinValue : this.DataRows.IndexOf(row);
    }

    internal override void FitColumns()
    {
      foreach (DataGridColumn column in this.Grid.Columns)
      {
        column.Width = DataGridLength.Auto;
      }
    }

    protected override void OnItemsSourceChanged()
    {
      this.Grid.ItemsSource = this.ItemsSource;
      this.collapsedGroups.Clear();
    }

    private ColumnBase FindColumn(DataGridColumn column)
    {
      return column == null ? null : this.Columns.FirstOrDefault(c => ReferenceEquals(c, column.GetValue(FrameworkElement.TagProperty)));
    }

    /// <summary>
    /// VisibleIndex, Fixed, SortIndex, ShowInColumnChooser and the best-fit settings are not read
    /// here. Columns show in collection order and none is pinned, unlike DevExpress, where
    /// VisibleIndex orders the columns and Fixed pins them.
    /// </summary>
    private void BuildColumns()
    {
      this.Grid.Columns.Clear();
      foreach (GridColumn column in this.Columns)
      {
        DataGridColumn gridColumn;
        if (column.CellTemplate != null)
        {
          gridColumn = new DataGridTemplateColumn { CellTemplate = column.CellTemplate };
        }
        else
        {
          gridColumn = new DataGridTextColumn { Binding = new Binding(column.FieldName) };
        }
        gridColumn.Header = column.Header;
        gridColumn.HeaderTemplate = column.HeaderTemplate;
        gridColumn.IsReadOnly = column.ReadOnly || column.AllowEditing == DefaultBoolean.False;
        gridColumn.Visibility = column.Visible ? Visibility.Visible : Visibility.Collapsed;
        if (!double.IsNaN(column.Width))
        {
          gridColumn.Width = column.Width;
        }
        gridColumn.SetValue(FrameworkElement.TagProperty, column);
        this.Grid.Columns.Add(gridColumn);
      }
    }

    // The groups of the collection view, depth first; group i has the handle -(i + 1).
    private void BuildGroups()
    {
      this.groups = new List<object>();
      ICollectionView cv = this.CollectionView;
      if (cv?.Groups != null)
      {
        foreach (object group in cv.Groups)
        {
          this.AddGroup(group);
        }
      }
    }

    private void AddGroup(object group)
    {
      this.groups.Add(group);
      var viewGroup = (CollectionViewGroup)group;
      if (!viewGroup.IsBottomLevel)
      {
        foreach (object child in viewGroup.Items)
        {
          this.AddGroup(child);
        }
      }
    }

    private object GroupOf(int rowHandle)
    {
      if (this.IsGroupRowHandle(rowHandle))
      {
        return this.groups[-rowHandle - 1];
      }
      object row = this.GetRow(rowHandle);
      return this.groups.FirstOrDefault(g => ((CollectionViewGroup)g).IsBottomLevel && ((CollectionViewGroup)g).Items.Contains(row));
    }

    private List<int> ChildHandles(int groupRowHandle)
    {
      this.BuildGroups();
      var group = (CollectionViewGroup)this.groups[-groupRowHandle - 1];
      List<object> rows = this.DataRows;
      return group.Items.Select(item => group.IsBottomLevel ? rows.IndexOf(item) : -(this.groups.IndexOf(item) + 1)).ToList();
    }

    private List<int> VisibleHandles()
    {
      this.BuildGroups();
      ICollectionView cv = this.CollectionView;
      var handles = new List<int>();
      if (cv?.Groups == null)
      {
        handles.AddRange(Enumerable.Range(0, this.DataRows.Count));
        return handles;
      }
      foreach (object group in cv.Groups)
      {
        this.AddVisible(-(this.groups.IndexOf(group) + 1), handles);
      }
      return handles;
    }

    private void AddVisible(int groupHandle, List<int> handles)
    {
      handles.Add(groupHandle);
      if (this.IsGroupRowExpanded(groupHandle))
      {
        foreach (int child in this.ChildHandles(groupHandle))
        {
          if (this.IsGroupRowHandle(child))
          {
            this.AddVisible(child, handles);
          }
          else
          {
            handles.Add(child);
          }
        }
      }
    }
  }
}
