// Stand-in for the DevExpress WinForms utility, look-and-feel, menu, printing, rich-edit and grid
// namespaces that part 057 calls; written from its callers, doing the work with plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public enum DefaultBoolean { Default, True, False }
  public enum HorzAlignment { Default, Near, Center, Far }

  public class AppearanceOptions
  {
    public bool UseBackColor { get; set; }
    public bool UseForeColor { get; set; }
    public bool UseFont { get; set; }
  }

  public class AppearanceObject
  {
    public Color BackColor { get; set; }
    public Color BackColor2 { get; set; }
    public Color BorderColor { get; set; }
    public Color ForeColor { get; set; }
    public Font Font { get; set; }
    public Image Image { get; set; }
    public AppearanceOptions Options { get; } = new AppearanceOptions();
  }

  public class DXMouseEventArgs : MouseEventArgs
  {
    public DXMouseEventArgs(MouseButtons b, int clicks, int x, int y, int delta) : base(b, clicks, x, y, delta) { }
    public bool Handled { get; set; }
    public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
    {
      return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
  }

  public class ImageCollection
  {
    public List<Image> Images { get; } = new List<Image>();
  }

  public class SharedImageCollection : Component
  {
    public ImageCollection ImageSource { get; } = new ImageCollection();
  }

  public class ToolTipControlInfo
  {
    public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
    public object Object { get; set; }
    public string Text { get; set; }
  }

  public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
  {
    public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point p) { SelectedControl = control; ControlMousePosition = p; }
    public Control SelectedControl { get; }
    public Point ControlMousePosition { get; }
    public ToolTipControlInfo Info { get; set; }
  }

  public class ToolTipControllerShowEventArgs : EventArgs
  {
    public string ToolTip { get; set; }
  }

  public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
  public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

  /// <summary>Shows hints through a WinForms ToolTip; the control asks it on mouse moves.</summary>
  public class ToolTipController : Component
  {
    readonly ToolTip toolTip = new ToolTip();
    object lastObject;
    public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
    public event ToolTipControllerBeforeShowEventHandler BeforeShow;

    public void HideHint()
    {
      lastObject = null;
      foreach (var c in shownOn) toolTip.Hide(c);
      shownOn.Clear();
    }
    readonly List<Control> shownOn = new List<Control>();

    public void ShowHint(string text) { ShowHint(text, Control.MousePosition); }

    public void ShowHint(string text, Point screenPoint)
    {
      var c = Form.ActiveForm;
      if (c == null || string.IsNullOrEmpty(text)) return;
      toolTip.Show(text, c, c.PointToClient(screenPoint));
      shownOn.Add(c);
    }

    /// <summary>Called by the control on a mouse move: asks for the object under the mouse and shows its text.</summary>
    public void ProcessMouseMove(Control control, Point p)
    {
      var h = GetActiveObjectInfo;
      if (h == null) return;
      var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, p);
      h(this, e);
      if (e.Info == null) { if (lastObject != null) HideHint(); return; }
      if (Equals(e.Info.Object, lastObject)) return;
      lastObject = e.Info.Object;
      var s = new ToolTipControllerShowEventArgs { ToolTip = e.Info.Text };
      BeforeShow?.Invoke(this, s);
      if (string.IsNullOrEmpty(s.ToolTip)) return;
      toolTip.Show(s.ToolTip, control, p.X + 12, p.Y + 16, 5000);
      shownOn.Add(control);
    }
  }
}

namespace DevExpress.Utils.Menu
{
  public class DXMenuItem
  {
    public DXMenuItem() { }
    public DXMenuItem(string caption) { Caption = caption; }
    public DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }
    public string Caption { get; set; }
    public bool BeginGroup { get; set; }
    public bool Checked { get; set; }
    public bool Enabled { get; set; } = true;
    public bool Visible { get; set; } = true;
    public Image Image { get; set; }
    public Image ImageDisabled { get; set; }
    public Image LargeImage { get; set; }
    public Image LargeImageDisabled { get; set; }
    public object Tag { get; set; }
    public event EventHandler Click;
    public void GenerateClickEvent() { Click?.Invoke(this, EventArgs.Empty); }

    internal virtual ToolStripItem ToToolStripItem()
    {
      var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = Tag, Checked = Checked };
      t.Click += (s, e) => GenerateClickEvent();
      return t;
    }
  }

  public class DXMenuItemCollection : List<DXMenuItem> { }

  public class DXSubMenuItem : DXMenuItem
  {
    public DXSubMenuItem() { }
    public DXSubMenuItem(string caption) : base(caption) { }
    public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

    internal override ToolStripItem ToToolStripItem()
    {
      var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = Tag };
      DXPopupMenu.AddTo(t.DropDownItems, Items);
      return t;
    }
  }

  /// <summary>A DevExpress popup menu; it shows as a ContextMenuStrip.</summary>
  public class DXPopupMenu : DXSubMenuItem
  {
    public DXPopupMenu() { }

    internal static void AddTo(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
    {
      foreach (var i in items)
      {
        if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
        target.Add(i.ToToolStripItem());
      }
    }

    public ContextMenuStrip ToContextMenuStrip()
    {
      var cm = new ContextMenuStrip();
      AddTo(cm.Items, Items);
      return cm;
    }

    public void ShowPopup(Control control, Point p) { ToContextMenuStrip().Show(control, p); }
  }
}

namespace DevExpress.LookAndFeel
{
  public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }
  public enum ActiveLookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

  public class UserLookAndFeel
  {
    public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
    public bool UseWindowsXPTheme { get; set; }
    public string SkinName { get; set; } = "DevExpress Style";
    public bool UseDefaultLookAndFeel { get; set; } = true;
    public ActiveLookAndFeelStyle ActiveStyle { get { return UseWindowsXPTheme ? ActiveLookAndFeelStyle.WindowsXP : (ActiveLookAndFeelStyle)Style; } }
    public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel)
    {
      Style = style; UseWindowsXPTheme = useWindowsXPTheme; UseDefaultLookAndFeel = useDefaultLookAndFeel;
    }
    /// <summary>
    /// Style and skin settings are only stored in this stub; unlike DevExpress, changing them
    /// repaints nothing.
    /// </summary>
    public void SetSkinStyle(string skinName) { SkinName = skinName; Style = LookAndFeelStyle.Skin; }
  }
}

namespace DevExpress.XtraGrid
{
  public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}

namespace DevExpress.XtraPrinting
{
  public interface IPrintable { void PrintTo(System.Drawing.Printing.PrintPageEventArgs e, ref int row); }

  /// <summary>
  /// Builds a print document of a printable control and shows its pages in a preview window.
  /// The pages are drawn into images here (Mono's PrintPreviewDialog needs an installed printer);
  /// Document prints them on a real printer.
  /// </summary>
  public class ComponentPrinterDynamic : IDisposable
  {
    readonly IPrintable component;
    System.Drawing.Printing.PrintDocument document;
    readonly List<Bitmap> pages = new List<Bitmap>();

    /// <summary>
    /// The component is kept only if it implements this stub's IPrintable, which has just PrintTo,
    /// unlike the DevExpress interface of that name; any other component gives a null here, so
    /// CreateDocument draws no pages.
    /// </summary>
    public ComponentPrinterDynamic(IComponent component) { this.component = component as IPrintable; }

    public System.Drawing.Printing.PrintDocument Document { get { return document; } }

    /// <summary>The pages of the last CreateDocument (A4 at 100 dpi, 1 inch margins).</summary>
    public IList<Bitmap> Pages { get { return pages; } }

    public void CreateDocument()
    {
      document = new System.Drawing.Printing.PrintDocument();
      int row = 0;
      document.BeginPrint += (s, e) => row = 0;
      document.PrintPage += (s, e) => { if (component != null) component.PrintTo(e, ref row); };
      pages.Clear();
      int r = 0;
      bool more = component != null;
      // Page drawing stops at 100 pages here even if the component reports more; DevExpress sets
      // no such limit.
      while (more && pages.Count < 100)
      {
        var b = new Bitmap(827, 1169);
        using (var g = Graphics.FromImage(b))
        {
          g.Clear(Color.White);
          var e = new System.Drawing.Printing.PrintPageEventArgs(g, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), null);
          component.PrintTo(e, ref r);
          more = e.HasMorePages;
        }
        pages.Add(b);
      }
    }

    public void ShowPreview()
    {
      ShowPreview(null);
    }

    /// <summary>Shows the pages in a preview window (not modal, so a script goes on).</summary>
    public void ShowPreview(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
    {
      if (document == null) CreateDocument();
      var f = new Form { Text = "Print Preview (" + pages.Count + (pages.Count == 1 ? " page)" : " pages)"), Size = new Size(520, 700), StartPosition = FormStartPosition.CenterScreen };
      var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
      foreach (var p in pages)
        panel.Controls.Add(new PictureBox { Image = p, SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(460, 652), Margin = new Padding(10), BorderStyle = BorderStyle.FixedSingle });
      f.Controls.Add(panel);
      Preview = f;
      f.Show();
    }

    public Form Preview { get; private set; }

    public void Dispose() { document?.Dispose(); }
  }
}

namespace DevExpress.XtraRichEdit
{
  public enum RichEditViewType { Simple, Draft, PrintLayout }
  public enum DocumentCapability { Default, Disabled, Enabled, Hidden }

  public class HyperlinkInfo { public string NavigateUri { get; set; } }
  public class HyperlinkClickEventArgs : EventArgs
  {
    public HyperlinkInfo Hyperlink { get; } = new HyperlinkInfo();
    public bool Handled { get; set; }
  }
  public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

  public class RichEditBehaviorOptions { public DocumentCapability Copy { get; set; } public DocumentCapability ShowPopupMenu { get; set; } }
  public class RichEditHyperlinkOptions { public Keys ModifierKeys { get; set; } = Keys.Control; public bool ShowToolTip { get; set; } }
  public class RichEditControlOptions
  {
    public RichEditBehaviorOptions Behavior { get; } = new RichEditBehaviorOptions();
    public RichEditHyperlinkOptions Hyperlinks { get; } = new RichEditHyperlinkOptions();
  }
  public class SimpleView { internal RichEditControl Owner; public Color BackColor { get { return Owner.BackColor; } set { Owner.BackColor = value; } } }
  public class RichEditViews { public SimpleView SimpleView { get; } = new SimpleView(); }

  /// <summary>The rich edit control as a RichTextBox: RTF as is; HTML and WordML give their text.</summary>
  public class RichEditControl : RichTextBox
  {
    readonly RichEditViews views = new RichEditViews();
    public RichEditControl()
    {
      views.SimpleView.Owner = this;
      Document = new API.Native.Document(this);
      TextChanged += (s, e) => ContentChanged?.Invoke(this, EventArgs.Empty);
      // Any click on a link raises HyperlinkClick here: Options.Hyperlinks.ModifierKeys is ignored
      // and Handled is never read, so the stub opens nothing itself. The DevExpress control waits
      // for the modifier key (Ctrl by default) and follows the link when no handler sets Handled.
      LinkClicked += (s, e) =>
      {
        var a = new HyperlinkClickEventArgs();
        a.Hyperlink.NavigateUri = e.LinkText;
        HyperlinkClick?.Invoke(this, a);
      };
    }
    public RichEditViewType ActiveViewType { get; set; } = RichEditViewType.PrintLayout;
    public RichEditViews Views { get { return views; } }
    /// <summary>
    /// Options, LookAndFeel, ShowCaretInReadOnly and EnableToolTips only store their values in this
    /// stub, while in DevExpress they change the control; for example, Behavior.Copy set to
    /// Disabled blocks copying there but not here.
    /// </summary>
    public RichEditControlOptions Options { get; } = new RichEditControlOptions();
    public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    public bool ShowCaretInReadOnly { get; set; }
    public bool EnableToolTips { get; set; }
    public API.Native.Document Document { get; }
    public event EventHandler ContentChanged;
    public event HyperlinkClickEventHandler HyperlinkClick;
    readonly List<Keys> removedShortcuts = new List<Keys>();
    public void RemoveShortcutKey(Keys key, Keys modifier) { removedShortcuts.Add(key | modifier); }
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      return removedShortcuts.Contains(keyData) || base.ProcessCmdKey(ref msg, keyData);
    }
    public string RtfText { get { return Rtf; } set { Rtf = value; } }
    /// <summary>The text of an HTML document: tags out, entities decoded, block ends as line breaks.</summary>
    public string HtmlText
    {
      // The getter gives plain text rather than HTML markup as the DevExpress property does, so
      // HtmlText read back after a set has lost all tags and formatting.
      get { return Text; }
      set { Text = MarkupToText(value); }
    }
    public string WordMLText
    {
      // As with HtmlText, the getter returns plain text rather than WordML, and the setter keeps
      // only the text.
      get { return Text; }
      set { Text = MarkupToText(value); }
    }
    static string MarkupToText(string markup)
    {
      if (markup == null) return "";
      var s = System.Text.RegularExpressions.Regex.Replace(markup, @"<(script|style|head)[^>]*>.*?</\1>", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      s = System.Text.RegularExpressions.Regex.Replace(s, @"<\s*(br|/p|/div|/li|/tr|/h\d|/w:p)\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
      return System.Net.WebUtility.HtmlDecode(s).Trim();
    }
  }
}

namespace DevExpress.XtraRichEdit.API.Native
{
  public class CharacterProperties { public float? FontSize { get; set; } public string FontName { get; set; } }
  public class ParagraphProperties { public float? FirstLineIndent { get; set; } public float? LineSpacing { get; set; } public float? LineSpacingMultiplier { get; set; } }
  public class TableProperties
  {
    public float? BottomPadding { get; set; } public float? LeftPadding { get; set; } public float? RightPadding { get; set; }
    public float? TopPadding { get; set; } public float? TableCellSpacing { get; set; }
  }
  public class Document
  {
    readonly RichEditControl owner;
    internal Document(RichEditControl owner) { this.owner = owner; }
    /// <summary>
    /// These default properties are only stored; unlike DevExpress, setting them changes no font,
    /// indent, spacing or padding in the control.
    /// </summary>
    public CharacterProperties DefaultCharacterProperties { get; } = new CharacterProperties();
    public ParagraphProperties DefaultParagraphProperties { get; } = new ParagraphProperties();
    public TableProperties DefaultTableProperties { get; } = new TableProperties();
    public string Text { get { return owner.Text; } }
  }
}

namespace DevExpress.Utils
{
  /// <summary>Formats a value as display text.</summary>
  public class FormatInfo
  {
    public string FormatString { get; set; }
    public virtual string GetDisplayText(object val)
    {
      if (val == null) return "";
      return string.IsNullOrEmpty(FormatString) || !(val is IFormattable f) ? val.ToString() : f.ToString(FormatString, null);
    }
  }
}
