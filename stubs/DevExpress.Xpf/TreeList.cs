// Stand-in for DevExpress WPF's tree list (not served here): TreeListControl on WPF's TreeView; the tree is
// built from the flat items by the view's KeyFieldName and ParentFieldName.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
  public class TreeListColumn : ColumnBase { }

  public class TreeListColumnCollection : ObservableCollection<TreeListColumn> { }

  public class TreeListNode
  {
    public object Content { get; internal set; }
    public TreeListNode ParentNode { get; internal set; }
    public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();
    public bool IsExpanded { get; set; }
  }

  public class TreeListView : DataViewBase
  {
    public string KeyFieldName { get; set; }
    public string ParentFieldName { get; set; }

    /// <summary>
    /// The TreeView takes no cell edits, so this stub never raises ShowingEditor, CellValueChanging
    /// or CellValueChanged, unlike DevExpress, whose tree list edits cells and raises them.
    /// </summary>
    public event TreeListCellValueChangedEventHandler CellValueChanging;
    public event TreeListCellValueChangedEventHandler CellValueChanged;
    public event TreeListShowingEditorEventHandler ShowingEditor;
    public event FocusedRowChangedEventHandler FocusedRowChanged;

    public TreeListNode FocusedNode
    {
      get { return (this.DataControl as TreeListControl)?.FocusedNode; }
    }

    public void ExpandAllNodes()
    {
      (this.DataControl as TreeListControl)?.SetExpanded(true);
    }

    public void CollapseAllNodes()
    {
      (this.DataControl as TreeListControl)?.SetExpanded(false);
    }

    internal void RaiseFocusedRowChanged(object oldRow, object newRow)
    {
      this.FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs { OldRow = oldRow, NewRow = newRow });
    }

    internal override bool RaiseShowingEditor(ColumnBase column, object row)
    {
      var args = new TreeListShowingEditorEventArgs { Column = column, Row = row };
      this.ShowingEditor?.Invoke(this, args);
      return !args.Cancel;
    }

    internal override void RaiseCellValueChanging(ColumnBase column, object row, object oldValue, object value)
    {
      this.CellValueChanging?.Invoke(this, new TreeListCellValueChangedEventArgs { Column = column, Row = row, OldValue = oldValue, Value = value });
    }

    internal override void RaiseCellValueChanged(ColumnBase column, object row, object oldValue, object value)
    {
      this.CellValueChanged?.Invoke(this, new TreeListCellValueChangedEventArgs { Column = column, Row = row, OldValue = oldValue, Value = value });
    }
  }

  /// <summary>A tree list on WPF's TreeView: each node shows the values of its visible columns.</summary>
  public class TreeListControl : DataControlBase
  {
    private readonly TreeView tree = new TreeView();
    private TreeListView view;
    private List<TreeListNode> nodes = new List<TreeListNode>();
    private string sortField;

    public TreeListControl()
    {
      this.Content = this.tree;
      this.Columns = new TreeListColumnCollection();
      this.tree.SelectedItemChanged += (s, e) =>
        this.view?.RaiseFocusedRowChanged(((e.OldValue as TreeViewItem)?.Tag as TreeListNode)?.Content, this.CurrentItem);
    }

    public TreeListColumnCollection Columns { get; }

    public TreeListView View
    {
      get { return this.view; }
      // The hierarchy is built from KeyFieldName and ParentFieldName only when ItemsSource changes
      // or on RefreshData or SortBy. A view set after the items therefore leaves a flat list until
      // one of these runs, whereas DevExpress builds the hierarchy in either order.
      set { this.view = value; this.AttachView(value); }
    }

    internal TreeListNode FocusedNode
    {
      get { return (this.tree.SelectedItem as TreeViewItem)?.Tag as TreeListNode; }
    }

    public override object CurrentItem
    {
      get { return this.FocusedNode?.Content; }
      set { this.Select(this.tree.Items, value); }
    }

    public override ColumnBase CurrentColumn
    {
      // While a node is focused this is always the first visible column, unlike DevExpress, where
      // it is the column of the focused cell.
      get { return this.FocusedNode == null ? null : this.Columns.FirstOrDefault(c => c.Visible); }
    }

    internal override IEnumerable<ColumnBase> AllColumns
    {
      get { return this.Columns; }
    }

    public void RefreshData()
    {
      this.Build();
    }

    public void SortBy(string fieldName)
    {
      this.sortField = fieldName;
      this.Build();
    }

    internal void SetExpanded(bool expanded)
    {
      foreach (TreeViewItem item in this.AllItems(this.tree.Items))
      {
        item.IsExpanded = expanded;
        ((TreeListNode)item.Tag).IsExpanded = expanded;
      }
    }

    internal override int GetRowHandle(object row)
    {
      List<object> rows = this.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
      return row == null ? int.MinValue : rows.IndexOf(row);
    }

    /// <summary>
    /// Does nothing in this stub, so BestFitColumns leaves the tree list unchanged, unlike
    /// DevExpress, which sizes the columns to their content.
    /// </summary>
    internal override void FitColumns()
    {
    }

    protected override void OnItemsSourceChanged()
    {
      this.Build();
    }

    private void Build()
    {
      List<object> rows = this.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
      string key = this.view?.KeyFieldName;
      string parent = this.view?.ParentFieldName;
      var byKey = new Dictionary<object, TreeListNode>();
      var all = rows.Select(r => new TreeListNode { Content = r }).ToList();
      foreach (TreeListNode node in all)
      {
        object id = Field(node.Content, key);
        if (id != null && !byKey.ContainsKey(id))
        {
          byKey[id] = node;
        }
      }
      this.nodes = new List<TreeListNode>();
      foreach (TreeListNode node in all)
      {
        object parentId = Field(node.Content, parent);
        if (parentId != null && byKey.TryGetValue(parentId, out TreeListNode parentNode) && parentNode != node)
        {
          node.ParentNode = parentNode;
          parentNode.Nodes.Add(node);
        }
        else
        {
          this.nodes.Add(node);
        }
      }
      this.tree.Items.Clear();
      foreach (TreeListNode node in this.Sorted(this.nodes))
      {
        this.tree.Items.Add(this.CreateItem(node));
      }
    }

    private IEnumerable<TreeListNode> Sorted(IEnumerable<TreeListNode> list)
    {
      return this.sortField == null ? list : list.OrderBy(n => Convert.ToString(Field(n.Content, this.sortField)), StringComparer.CurrentCulture);
    }

    private TreeViewItem CreateItem(TreeListNode node)
    {
      string text = string.Join("  |  ", this.Columns.Where(c => c.Visible).Select(c => Convert.ToString(c.GetValue(node.Content))));
      var item = new TreeViewItem { Header = text, Tag = node, IsExpanded = node.IsExpanded };
      foreach (TreeListNode child in this.Sorted(node.Nodes))
      {
        item.Items.Add(this.CreateItem(child));
      }
      return item;
    }

    private IEnumerable<TreeViewItem> AllItems(ItemCollection items)
    {
      foreach (TreeViewItem item in items)
      {
        yield return item;
        foreach (TreeViewItem child in this.AllItems(item.Items))
        {
          yield return child;
        }
      }
    }

    private void Select(ItemCollection items, object row)
    {
      foreach (TreeViewItem item in this.AllItems(items))
      {
        item.IsSelected = row != null && ReferenceEquals(((TreeListNode)item.Tag).Content, row);
      }
    }

    private static object Field(object row, string fieldName)
    {
      var property = row == null || string.IsNullOrEmpty(fieldName) ? null : TypeDescriptor.GetProperties(row)[fieldName];
      return property?.GetValue(row);
    }
  }
}

namespace DevExpress.Xpf.Grid.TreeList
{
  public class TreeListCellValueChangedEventArgs : CellValueChangedEventArgs { }

  public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);

  public class TreeListShowingEditorEventArgs : ShowingEditorEventArgs { }

  public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);
}
