/*
 * Extends the WPF tree so that the root and every nested item generate TreeListViewItem
 * containers, which work out their nesting depth on first request. The root also holds a
 * GridViewColumnCollection that is created on first access.
 */
using System.Windows.Controls;


namespace torneTec.PlatformManagement.BasicControls
{
  public class TreeListView : TreeView
  {
    public TreeListView()
    {
    }

    GridViewColumnCollection _columns;

    protected override System.Windows.DependencyObject GetContainerForItemOverride()
    {
      return new TreeListViewItem();
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is TreeListViewItem;
    }

    public GridViewColumnCollection Columns
    {
      get
      {
        if (this._columns == null)
        {
          this._columns = new GridViewColumnCollection();
        }
        return this._columns;
      }
    }
  }

  public class TreeListViewItem : TreeViewItem
  {
    protected override System.Windows.DependencyObject GetContainerForItemOverride()
    {
      return new TreeListViewItem();
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is TreeListViewItem;
    }

    private int level = -1;

    public int Level
    {
      get
      {
        if (this.level == -1)
        {
          TreeListViewItem parent = ItemsControlFromItemContainer(this) as TreeListViewItem;
          // Level is cached after the first read. An item owned directly by the TreeListView
          // rather than by another item gets 0, its child gets 1 and a grandchild gets 2.
          this.level = (parent != null) ? parent.Level + 1 : 0;
        }
        return level;
      }
    }
  }
}
