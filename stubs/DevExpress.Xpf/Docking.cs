// Stand-in for DevExpress WPF docking (not served here), on plain WPF: the layout manager is a
// dock panel of layout panels; closing a panel hides it and keeps it in ClosedPanels, restoring
// shows it again, and focus in a panel activates it. The layout saved is the list of closed panels.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
  /// <summary>A dockable item: a headered content control.</summary>
  public class BaseLayoutItem : HeaderedContentControl
  {
    public string Caption
    {
      get { return this.Header as string; }
      set { this.Header = value; }
    }
  }

  public class LayoutPanel : BaseLayoutItem
  {
  }

  /// <summary>Closes, restores and activates the items of one layout manager.</summary>
  public class DockController
  {
    private readonly DockLayoutManager manager;

    internal DockController(DockLayoutManager manager)
    {
      this.manager = manager;
    }

    public bool Close(BaseLayoutItem item)
    {
      if (item == null || this.manager.ClosedPanels.Contains(item))
      {
        return false;
      }
      // Unlike DevExpress, which takes a closed panel out of its layout group, this stub only
      // collapses the panel and leaves it in place in the tree.
      item.Visibility = Visibility.Collapsed;
      this.manager.ClosedPanels.Add(item);
      this.manager.RaiseClosed(item);
      return true;
    }

    public bool Restore(BaseLayoutItem item)
    {
      if (item == null || !this.manager.ClosedPanels.Remove(item))
      {
        return false;
      }
      item.Visibility = Visibility.Visible;
      this.manager.RaiseRestored(item);
      return true;
    }

    public void Activate(BaseLayoutItem item)
    {
      this.manager.Activate(item);
    }
  }

  public class DockLayoutManager : DockPanel
  {
    public DockLayoutManager()
    {
      this.ClosedPanels = new ObservableCollection<BaseLayoutItem>();
      this.DockController = new DockController(this);
      this.AddHandler(Keyboard.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(this.OnItemFocused), true);
    }

    public event DockItemActivatedEventHandler DockItemActivated;

    public event DockItemClosedEventHandler DockItemClosed;

    public event ItemEventHandler DockItemRestored;

    public ObservableCollection<BaseLayoutItem> ClosedPanels { get; private set; }

    public DockController DockController { get; private set; }

    public BaseLayoutItem ActiveDockItem { get; private set; }

    /// <summary>Writes the names of the closed panels.</summary>
    public void SaveLayoutToXml(string path)
    {
      // Only the names of the closed panels are written here, while the DevExpress SaveLayoutToXml
      // saves the whole layout, with where and how each item is docked.
      new XElement("Layout", this.ClosedPanels.Select(item => new XElement("Closed", item.Name))).Save(path);
    }

    /// <summary>Closes the panels that the file names, restores the others.</summary>
    public void RestoreLayoutFromXml(string path)
    {
      var closed = XElement.Load(path).Elements("Closed").Select(element => element.Value).ToList();
      // Only the manager's direct logical children are closed or restored here, matched by Name,
      // while DevExpress also puts each named item back where the saved layout docked it.
      foreach (BaseLayoutItem item in LogicalTreeHelper.GetChildren(this).OfType<BaseLayoutItem>().ToList())
      {
        if (closed.Contains(item.Name))
        {
          this.DockController.Close(item);
        }
        else
        {
          this.DockController.Restore(item);
        }
      }
    }

    internal void Activate(BaseLayoutItem item)
    {
      if (item == this.ActiveDockItem)
      {
        return;
      }
      BaseLayoutItem old = this.ActiveDockItem;
      this.ActiveDockItem = item;
      if (this.DockItemActivated != null)
      {
        this.DockItemActivated(this, new DockItemActivatedEventArgs(item, old));
      }
    }

    internal void RaiseClosed(BaseLayoutItem item)
    {
      if (this.DockItemClosed != null)
      {
        this.DockItemClosed(this, new DockItemClosedEventArgs(item));
      }
    }

    internal void RaiseRestored(BaseLayoutItem item)
    {
      if (this.DockItemRestored != null)
      {
        this.DockItemRestored(this, new ItemEventArgs(item));
      }
    }

    private void OnItemFocused(object sender, KeyboardFocusChangedEventArgs e)
    {
      DependencyObject element = e.NewFocus as DependencyObject;
      while (element != null && !(element is BaseLayoutItem))
      {
        element = LogicalTreeHelper.GetParent(element) ?? System.Windows.Media.VisualTreeHelper.GetParent(element);
      }
      if (element != null)
      {
        this.Activate((BaseLayoutItem)element);
      }
    }
  }
}

namespace DevExpress.Xpf.Docking.Base
{
  using DevExpress.Xpf.Docking;

  public class ItemEventArgs : EventArgs
  {
    public ItemEventArgs(BaseLayoutItem item)
    {
      this.Item = item;
    }

    public BaseLayoutItem Item { get; private set; }
  }

  public class DockItemClosedEventArgs : ItemEventArgs
  {
    public DockItemClosedEventArgs(BaseLayoutItem item) : base(item) { }
  }

  public class DockItemActivatedEventArgs : ItemEventArgs
  {
    public DockItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem) : base(item)
    {
      this.OldItem = oldItem;
    }

    public BaseLayoutItem OldItem { get; private set; }
  }

  public delegate void ItemEventHandler(object sender, ItemEventArgs e);

  public delegate void DockItemClosedEventHandler(object sender, DockItemClosedEventArgs e);

  public delegate void DockItemActivatedEventHandler(object sender, DockItemActivatedEventArgs e);
}
