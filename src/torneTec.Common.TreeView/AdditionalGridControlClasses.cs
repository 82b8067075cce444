/*
 * Provides DevExpress editor repository items for tree-view cells whose values are described by an
 * IType. The combo box item records the cell's IType when the tree view adjusts the editor. It
 * refills its drop-down from that type's values each time it opens, and accepts input only if the
 * type recognizes or can convert it. On success it stores a TypedValue pairing type and value, and
 * display text and item appearance come from the same type. A picture edit item supplies its own
 * view info, and a shared text edit item displays empty text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Accessibility;
using torneTec.Common.Foundation.GUIDataStructures;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView {
  public class RepositoryItemComboBoxForIType : RepositoryItemComboBox, IAdditionalInformation, IAdjustEditor {
    /// <summary>
    /// Optional callback run for each drop-down item to adjust its appearance; when null, items are
    /// drawn with default appearance.
    /// </summary>
    VoidFunctor<IAppearance, object, int, IType> m_ListAppearanceFunctor;
    /// <summary>
    /// Created once and shared by all instances; both the repository item and the nested editor
    /// return it, so the registration pairs MyComboBoxEdit with this repository item type.
    /// </summary>
    static DevExpress.XtraEditors.Registrator.EditorClassInfo editorClassInfo;
    /// <summary>
    /// Set by AdjustEditor and used by GetContents as the fallback type for values that are not
    /// TypedValue; null until AdjustEditor has run.
    /// </summary>
    IType currentIType;

    class MyComboBoxEdit : ComboBoxEdit {
      public MyComboBoxEdit() {
      }
      protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo {
        get {
          return RepositoryItemComboBoxForIType.GetEditorClassInfo();
        }
      }
    }

    /// <summary>
    /// Unwraps a ToStringWrapper to its stored value; any other value is returned unchanged.
    /// </summary>
    private object RealValue(object v)
    {
      if (v is ToStringWrapper<object> tSW)
      {
        v = tSW.Value;
      }

      return v;
    }

    /// <summary>
    /// An already wrapped value is returned as is, so wrappers never nest; otherwise the display
    /// string comes from the TypedValue itself or from the type's ValueToString.
    /// </summary>
    private ToStringWrapper<object> Wrap(object v, IType type)
    {
      if (v is ToStringWrapper<object> tSW)
      {
        return tSW;
      }

      string s;
      if (v is TypedValue tV)
      {
        s = tV.ToString();
      }
      else
      {
        s = type.ValueToString(v);
      }

      return new ToStringWrapper<object>(v, s);
    }

    private void FillDropDownList(ComboBoxEdit cBE)
    {
      // The list is rebuilt on every popup because the active IType can change from cell to cell.
      // If the type can convert the current value, the edit value is replaced by a wrapped
      // TypedValue first.
      object t = RealValue(cBE.EditValue);
      IType type = GetContents(t, out t);
      if (type.FromArbitraryValue(ref t))
      {
        cBE.EditValue = Wrap(new TypedValue(type, t), type);
      }
      ComboBoxItemCollection collection = cBE.Properties.Items;
      collection.Clear();
      // Items are added only when the type reports a positive count and a non-null value sequence;
      // otherwise the drop-down stays empty after the Clear.
      int size = type.NumberOfValues;
      if (size > 0)
      {
        IEnumerable<object> values = type.Values;

        if (values != null)
        {
          foreach (object v in values)
          {
            collection.Add(new TypedValue(type, v));
          }
        }
      }
    }

    private void QueryPopupEventHandler(object sender, CancelEventArgs e)
    {
      FillDropDownList((ComboBoxEdit)sender);
    }

    private void FormatEditValueEventHandler(object sender, ConvertEditValueEventArgs e)
    {
      object v = e.Value;

      // Wrapped values fall through to default formatting; every other value is marked handled, so
      // default formatting is skipped for it.
      if (v is ToStringWrapper<object> tSO)
      {
        return;
      }

      e.Handled = true;
    }

    private void ValidateEventHandler(object sender, CancelEventArgs e)
    {
      IType contents = RepositoryItemHelper.ExtractInfo1(sender, out object v);

      // A value is accepted if the type already recognizes it or can convert it in place (v is
      // passed by ref). Otherwise Cancel keeps the editor open with the invalid input.
      if (!(contents.IsValue(v))) {
        if (!(contents.FromArbitraryValue(ref v))) {
          e.Cancel = true;
          return;
        }
      }

      BaseEdit edit = (BaseEdit)sender;
      // On success the edit value becomes a TypedValue, so later GetContents calls recover the
      // type from the value itself.
      edit.EditValue = new TypedValue(contents, v);
    }

    private void DrawListItemEventHandler(object sender,
                                          ListBoxDrawItemEventArgs e)
    {
      // Copying the field to a local makes the null check and the call use the same delegate.
      VoidFunctor<IAppearance, object, int, IType> m_ListFunctor
        = m_ListAppearanceFunctor;
      if (m_ListFunctor == null) {
        return;
      }

      IType contents = GetContents(e.Item, out object v);
      Appearance appearance = new Appearance(e.Appearance);
      m_ListFunctor(appearance, v, e.Index, contents);
    }

    public RepositoryItemComboBoxForIType() : this(null) {}

    public RepositoryItemComboBoxForIType(VoidFunctor<IAppearance, object, int, IType> listAppearanceFunctor) {
      m_ListAppearanceFunctor = listAppearanceFunctor;
      // With the text editor hidden, a value can only be chosen from the list; Return closes the
      // popup, and a single click opens it.
      this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.AutoComplete = true;
      this.CloseUpKey = new KeyShortcut(Keys.Return);
      this.HotTrackItems = true;
      this.ImmediatePopup = true;
      this.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
      this.QueryPopUp += QueryPopupEventHandler;
      Closed += delegate (object sender, ClosedEventArgs eA)
        {
          BaseEdit f = (BaseEdit)sender;
          // Casting the grandparent assumes the editor sits inside a TreeViewBase; the cast throws
          // if it does not.
          TreeViewBase t = (TreeViewBase)f.Parent.Parent;
          t.CloseAndOpenEditor();
        };
      FormatEditValue += FormatEditValueEventHandler;
      Validating += ValidateEventHandler;
      DrawItem += DrawListItemEventHandler;
      CustomDisplayText += CustomDisplayTextEventHandler;
    }

    private void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e)
    {
      object v = RealValue(e.Value);

      IType contents = GetContents(v, out v);

      e.DisplayText = RepositoryItemHelper.ConvertToString(contents, v);
    }

    private IType GetContents(object tV, out object v) {
      // A TypedValue is split into its type and value; any other object is passed through paired
      // with currentIType.
      if (tV is TypedValue t) {
        return TypedValue.GetContents(t, out v);
      }

      v = tV;

      return currentIType;
    }

    public override object Clone()
    {
      // Only the appearance functor is passed on; every other setting is whatever the constructor
      // sets.
      return new RepositoryItemComboBoxForIType(m_ListAppearanceFunctor);
    }

    public override BaseEdit CreateEditor()
    {
      BaseEdit result = base.CreateEditor();

      return result;
    }

    static DevExpress.XtraEditors.Registrator.EditorClassInfo GetEditorClassInfo()
    {
      if (editorClassInfo == null)
      {
        editorClassInfo = new DevExpress.XtraEditors.Registrator.EditorClassInfo("ComboBoxEdit", typeof(MyComboBoxEdit),
                                                                                 typeof(RepositoryItemComboBoxForIType),
                                                                                 typeof(DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo),
                                                                                 new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true,
                                                                                 DevExpress.XtraEditors.Registrator.EditImageIndexes.ComboBoxEdit,
                                                                                 typeof(DevExpress.Accessibility.ComboBoxEditAccessible));
      }

      return editorClassInfo;
    }

    protected override EditorClassInfo EditorClassInfo
    {
      get
      {
        return GetEditorClassInfo();
      }
    }

    /// <summary>
    /// Arrow keys are reported here as needed keys, while IsNeededKey below reports them as not
    /// needed; both fall back to the base class for other keys.
    /// </summary>
    protected override bool NeededKeysContains(Keys key)
    {
      switch (key) {
      case Keys.Left:
      case Keys.Right:
      case Keys.Up:
      case Keys.Down:
        return true;
      }

      return base.NeededKeysContains(key);
    }

    public override bool IsNeededKey(Keys key)
    {
      switch (key) {
      case Keys.Left:
      case Keys.Right:
      case Keys.Up:
      case Keys.Down:
        return false;
      }

      return base.IsNeededKey(key);
    }

    #region IAdditionalInformation implementation

    public object AdditionalInformation(string name)
    {
      // Only the name "RequiresIType" yields true; every other name yields null.
      if (name == "RequiresIType") {
        return true;
      }

      return null;
    }

    public bool SetAdditionalInformation(string name, object v)
    {
      // Returns false for every name and stores nothing.
      return false;
    }

    #endregion

    #region IAdjustEditor implementation

    public bool AdjustEditor<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool editable, bool startedByTimer, bool mouseDown, bool mouseUp)
    {
      // Records the cell's type so later handlers can resolve values that are not TypedValue; the
      // result simply echoes editable.
      currentIType = type;

      BaseEdit activeEditor = treeView.TreeList.ActiveEditor;

      return editable;
    }

    public void EditorShown<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool startedByTimer, bool mouseDown, bool mouseUp)
    {
      // The popup opens automatically only when the editor was started by the timer and
      // ImmediatePopup is set; the cast assumes the active editor is a ComboBoxEdit.
      if (startedByTimer)
      {
        if (this.ImmediatePopup) {
          ComboBoxEdit cB = (ComboBoxEdit)treeView.TreeList.ActiveEditor;

          cB.ShowPopup();
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Differs from the base picture edit only in the view info it creates; Clone copies settings
  /// through Assign.
  /// </summary>
  public class RepositoryItemExtendedPictureEdit : DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit {

    public RepositoryItemExtendedPictureEdit() {
    }

    public override object Clone()
    {
      RepositoryItemExtendedPictureEdit result = new RepositoryItemExtendedPictureEdit();
      result.Assign(this);
      return result;
    }

    public override void Assign(DevExpress.XtraEditors.Repository.RepositoryItem item)
    {
      base.Assign(item);
    }

    public override string EditorTypeName
    {
      get
      {
        return base.EditorTypeName;
      }
    }

    public override DevExpress.XtraEditors.BaseEdit CreateEditor()
    {
      return base.CreateEditor();
    }

    protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
    {
      get
      {
        return base.EditorClassInfo;
      }
    }

    public override DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo CreateViewInfo()
    {
      return new ExtendedPictureEditViewInfo(this);
    }
  }

  public class RepositoryItemForEmptyIType : RepositoryItemTextEdit {
    static RepositoryItem instance;

    /// <summary>
    /// Creates the instance on first call and returns that same object on later calls.
    /// </summary>
    public static RepositoryItem GetInstance()
    {
      if (instance == null) {
        instance = new RepositoryItemForEmptyIType();
      }

      return instance;
    }

    /// <summary>
    /// Attached but does nothing, so every value passes validation.
    /// </summary>
    private void ValidateEventHandler(object sender, CancelEventArgs e)
    {
    }

    private void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e)
    {
      // Any value shows as empty text.
      e.DisplayText = "";
    }

    public RepositoryItemForEmptyIType() {
      Validating += ValidateEventHandler;
      CustomDisplayText += CustomDisplayTextEventHandler;
    }

    public override object Clone()
    {
      return new RepositoryItemForEmptyIType();
    }


  }
}
