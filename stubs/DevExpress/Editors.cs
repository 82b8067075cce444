// Stand-in for the DevExpress XtraEditors (editors, repository items and their events) that part
// 057 calls; written from its callers. Each editor is a real WinForms control in the cell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.Utils
{
  public class KeyShortcut
  {
    public KeyShortcut(Keys key) { Key = key; }
    public Keys Key { get; }
  }
}

namespace DevExpress.Accessibility
{
  public class BaseAccessible { }
  public class ComboBoxEditAccessible : BaseAccessible { }
  public class CheckEditAccessible : BaseAccessible { }
}

namespace DevExpress.Data.Mask { }

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, Custom }

  public class MaskProperties
  {
    public MaskType MaskType { get; set; }
    public string EditMask { get; set; }

    /// <summary>Whether the text passes the mask: a RegEx mask must match the whole text.</summary>
    public bool IsMatch(string text)
    {
      // Only a RegEx mask is checked, and only as a whole-text match at validation. Numeric,
      // DateTime, Simple and the other kinds accept any text, and no kind limits typing, unlike
      // DevExpress, whose masks restrict input as it is typed.
      if (MaskType != MaskType.RegEx || string.IsNullOrEmpty(EditMask)) return true;
      return Regex.IsMatch(text ?? "", "^(?:" + EditMask + ")$");
    }
  }
}

namespace DevExpress.XtraEditors.Drawing
{
  public class BaseEditPainter { }
  public class ButtonEditPainter : BaseEditPainter { }
  public class CheckEditPainter : BaseEditPainter { }
}

namespace DevExpress.XtraEditors.Registrator
{
  public enum EditImageIndexes { TextEdit, ButtonEdit, ComboBoxEdit, CheckEdit, SpinEdit, PictureEdit, ImageComboBoxEdit, CheckedComboBoxEdit, MemoExEdit }

  /// <summary>Which editor, view info and painter a repository item uses; CreateEditor creates the editor type.</summary>
  public class EditorClassInfo
  {
    public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, Drawing.BaseEditPainter painter,
                           bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
    {
      Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter;
    }
    public string Name { get; }
    public Type EditorType { get; }
    public Type PropertiesType { get; }
    public Type ViewInfoType { get; }
    public Drawing.BaseEditPainter Painter { get; }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  public enum ButtonPredefines { Ellipsis, Down, Up, Left, Right, Close, OK, Plus, Minus, Redo, Undo, Glyph, Delete, Search, Clear }
  public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
  public enum ShowDropDown { Never, SingleClick, DoubleClick }
  public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }

  public class EditorButton
  {
    public EditorButton() : this(ButtonPredefines.Ellipsis) { }
    public EditorButton(ButtonPredefines kind) { Kind = kind; }
    public ButtonPredefines Kind { get; set; }
    public string Caption { get; set; }
  }
  public class EditorButtonCollection : List<EditorButton> { }

  public class ButtonPressedEventArgs : EventArgs
  {
    public ButtonPressedEventArgs(EditorButton button) { Button = button; }
    public EditorButton Button { get; }
  }
  public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

  public class ChangingEventArgs : CancelEventArgs
  {
    public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
    public object OldValue { get; }
    public object NewValue { get; set; }
  }
  public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

  public class ConvertEditValueEventArgs : EventArgs
  {
    public ConvertEditValueEventArgs(object value) { Value = value; }
    public object Value { get; set; }
    public bool Handled { get; set; }
  }
  public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

  public class CustomDisplayTextEventArgs : EventArgs
  {
    public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
    public object Value { get; }
    public string DisplayText { get; set; }
  }
  public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

  public class CloseUpEventArgs : EventArgs
  {
    public CloseUpEventArgs(object value, bool acceptValue, PopupCloseMode closeMode) { Value = value; AcceptValue = acceptValue; CloseMode = closeMode; }
    public object Value { get; set; }
    public bool AcceptValue { get; set; }
    public PopupCloseMode CloseMode { get; }
  }
  public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

  public class ClosedEventArgs : EventArgs
  {
    public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
    public PopupCloseMode CloseMode { get; }
  }
  public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

  public class QueryResultValueEventArgs : EventArgs
  {
    public object Value { get; set; }
  }
  public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

  public class GetCheckedComboBoxItemEnabledEventArgs : EventArgs
  {
    public GetCheckedComboBoxItemEnabledEventArgs(object value) { Value = value; }
    public object Value { get; }
    public bool Enabled { get; set; } = true;
  }
  public delegate void GetCheckedComboBoxItemEnabledEventHandler(object sender, GetCheckedComboBoxItemEnabledEventArgs e);

  public class ListBoxDrawItemEventArgs : EventArgs
  {
    public ListBoxDrawItemEventArgs(Graphics g, AppearanceObject appearance, Rectangle bounds, object item, int index)
    { Graphics = g; Appearance = appearance; Bounds = bounds; Item = item; Index = index; }
    public Graphics Graphics { get; }
    public AppearanceObject Appearance { get; }
    public Rectangle Bounds { get; }
    public object Item { get; }
    public int Index { get; }
    public bool Handled { get; set; }
  }
  public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

  public class ComboBoxItemCollection : List<object> { }

  public class ImageComboBoxItem
  {
    public ImageComboBoxItem() { }
    public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
    public string Description { get; set; }
    public object Value { get; set; }
    public int ImageIndex { get; set; } = -1;
    public override string ToString() { return Description ?? Convert.ToString(Value); }
  }
  public class ImageComboBoxItemCollection : List<ImageComboBoxItem> { }

  public class CheckedListBoxItem
  {
    public CheckedListBoxItem() { }
    public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
    public object Value { get; set; }
    public string Description { get; set; }
    public CheckState CheckState { get; set; }
    public bool Enabled { get; set; } = true;
    public override string ToString() { return Description ?? Convert.ToString(Value); }
  }
  public class CheckedListBoxItemCollection : List<CheckedListBoxItem>
  {
    public void Add(object value, bool isChecked) { Add(new CheckedListBoxItem(value, isChecked)); }
  }
}

namespace DevExpress.XtraEditors.ViewInfo
{
  public class BaseControlViewInfo
  {
    protected virtual void Assign(BaseControlViewInfo info) { }
    public Rectangle Bounds { get; set; }
  }

  public class BaseEditViewInfo : BaseControlViewInfo
  {
    public BaseEditViewInfo(RepositoryItem item) { Item = item; }
    public RepositoryItem Item { get; }
    public virtual object EditValue { get; set; }
    public Image ErrorIcon { get; set; }
    public string ErrorIconText { get; set; }
    public bool ShowErrorIcon { get; set; }
    public bool FillBackground { get; set; }
    public Rectangle ErrorIconBounds { get; set; }
    /// <summary>Places the error icon at the right end of the cell when it is shown.</summary>
    public void CalcViewInfo(Graphics g)
    {
      ErrorIconBounds = ShowErrorIcon && ErrorIcon != null
        ? new Rectangle(Bounds.Right - ErrorIcon.Width - 2, Bounds.Top + (Bounds.Height - ErrorIcon.Height) / 2, ErrorIcon.Width, ErrorIcon.Height)
        : Rectangle.Empty;
    }
  }

  public class PictureEditViewInfo : BaseEditViewInfo
  {
    public PictureEditViewInfo(RepositoryItem item) : base(item) { }
  }
  public class ComboBoxViewInfo : BaseEditViewInfo
  {
    public ComboBoxViewInfo(RepositoryItem item) : base(item) { }
  }
  public class CheckInfoArgs { public Rectangle GlyphRect { get; set; } }
  public class BaseCheckEditViewInfo : BaseEditViewInfo
  {
    public BaseCheckEditViewInfo(RepositoryItem item) : base(item) { }
    public CheckInfoArgs CheckInfo { get; } = new CheckInfoArgs();
  }
  public class CheckEditViewInfo : BaseCheckEditViewInfo
  {
    public CheckEditViewInfo(RepositoryItem item) : base(item) { }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>The settings and events of an in-cell editor; CreateEditor makes the editor that shows them.</summary>
  public class RepositoryItem : Component
  {
    public virtual bool ReadOnly { get; set; }
    public virtual bool Editable { get { return !ReadOnly; } }
    public bool Enabled { get { return fEnabled; } set { fEnabled = value; } }
    protected bool fEnabled = true;
    public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
    public HorzAlignment GlyphAlignment { get; set; }

    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;
    public event ConvertEditValueEventHandler FormatEditValue;
    public event ConvertEditValueEventHandler ParseEditValue;
    public event CustomDisplayTextEventHandler CustomDisplayText;
    public event CancelEventHandler Validating;
    public event EventHandler Enter;
    public event EventHandler Modified;

    protected virtual EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("TextEdit", typeof(TextEdit), GetType(), typeof(BaseEditViewInfo), null, true, EditImageIndexes.TextEdit, null); }
    }
    internal EditorClassInfo ClassInfo { get { return EditorClassInfo; } }

    public virtual string EditorTypeName { get { return EditorClassInfo.Name; } }

    public virtual BaseEdit CreateEditor()
    {
      var e = (BaseEdit)Activator.CreateInstance(EditorClassInfo.EditorType, true);
      e.SetProperties(this);
      return e;
    }

    public virtual BaseEditViewInfo CreateViewInfo() { return new BaseEditViewInfo(this); }

    /// <summary>
    /// Copies only ReadOnly, Enabled and GlyphAlignment, plus what a subclass override adds.
    /// AppearanceReadOnly is not copied, a cloned combo box item starts with no Items, and a cloned
    /// button-edit item has only its default button, unlike DevExpress, whose Assign copies all
    /// settings.
    /// </summary>
    public virtual void Assign(RepositoryItem item)
    {
      ReadOnly = item.ReadOnly; fEnabled = item.fEnabled; GlyphAlignment = item.GlyphAlignment;
    }

    public virtual object Clone()
    {
      var r = (RepositoryItem)Activator.CreateInstance(GetType(), true);
      r.Assign(this);
      return r;
    }

    protected virtual bool NeededKeysContains(Keys key) { return false; }
    public virtual bool IsNeededKey(Keys key) { return NeededKeysContains(key); }

    /// <summary>The text a cell shows for a value: FormatEditValue, then CustomDisplayText.</summary>
    public virtual string GetDisplayText(object value)
    {
      var c = RaiseFormatEditValue(this, value);
      var text = c is null ? "" : (c is bool b ? (b ? "True" : "False") : Convert.ToString(c));
      var d = new CustomDisplayTextEventArgs(c, text);
      CustomDisplayText?.Invoke(this, d);
      return d.DisplayText;
    }

    internal object RaiseFormatEditValue(object sender, object value)
    {
      var a = new ConvertEditValueEventArgs(value);
      FormatEditValue?.Invoke(sender, a);
      return a.Value;
    }
    internal object RaiseParseEditValue(object sender, object value)
    {
      var a = new ConvertEditValueEventArgs(value);
      ParseEditValue?.Invoke(sender, a);
      return a.Value;
    }
    internal string RaiseCustomDisplayText(object sender, object value, string text)
    {
      var d = new CustomDisplayTextEventArgs(value, text);
      CustomDisplayText?.Invoke(sender, d);
      return d.DisplayText;
    }
    internal bool RaiseEditValueChanging(object sender, object oldValue, object newValue)
    {
      var a = new ChangingEventArgs(oldValue, newValue);
      EditValueChanging?.Invoke(sender, a);
      return !a.Cancel;
    }
    internal void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
    internal bool RaiseValidating(object sender)
    {
      var a = new CancelEventArgs();
      Validating?.Invoke(sender, a);
      return !a.Cancel;
    }
    internal void RaiseEnter(object sender) { Enter?.Invoke(sender, EventArgs.Empty); }
    internal void RaiseModified(object sender) { Modified?.Invoke(sender, EventArgs.Empty); }
  }

  public class RepositoryItemTextEdit : RepositoryItem
  {
    public MaskProperties Mask { get; } = new MaskProperties();
    public TextEditStyles TextEditStyle { get; set; }
    public override void Assign(RepositoryItem item)
    {
      base.Assign(item);
      if (item is RepositoryItemTextEdit t) { Mask.MaskType = t.Mask.MaskType; Mask.EditMask = t.Mask.EditMask; TextEditStyle = t.TextEditStyle; }
    }
  }

  public class RepositoryItemMemoExEdit : RepositoryItemTextEdit
  {
    public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("MemoExEdit", typeof(MemoExEdit), GetType(), typeof(BaseEditViewInfo), null, true, EditImageIndexes.MemoExEdit, null); }
    }
  }

  public class RepositoryItemButtonEdit : RepositoryItemTextEdit
  {
    public RepositoryItemButtonEdit() { Buttons.Add(new EditorButton()); }
    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    public event ButtonPressedEventHandler ButtonPressed;
    internal void RaiseButtonPressed(object sender, EditorButton b) { ButtonPressed?.Invoke(sender, new ButtonPressedEventArgs(b)); }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), GetType(), typeof(BaseEditViewInfo), new Drawing.ButtonEditPainter(), true, EditImageIndexes.ButtonEdit, null); }
    }
  }

  public class RepositoryItemPopupBase : RepositoryItemButtonEdit
  {
    public KeyShortcut CloseUpKey { get; set; } = new KeyShortcut(Keys.Enter);
    /// <summary>
    /// ShowDropDown, and the combo box's AutoComplete, HotTrackItems and ImmediatePopup, are stored
    /// and read by no editor here. In DevExpress they decide when the list opens and how typing
    /// completes.
    /// </summary>
    public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
    public event CancelEventHandler QueryPopUp;
    public event CloseUpEventHandler CloseUp;
    public event ClosedEventHandler Closed;
    internal bool RaiseQueryPopUp(object sender) { var a = new CancelEventArgs(); QueryPopUp?.Invoke(sender, a); return !a.Cancel; }
    internal CloseUpEventArgs RaiseCloseUp(object sender, object value, PopupCloseMode mode)
    {
      var a = new CloseUpEventArgs(value, mode != PopupCloseMode.Cancel, mode);
      CloseUp?.Invoke(sender, a);
      return a;
    }
    internal void RaiseClosed(object sender, PopupCloseMode mode) { Closed?.Invoke(sender, new ClosedEventArgs(mode)); }
  }

  public class RepositoryItemComboBox : RepositoryItemPopupBase
  {
    public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    public bool AutoComplete { get; set; }
    public bool HotTrackItems { get; set; }
    public bool ImmediatePopup { get; set; }
    public event ListBoxDrawItemEventHandler DrawItem;
    internal void RaiseDrawItem(object sender, ListBoxDrawItemEventArgs e) { DrawItem?.Invoke(sender, e); }
    internal bool HasDrawItem { get { return DrawItem != null; } }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("ComboBoxEdit", typeof(ComboBoxEdit), GetType(), typeof(ComboBoxViewInfo), new Drawing.ButtonEditPainter(), true, EditImageIndexes.ComboBoxEdit, null); }
    }
  }

  public class RepositoryItemImageComboBox : RepositoryItemComboBox
  {
    public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
    public object SmallImages { get; set; }
    public object LargeImages { get; set; }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("ImageComboBoxEdit", typeof(ImageComboBoxEdit), GetType(), typeof(ComboBoxViewInfo), new Drawing.ButtonEditPainter(), true, EditImageIndexes.ImageComboBoxEdit, null); }
    }
    /// <summary>The description of the item whose value is shown.</summary>
    public override string GetDisplayText(object value)
    {
      var i = Items.FirstOrDefault(x => Equals(x.Value, value));
      return i != null ? RaiseCustomDisplayText(this, value, i.Description) : base.GetDisplayText(value);
    }
  }

  public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
  {
    public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
    public bool SynchronizeEditValueWithCheckedItems { get; set; } = true;
    public event QueryResultValueEventHandler QueryResultValue;
    public event EventHandler DisplayMemberChanged;
    public event GetCheckedComboBoxItemEnabledEventHandler GetItemEnabled;
    internal object RaiseQueryResultValue(object sender, object value)
    {
      var a = new QueryResultValueEventArgs { Value = value };
      QueryResultValue?.Invoke(sender, a);
      return a.Value;
    }
    internal bool RaiseGetItemEnabled(object sender, object value)
    {
      var a = new GetCheckedComboBoxItemEnabledEventArgs(value);
      GetItemEnabled?.Invoke(sender, a);
      return a.Enabled;
    }
    protected virtual void OnListChanged(object sender, ListChangedEventArgs e) { DisplayMemberChanged?.Invoke(this, e); }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("CheckedComboBoxEdit", typeof(CheckedComboBoxEdit), GetType(), typeof(BaseEditViewInfo), new Drawing.ButtonEditPainter(), true, EditImageIndexes.CheckedComboBoxEdit, null); }
    }
  }

  public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
  {
    public bool IsFloatValue { get; set; } = true;
    public decimal MaxValue { get; set; }
    public decimal MinValue { get; set; }
    public string EditMask { get { return Mask.EditMask; } set { Mask.EditMask = value; } }
    public override void Assign(RepositoryItem item)
    {
      base.Assign(item);
      if (item is RepositoryItemSpinEdit s) { IsFloatValue = s.IsFloatValue; MaxValue = s.MaxValue; MinValue = s.MinValue; }
    }
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("SpinEdit", typeof(SpinEdit), GetType(), typeof(BaseEditViewInfo), new Drawing.ButtonEditPainter(), true, EditImageIndexes.SpinEdit, null); }
    }
  }

  public class RepositoryItemCheckEdit : RepositoryItem
  {
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("CheckEdit", typeof(CheckEdit), GetType(), typeof(CheckEditViewInfo), new Drawing.CheckEditPainter(), true, EditImageIndexes.CheckEdit, null); }
    }
    public override string GetDisplayText(object value) { return RaiseCustomDisplayText(this, value, ""); }
  }

  public class RepositoryItemPictureEdit : RepositoryItem
  {
    protected override EditorClassInfo EditorClassInfo
    {
      get { return new EditorClassInfo("PictureEdit", typeof(PictureEdit), GetType(), typeof(PictureEditViewInfo), null, true, EditImageIndexes.PictureEdit, null); }
    }
    public override BaseEditViewInfo CreateViewInfo() { return new PictureEditViewInfo(this); }
    public override string GetDisplayText(object value) { return value is Image ? "" : base.GetDisplayText(value); }
  }

  /// <summary>
  /// Inherits the button-edit class info, so CreateEditor makes a plain ButtonEdit with no
  /// calendar, unlike DevExpress, whose date item creates a DateEdit.
  /// </summary>
  public class RepositoryItemDateEdit : RepositoryItemPopupBase { }
  /// <summary>
  /// Creates a ComboBoxEdit with an empty Items list, so no fonts are offered, unlike DevExpress,
  /// whose font edit lists the installed fonts.
  /// </summary>
  public class RepositoryItemFontEdit : RepositoryItemComboBox { }
}

namespace DevExpress.XtraEditors
{
  /// <summary>An in-cell editor: a control that hosts one WinForms control and keeps the edit value.</summary>
  public class BaseEdit : Control
  {
    RepositoryItem properties;
    object editValue;
    bool settingValue;

    public BaseEdit() { SetStyle(ControlStyles.Selectable, true); }

    internal void SetProperties(RepositoryItem p)
    {
      properties = p;
      OnPropertiesSet();
    }
    protected virtual void OnPropertiesSet() { }

    /// <summary>
    /// An editor made with new, rather than by CreateEditor, gets a RepositoryItemTextEdit whatever
    /// its own type. The typed Properties of ButtonEdit, CheckEdit and the editors derived from
    /// them then throw InvalidCastException when read, unlike DevExpress, where each editor creates
    /// its own kind of item.
    /// </summary>
    public RepositoryItem Properties { get { return properties ?? (properties = new RepositoryItemTextEdit()); } }

    protected virtual EditorClassInfo EditorClassInfo { get { return Properties.ClassInfo; } }

    /// <summary>The control that takes the keys; the editor focuses it.</summary>
    protected Control Inner { get; private set; }
    protected void SetInner(Control c)
    {
      Inner = c;
      c.Dock = DockStyle.Fill;
      Controls.Add(c);
      c.KeyDown += (s, e) => OnKeyDown(e);
      c.KeyUp += (s, e) => OnKeyUp(e);
      c.KeyPress += (s, e) => OnKeyPress(e);
    }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Inner?.Focus(); Properties.RaiseEnter(this); }

    public virtual object EditValue
    {
      get { ReadFromInner(); return editValue; }
      set
      {
        if (settingValue) { editValue = value; return; }
        settingValue = true;
        try
        {
          if (!Properties.RaiseEditValueChanging(this, editValue, value)) return;
          editValue = value;
          ShowValue(value);
          Properties.RaiseEditValueChanged(this);
        }
        finally { settingValue = false; }
      }
    }

    /// <summary>The value the editor was opened with.</summary>
    public object OldEditValue { get; private set; }
    public bool IsModified { get; set; }
    public override string Text { get { return Inner != null ? Inner.Text : base.Text; } set { if (Inner != null) Inner.Text = value; else base.Text = value; } }

    internal void Open(object value)
    {
      OldEditValue = value;
      settingValue = true;
      try { editValue = value; ShowValue(value); }
      finally { settingValue = false; }
      IsModified = false;
    }

    /// <summary>Reads a value the user changed from the inner control into the edit value.</summary>
    void ReadFromInner()
    {
      if (settingValue || !innerChanged) return;
      innerChanged = false;
      settingValue = true;
      try { editValue = Properties.RaiseParseEditValue(this, ValueFromInner()); }
      finally { settingValue = false; }
    }
    bool innerChanged;
    protected void InnerChanged()
    {
      if (settingValue) return;
      innerChanged = true;
      IsModified = true;
      Properties.RaiseModified(this);
    }

    protected virtual void ShowValue(object value) { if (Inner != null) Inner.Text = DisplayText(value); }
    protected virtual object ValueFromInner() { return Inner?.Text; }
    protected string DisplayText(object value)
    {
      var f = Properties.RaiseFormatEditValue(this, value);
      return f == null ? "" : Convert.ToString(f);
    }

    /// <summary>Runs the Validating event; false when a handler cancels.</summary>
    public virtual bool DoValidate()
    {
      ReadFromInner();
      return Properties.RaiseValidating(this);
    }

    public bool ReadOnly { get { return Properties.ReadOnly; } }
  }

  public class TextEdit : BaseEdit
  {
    protected readonly TextBox box = new TextBox { BorderStyle = BorderStyle.None };
    public TextEdit()
    {
      SetInner(box);
      box.TextChanged += (s, e) => InnerChanged();
    }
    protected override void OnPropertiesSet()
    {
      var p = Properties as RepositoryItemTextEdit;
      box.ReadOnly = Properties.ReadOnly || (p != null && p.TextEditStyle != TextEditStyles.Standard);
    }
    public int SelectionStart { get { return box.SelectionStart; } set { box.SelectionStart = value; } }
    public int SelectionLength { get { return box.SelectionLength; } set { box.SelectionLength = value; } }
    public void DeselectAll() { box.SelectionLength = 0; }
    public void SelectAll() { box.SelectAll(); }
    /// <summary>A text that its RegEx mask rejects does not validate.</summary>
    public override bool DoValidate()
    {
      var p = Properties as RepositoryItemTextEdit;
      if (p != null && IsModified && !p.Mask.IsMatch(box.Text)) return false;
      return base.DoValidate();
    }
  }

  public class MemoExEdit : TextEdit
  {
    /// <summary>
    /// The memo is a multi-line box inside the cell with no drop-down window, unlike DevExpress,
    /// whose MemoExEdit opens the text in a popup.
    /// </summary>
    public MemoExEdit() { box.Multiline = true; }
  }

  public class ButtonEdit : TextEdit
  {
    readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Margin = Padding.Empty, Padding = Padding.Empty };
    public ButtonEdit() { Controls.Add(buttons); }
    public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
    protected override void OnPropertiesSet()
    {
      base.OnPropertiesSet();
      if (!(base.Properties is RepositoryItemButtonEdit p) || this is SpinEdit || this is ComboBoxEdit || this is CheckedComboBoxEdit) return;
      foreach (var b in p.Buttons)
      {
        var eb = b;
        var btn = new Button { Text = b.Caption ?? (b.Kind == ButtonPredefines.Down ? "v" : "..."), Width = 22, Margin = Padding.Empty, FlatStyle = FlatStyle.Flat };
        btn.Click += (s, e) => PerformClick(eb);
        buttons.Controls.Add(btn);
      }
    }
    public void PerformClick(EditorButton b) { Properties.RaiseButtonPressed(this, b); }
  }

  public class SpinEdit : ButtonEdit
  {
    readonly NumericUpDown spin = new NumericUpDown { BorderStyle = BorderStyle.None };
    public SpinEdit()
    {
      Controls.Remove(box);
      SetInner(spin);
      spin.ValueChanged += (s, e) => InnerChanged();
      spin.TextChanged += (s, e) => InnerChanged();
    }
    public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
    protected override void OnPropertiesSet()
    {
      var p = Properties;
      spin.Minimum = p.MinValue < p.MaxValue ? p.MinValue : decimal.MinValue;
      spin.Maximum = p.MinValue < p.MaxValue ? p.MaxValue : decimal.MaxValue;
      // Shows six decimal places or none, by IsFloatValue. EditMask is stored but not used for the
      // display, unlike DevExpress, where the mask formats the value.
      spin.DecimalPlaces = p.IsFloatValue ? 6 : 0;
      spin.ReadOnly = p.ReadOnly;
    }
    protected override void ShowValue(object value)
    {
      var f = Properties.RaiseFormatEditValue(this, value);
      decimal d;
      try { d = Convert.ToDecimal(f); } catch { spin.Text = Convert.ToString(f); return; }
      spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, d));
    }
    protected override object ValueFromInner()
    {
      decimal d;
      // A number beyond MinValue/MaxValue becomes the nearer bound, as the spin box allows no other.
      return decimal.TryParse(spin.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out d) ? (object)Math.Max(spin.Minimum, Math.Min(spin.Maximum, d)) : spin.Text;
    }
    /// <summary>A text that is no number does not validate: the editor keeps it.</summary>
    public override bool DoValidate() { return (!IsModified || !(ValueFromInner() is string)) && base.DoValidate(); }
  }

  public class CheckEdit : BaseEdit
  {
    readonly CheckBox check = new CheckBox { CheckAlign = ContentAlignment.MiddleLeft };
    CheckEditViewInfo viewInfo;
    public CheckEdit()
    {
      SetInner(check);
      check.CheckedChanged += (s, e) => InnerChanged();
    }
    public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
    protected override void OnPropertiesSet() { check.Enabled = Properties.Enabled && !Properties.ReadOnly; }
    public CheckEditViewInfo ViewInfo
    {
      get
      {
        if (viewInfo == null) viewInfo = new CheckEditViewInfo(base.Properties);
        viewInfo.CheckInfo.GlyphRect = new Rectangle(2, (Height - 13) / 2, 13, 13);
        return viewInfo;
      }
    }
    protected override void ShowValue(object value)
    {
      var f = Properties.RaiseFormatEditValue(this, value);
      check.Checked = f is bool b && b;
    }
    protected override object ValueFromInner() { return check.Checked; }
    public void Toggle() { if (check.Enabled) check.Checked = !check.Checked; }
    protected override void OnKeyDown(KeyEventArgs e) { OnEditorKeyDown(e); if (!e.Handled) base.OnKeyDown(e); }
    protected virtual void OnEditorKeyDown(KeyEventArgs e) { }
  }

  public class PopupBaseEdit : ButtonEdit
  {
    public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
    public virtual void ShowPopup() { }
    public virtual void ClosePopup() { }
  }

  public class ComboBoxEdit : PopupBaseEdit
  {
    protected readonly ComboBox combo = new ComboBox { FlatStyle = FlatStyle.Flat, DrawMode = DrawMode.OwnerDrawFixed };
    public ComboBoxEdit()
    {
      Controls.Remove(box);
      SetInner(combo);
      combo.SelectedIndexChanged += (s, e) => InnerChanged();
      combo.TextChanged += (s, e) => InnerChanged();
      combo.DropDown += (s, e) => { if (!Properties.RaiseQueryPopUp(this)) return; FillList(); };
      // The close mode is always Normal, even when the list is closed with Escape, and CloseUp's
      // AcceptValue and Value are not read back. DevExpress reports Cancel when Escape closes the
      // list.
      combo.DropDownClosed += (s, e) => { Properties.RaiseCloseUp(this, EditValue, PopupCloseMode.Normal); Properties.RaiseClosed(this, PopupCloseMode.Normal); };
      combo.DrawItem += DrawComboItem;
    }
    public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
    protected override void OnPropertiesSet()
    {
      combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard && !Properties.ReadOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
      // A read-only combo box is disabled and drawn greyed, unlike DevExpress, where a read-only
      // editor stays enabled and only refuses changes.
      combo.Enabled = !Properties.ReadOnly;
      FillList();
    }
    protected virtual IList ListItems { get { return Properties.Items; } }
    protected void FillList()
    {
      var sel = combo.SelectedItem;
      combo.BeginUpdate();
      combo.Items.Clear();
      foreach (var i in ListItems) combo.Items.Add(i);
      combo.EndUpdate();
      if (sel != null && combo.Items.Contains(sel)) combo.SelectedItem = sel;
    }
    protected virtual void DrawComboItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      if (e.Index < 0 || e.Index >= combo.Items.Count) return;
      var item = combo.Items[e.Index];
      var ap = new AppearanceObject { ForeColor = e.ForeColor, BackColor = e.BackColor, Font = e.Font };
      Properties.RaiseDrawItem(this, new ListBoxDrawItemEventArgs(e.Graphics, ap, e.Bounds, item, e.Index));
      if (ap.BackColor != e.BackColor) using (var b = new SolidBrush(ap.BackColor)) e.Graphics.FillRectangle(b, e.Bounds);
      TextRenderer.DrawText(e.Graphics, ItemText(item), ap.Font ?? e.Font, e.Bounds, ap.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
    }
    protected virtual string ItemText(object item) { return Properties.GetDisplayText(item); }
    protected override void ShowValue(object value)
    {
      FillList();
      // When the text box is off, a value missing from the list is shown by inserting it as the
      // first list entry, and the next FillList removes it again. DevExpress shows such a value's
      // text without adding it to the list.
      int i = IndexOf(value);
      if (i >= 0) combo.SelectedIndex = i;
      else if (combo.DropDownStyle == ComboBoxStyle.DropDown) combo.Text = DisplayText(value);
      else { combo.Items.Insert(0, value); combo.SelectedIndex = 0; }
    }
    protected virtual int IndexOf(object value)
    {
      for (int i = 0; i < combo.Items.Count; i++) if (Equals(combo.Items[i], value) || ItemText(combo.Items[i]) == Convert.ToString(value)) return i;
      return -1;
    }
    protected override object ValueFromInner() { return combo.SelectedIndex >= 0 && combo.DropDownStyle == ComboBoxStyle.DropDownList ? combo.SelectedItem : (object)combo.Text; }
    public object SelectedItem { get { return combo.SelectedItem; } set { combo.SelectedItem = value; } }
    public override void ShowPopup() { combo.DroppedDown = true; }
    public override void ClosePopup() { combo.DroppedDown = false; }
  }

  public class ImageComboBoxEdit : ComboBoxEdit
  {
    public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }
    protected override IList ListItems { get { return Properties.Items; } }
    protected override string ItemText(object item) { return item is ImageComboBoxItem i ? i.Description : Convert.ToString(item); }
    protected override int IndexOf(object value)
    {
      for (int i = 0; i < combo.Items.Count; i++) if (combo.Items[i] is ImageComboBoxItem it && Equals(it.Value, value)) return i;
      return -1;
    }
    protected override void DrawComboItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      if (e.Index < 0) return;
      var item = combo.Items[e.Index] as ImageComboBoxItem;
      int x = e.Bounds.Left;
      var images = Properties.SmallImages as ImageList;
      if (item != null && images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
      {
        e.Graphics.DrawImage(images.Images[item.ImageIndex], x, e.Bounds.Top);
        x += images.ImageSize.Width + 2;
      }
      TextRenderer.DrawText(e.Graphics, ItemText(combo.Items[e.Index]), e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
    }
    protected override object ValueFromInner() { return (combo.SelectedItem as ImageComboBoxItem)?.Value; }
    public new ImageComboBoxItem SelectedItem { get { return combo.SelectedItem as ImageComboBoxItem; } set { combo.SelectedItem = value; } }
  }

  /// <summary>A text with a drop-down button; the drop-down is a checked list of the items.</summary>
  public class CheckedComboBoxEdit : PopupBaseEdit
  {
    readonly Button drop = new Button { Text = "v", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
    ToolStripDropDown popup;
    CheckedListBox list;
    public CheckedComboBoxEdit()
    {
      Controls.Add(drop);
      drop.Click += (s, e) => ShowPopup();
    }
    public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }
    public CheckedListBox PopupList { get { return list; } }
    public override void ShowPopup()
    {
      if (!Properties.RaiseQueryPopUp(this)) return;
      list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, IntegralHeight = false };
      // Every item is shown and checkable: neither CheckedListBoxItem.Enabled nor GetItemEnabled
      // is consulted, unlike DevExpress, where they disable items.
      foreach (var i in Properties.Items) list.Items.Add(i, i.CheckState == CheckState.Checked);
      list.Size = new Size(Math.Max(Width, 120), Math.Min(200, 4 + list.ItemHeight * Math.Max(1, list.Items.Count)));
      list.ItemCheck += (s, e) => { Properties.Items[e.Index].CheckState = e.NewValue; };
      list.KeyDown += (s, e) => { if (e.KeyCode == Properties.CloseUpKey.Key) ClosePopup(PopupCloseMode.CloseUpKey); else if (e.KeyCode == Keys.Escape) ClosePopup(PopupCloseMode.Cancel); };
      popup = new ToolStripDropDown { Padding = Padding.Empty };
      popup.Items.Add(new ToolStripControlHost(list) { Margin = Padding.Empty, Padding = Padding.Empty });
      popup.Closed += (s, e) => { if (popup != null) ClosePopup(PopupCloseMode.Normal); };
      popup.Show(this, new Point(0, Height));
      list.Focus();
    }
    public override void ClosePopup() { ClosePopup(PopupCloseMode.Normal); }
    /// <summary>Closes the list: CloseUp may replace the value or refuse it; then Closed.</summary>
    public void ClosePopup(PopupCloseMode mode)
    {
      var p = popup;
      popup = null;
      if (p == null) return;
      p.Close();
      // The value passed to CloseUp is the editor's current EditValue, not one built from the
      // checked items, and SynchronizeEditValueWithCheckedItems is never read. DevExpress composes
      // the edit value from the checked items' values.
      var a = Properties.RaiseCloseUp(this, EditValue, mode);
      if (a.AcceptValue && mode != PopupCloseMode.Cancel)
      {
        EditValue = Properties.RaiseQueryResultValue(this, a.Value);
        IsModified = true;
      }
      Properties.RaiseClosed(this, mode);
    }
    protected override void ShowValue(object value)
    {
      box.Text = Properties.RaiseCustomDisplayText(this, value, DisplayText(value));
    }
  }

  public class PictureEdit : BaseEdit
  {
    readonly PictureBox picture = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom };
    public PictureEdit() { SetInner(picture); }
    public override object EditValue { get { return base.EditValue; } set { base.EditValue = value; } }
    protected override void ShowValue(object value) { picture.Image = value as Image; }
    protected override object ValueFromInner() { return picture.Image; }
  }
}
