/*
 * Check-edit repository item that registers its own editor class info, so the editors it creates
 * are MyCheckEdit instances tied back to this item type. It overrides two key queries so that they
 * answer specially for the four arrow keys. Before the editor is shown, AdjustEditor makes it
 * read-only and disabled unless the cell is editable.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Accessibility;
using DevExpress.XtraEditors.Mask;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;

namespace torneTec.Common.TreeView {
  public class RepositoryItemCheckEditForIType : RepositoryItemCheckEdit, IAdjustEditor {
    /// <summary>
    /// Built on the first GetEditorClassInfo call. The same object is then shared by every item
    /// instance and by every MyCheckEdit.
    /// </summary>
    static EditorClassInfo editorClassInfo = null;

    /// <summary>
    /// The new modifier hides the base static method. The info registers "CheckEdit" with
    /// MyCheckEdit as the editor type and this class as the repository item type.
    /// </summary>
    static new EditorClassInfo GetEditorClassInfo() {
      if(editorClassInfo == null) {
        editorClassInfo = new EditorClassInfo("CheckEdit", typeof(MyCheckEdit), typeof(RepositoryItemCheckEditForIType), typeof(CheckEditViewInfo), new CheckEditPainter(), true, EditImageIndexes.CheckEdit, typeof(CheckEditAccessible));
      }
      return editorClassInfo;
    }

    /// <summary>
    /// Routes the base class to the custom class info instead of the stock one.
    /// </summary>
    protected override EditorClassInfo EditorClassInfo => GetEditorClassInfo();

    /// <summary>
    /// Reports the four arrow keys as contained in the needed keys and defers to the base class for
    /// all other keys.
    /// </summary>
    protected override bool NeededKeysContains(Keys key) {
      switch(key) {
      case Keys.Left:
      case Keys.Right:
      case Keys.Up:
      case Keys.Down:
        return true;
      default:
        return base.NeededKeysContains(key);
      }
    }

    /// <summary>
    /// For the four arrow keys this answers false. All other keys get the base answer.
    /// </summary>
    public override bool IsNeededKey(Keys key) {
      switch(key) {
      case Keys.Left:
      case Keys.Right:
      case Keys.Up:
      case Keys.Down:
        return false;
      default:
        return base.IsNeededKey(key);
      }
    }

    /// <summary>
    /// Its EditorClassInfo returns the same shared info as the repository item, so the editor and
    /// the item agree on their registration.
    /// </summary>
    internal class MyCheckEdit : CheckEdit {
      public MyCheckEdit() {
      }
      protected override void OnEditorKeyDown(KeyEventArgs e) {
        base.OnEditorKeyDown(e);
      }
      protected override EditorClassInfo EditorClassInfo => RepositoryItemCheckEditForIType.GetEditorClassInfo();

      /// <summary>
      /// Makes the base ViewInfo readable through a public property.
      /// </summary>
      public CheckEditViewInfo MyViewInfo  {
        get {
          return base.ViewInfo;
        }
      }
    }

    /// <summary>
    /// Both ReadOnly and the enabled field follow editable, and the method returns that same flag.
    /// For example, editable false gives ReadOnly true, disabled, and a return value of false.
    /// </summary>
    public bool AdjustEditor<T>(torneTec.Common.TreeView.TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool editable, bool startedByTimer, bool mouseDown, bool mouseUp) {
      this.ReadOnly = !editable;
      fEnabled = editable;
      return editable;
    }

    public void EditorShown<T>(torneTec.Common.TreeView.TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool startedByTimer, bool mouseDown, bool mouseUp) {
    }
  }
}
