// Stand-in for DevExpress WPF bars and ribbon (not served here), on plain WPF: a bar item is a
// button, a page group lists its items and hands out one link per item, the link controls show a
// link's item, and the backstage view opens and closes over the ribbon.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
  /// <summary>A command item of a bar or ribbon page group.</summary>
  public abstract class BarItem : Button
  {
    private BarItemLink link;

    /// <summary>The item's link, made once.</summary>
    public BarItemLink Link
    {
      get { return this.link ?? (this.link = this.CreateLink()); }
    }

    protected abstract BarItemLink CreateLink();
  }

  public class BarButtonItem : BarItem
  {
    protected override BarItemLink CreateLink() { return new BarButtonItemLink(this); }
  }

  public class BarSplitButtonItem : BarItem
  {
    protected override BarItemLink CreateLink() { return new BarSplitButtonItemLink(this); }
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

    protected override void OnClick()
    {
      this.IsChecked = !this.IsChecked;
      base.OnClick();
    }

    protected override BarItemLink CreateLink() { return new BarCheckItemLink(this); }
  }

  /// <summary>The place of an item in a bar; it carries the item's name and its key tip.</summary>
  public class BarItemLink
  {
    public BarItemLink(BarItem item)
    {
      this.Item = item;
    }

    public BarItem Item { get; private set; }

    public string Name
    {
      get { return this.Item.Name; }
    }

    /// <summary>The key that selects the item while the key tips show (its access key here).</summary>
    public string KeyTip
    {
      get { return (string)this.Item.GetValue(KeyTipProperty); }
      set { this.Item.SetValue(KeyTipProperty, value); }
    }

    public static readonly DependencyProperty KeyTipProperty =
      DependencyProperty.RegisterAttached("KeyTip", typeof(string), typeof(BarItemLink), new PropertyMetadata(null));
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

  /// <summary>The control that shows a link: a content control holding the link's item's content.</summary>
  public class BarItemLinkControl : ContentControl
  {
    public BarItemLinkControl(BarItemLink link)
    {
      this.Link = link;
      this.Content = link.Item.Content;
    }

    public BarItemLink Link { get; private set; }
  }

  public class BarButtonItemLinkControl : BarItemLinkControl
  {
    public BarButtonItemLinkControl(BarButtonItemLink link) : base(link) { }

    public BarItem ButtonItem
    {
      get { return this.Link.Item; }
    }
  }

  public class BarSplitButtonItemLinkControl : BarButtonItemLinkControl
  {
    public BarSplitButtonItemLinkControl(BarSplitButtonItemLink link) : base(new BarButtonItemLink(link.Item)) { }
  }

  public class BarCheckItemLinkControl : BarButtonItemLinkControl
  {
    public BarCheckItemLinkControl(BarCheckItemLink link) : base(new BarButtonItemLink(link.Item)) { }
  }

  /// <summary>Makes the control of a link, by the link's type.</summary>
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
      return this.creators.TryGetValue(link.GetType(), out create) ? create(link) : null;
    }
  }

  /// <summary>A bar: its items in a row.</summary>
  [ContentProperty("Children")]
  public class Bar : StackPanel
  {
    public Bar()
    {
      this.Orientation = Orientation.Horizontal;
    }

    public IEnumerable<BarItemLink> ItemLinks
    {
      get { return this.Children.OfType<BarItem>().Select(item => item.Link).ToList(); }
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
