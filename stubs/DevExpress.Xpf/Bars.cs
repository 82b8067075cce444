// Stand-in for DevExpress WPF bars and ribbon (not served here), on plain WPF: a bar (a ribbon
// page group) lists its items, each shown by the control that BarItemLinkControlCreator makes for
// the item's link (a button running the item's command), and the backstage view opens and closes
// over the ribbon.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Bars
{
  /// <summary>A command item of a bar or ribbon page group; the bar shows it through its link's control.</summary>
  public abstract class BarItem : FrameworkContentElement
  {
    public static readonly DependencyProperty ContentProperty =
      DependencyProperty.Register("Content", typeof(object), typeof(BarItem), new PropertyMetadata(null));

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.Register("Command", typeof(ICommand), typeof(BarItem), new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.Register("CommandParameter", typeof(object), typeof(BarItem), new PropertyMetadata(null));

    private BarItemLink link;

    public object Content
    {
      get { return this.GetValue(ContentProperty); }
      set { this.SetValue(ContentProperty, value); }
    }

    public ICommand Command
    {
      get { return (ICommand)this.GetValue(CommandProperty); }
      set { this.SetValue(CommandProperty, value); }
    }

    public object CommandParameter
    {
      get { return this.GetValue(CommandParameterProperty); }
      set { this.SetValue(CommandParameterProperty, value); }
    }

    /// <summary>The item's link, made once.</summary>
    public BarItemLink Link
    {
      get { return this.link ?? (this.link = this.CreateLink()); }
    }

    protected abstract BarItemLink CreateLink();

    internal abstract BarItemLinkControl CreateDefaultLinkControl();
  }

  public class BarButtonItem : BarItem
  {
    protected override BarItemLink CreateLink() { return new BarButtonItemLink(this); }

    internal override BarItemLinkControl CreateDefaultLinkControl() { return new BarButtonItemLinkControl((BarButtonItemLink)this.Link); }
  }

  public class BarSplitButtonItem : BarItem
  {
    protected override BarItemLink CreateLink() { return new BarSplitButtonItemLink(this); }

    internal override BarItemLinkControl CreateDefaultLinkControl() { return new BarSplitButtonItemLinkControl((BarSplitButtonItemLink)this.Link); }
  }

  public class BarCheckItem : BarItem
  {
    public static readonly DependencyProperty IsCheckedProperty =
      DependencyProperty.Register("IsChecked", typeof(bool), typeof(BarCheckItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public bool IsChecked
    {
      get { return (bool)this.GetValue(IsCheckedProperty); }
      set { this.SetValue(IsCheckedProperty, value); }
    }

    protected override BarItemLink CreateLink() { return new BarCheckItemLink(this); }

    internal override BarItemLinkControl CreateDefaultLinkControl() { return new BarCheckItemLinkControl((BarCheckItemLink)this.Link); }
  }

  /// <summary>The place of an item in a bar; it carries the item's name and its key tip.</summary>
  public class BarItemLink
  {
    public static readonly DependencyProperty KeyTipProperty =
      DependencyProperty.RegisterAttached("KeyTip", typeof(string), typeof(BarItemLink), new PropertyMetadata(null));

    public BarItemLink(BarItem item)
    {
      this.Item = item;
    }

    public BarItem Item { get; private set; }

    public string Name
    {
      get { return this.Item.Name; }
    }

    /// <summary>The key that selects the item while the key tips show.</summary>
    public string KeyTip
    {
      get { return (string)this.Item.GetValue(KeyTipProperty); }
      set { this.Item.SetValue(KeyTipProperty, value); }
    }
  }

  public class BarButtonItemLink : BarItemLink
  {
    public BarButtonItemLink(BarItem item) : base(item) { }
  }

  public class BarSplitButtonItemLink : BarItemLink
  {
    public BarSplitButtonItemLink(BarItem item) : base(item) { }
  }

  public class BarCheckItemLink : BarItemLink
  {
    public BarCheckItemLink(BarItem item) : base(item) { }
  }

  /// <summary>The control that shows a link: a button with its item's content and command.</summary>
  public class BarItemLinkControl : Button
  {
    public BarItemLinkControl(BarItemLink link)
    {
      this.Link = link;
      this.Content = link.Item.Content;
      this.Command = link.Item.Command;
      this.CommandParameter = link.Item.CommandParameter;
    }

    public BarItemLink Link { get; private set; }

    /// <summary>The item that the link shows.</summary>
    public BarItem ButtonItem
    {
      get { return this.Link.Item; }
    }
  }

  public class BarButtonItemLinkControl : BarItemLinkControl
  {
    public BarButtonItemLinkControl(BarButtonItemLink link) : base(link) { }
  }

  public class BarSplitButtonItemLinkControl : BarItemLinkControl
  {
    public BarSplitButtonItemLinkControl(BarSplitButtonItemLink link) : base(link) { }
  }

  public class BarCheckItemLinkControl : BarItemLinkControl
  {
    public BarCheckItemLinkControl(BarCheckItemLink link) : base(link) { }

    /// <summary>A click toggles the item before its command runs.</summary>
    protected override void OnClick()
    {
      BarCheckItem item = (BarCheckItem)this.ButtonItem;
      item.IsChecked = !item.IsChecked;
      base.OnClick();
    }
  }

  /// <summary>Makes the control of a link by the link's type (registered makers first).</summary>
  public class BarItemLinkControlCreator
  {
    private static readonly BarItemLinkControlCreator defaultCreator = new BarItemLinkControlCreator();
    private readonly Dictionary<Type, Func<BarItemLink, object>> creators = new Dictionary<Type, Func<BarItemLink, object>>();

    public static BarItemLinkControlCreator Default
    {
      get { return defaultCreator; }
    }

    public void RegisterObject(Type linkType, Type controlType, Func<BarItemLink, object> create)
    {
      this.creators[linkType] = create;
    }

    public object Create(BarItemLink link)
    {
      Func<BarItemLink, object> create;
      return this.creators.TryGetValue(link.GetType(), out create) ? create(link) : link.Item.CreateDefaultLinkControl();
    }
  }

  /// <summary>A bar: its items in a row, each shown by its link's control.</summary>
  public class Bar : ItemsControl
  {
    public Bar()
    {
      var panel = new FrameworkElementFactory(typeof(StackPanel));
      panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      this.ItemsPanel = new ItemsPanelTemplate(panel);
    }

    public IEnumerable<BarItemLink> ItemLinks
    {
      get { return this.Items.OfType<BarItem>().Select(item => item.Link).ToList(); }
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return !(item is BarItem);
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new ContentPresenter();
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      BarItem barItem = item as BarItem;
      ContentPresenter presenter = element as ContentPresenter;
      if (barItem != null && presenter != null)
      {
        presenter.Content = BarItemLinkControlCreator.Default.Create(barItem.Link);
        return;
      }
      base.PrepareContainerForItemOverride(element, item);
    }
  }
}

namespace DevExpress.Xpf.Ribbon
{
  using DevExpress.Xpf.Bars;

  /// <summary>A group of items on a ribbon page, shown under its caption.</summary>
  public class RibbonPageGroup : Bar
  {
    public string Caption { get; set; }
  }

  /// <summary>A ribbon page: its groups in a row.</summary>
  public class RibbonPage : StackPanel
  {
    public RibbonPage()
    {
      this.Orientation = Orientation.Horizontal;
    }

    public string Caption { get; set; }
  }

  /// <summary>The ribbon: its pages and, while open, its backstage view.</summary>
  public class RibbonControl : DockPanel
  {
    public event EventHandler BackstageOpened;

    public event EventHandler BackstageClosed;

    internal void OnBackstage(bool opened)
    {
      EventHandler handler = opened ? this.BackstageOpened : this.BackstageClosed;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
  }

  /// <summary>The ribbon's backstage view: a content control that opens over the window's work area.</summary>
  public class BackstageViewControl : ContentControl
  {
    public BackstageViewControl()
    {
      this.Visibility = Visibility.Collapsed;
    }

    public bool IsOpen
    {
      get { return this.Visibility == Visibility.Visible; }
    }

    public void Open()
    {
      this.SetOpen(true);
    }

    public void Close()
    {
      this.SetOpen(false);
    }

    private void SetOpen(bool open)
    {
      if (open == this.IsOpen)
      {
        return;
      }
      this.Visibility = open ? Visibility.Visible : Visibility.Collapsed;
      DependencyObject parent = this.Parent;
      while (parent != null && !(parent is RibbonControl))
      {
        parent = LogicalTreeHelper.GetParent(parent);
      }
      RibbonControl ribbon = parent as RibbonControl;
      if (ribbon != null)
      {
        ribbon.OnBackstage(open);
      }
    }
  }
}
