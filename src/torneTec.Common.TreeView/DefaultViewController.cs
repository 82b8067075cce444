/*
 * Connects the base view controller's functor slots to methods that read TreeList hit information.
 * The constructor fills the slots that do not depend on the element type. Init<T> must be called
 * afterwards to fill the generic slots: column filter, drop, drop effects and data export.
 * DoCalcHitInfo produces the hit info that the other Do methods receive as an object. Most of them
 * return a neutral result (false, None) when that object is not a TreeListHitInfo. MouseUp lets an
 * optional overrider consume the event before base handling runs.
 */
namespace torneTec.Common.TreeView {
  using System.Windows.Forms;
  using System.Drawing;
  using bdsi = Foundation.BasicDataStructureInterfaces;
  using Foundation.GUIInterfaces;
  using Foundation.GUIDataStructures;
  using DevExpress.XtraTreeList;
  using DevExpress.XtraTreeList.Nodes;
  using Foundation.FundamentalTypes;
  using torneTec.Common.Foundation.GUIDataStructures.Misc;


  public class DefaultViewController:Common.Foundation.GUIDataStructures.ViewController.BasicViewController {
    bdsi.Functor<object,ViewControllerEventArgs,bool> mouseUpOverrider;
    /// <summary>
    /// Precondition: sender is an IBasicTreeInfo whose TreeViewImplementation is a TreeList.
    /// </summary>
    public object DoCalcHitInfo(object sender, Point pt) {
      IBasicTreeInfo tii=sender as IBasicTreeInfo;
      TreeList tl=tii.TreeViewImplementation as TreeList;
      TreeListHitInfo hi=tl.CalcHitInfo(pt);
      return hi;
    }
    public bool DoIsHitValue(object sender, object hitInfo) {
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return false;
      return (hi.Node!=null);
    }
    public Bool3 DoIsHitValueSelected(object sender, object hitInfo) {
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return Bool3.False;
      var tn=hi.Node;
      if (tn==null)
        return Bool3.False;
      // Casts the sender through IBasicTreeInfo to TreeViewBase to ask whether the hit node is
      // selected, and wraps the answer in Bool3.
      var tv=(TreeViewBase)(IBasicTreeInfo)sender;
      return new Bool3(tv.IsSelected(tn));
    }
    public bool DoIsHitContextMenuArea(object sender, object hitInfo) {
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return false;
      // Edges, the footer, empty rows and the empty area count as context-menu areas. Node cells
      // and column headers do not.
      return (
        hi.HitInfoType==HitInfoType.RightEdge ||
          hi.HitInfoType==HitInfoType.Footer ||
          hi.HitInfoType==HitInfoType.EmptyRow ||
          hi.HitInfoType==HitInfoType.RowEdge ||

          hi.HitInfoType==HitInfoType.EmptyArea
      );

    }
    public bool DoIsHitSpecifyColumnFilterArea<T>(
      object sender, object hitInfo
    ) {
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return false;
      if (hi.HitInfoType==HitInfoType.Column || hi.HitInfoType==HitInfoType.Button) {
        // The last 20 pixels of a column header or button act as the filter area. For example,
        // with Bounds.Right at 200, X = 185 gives true and X = 175 gives false.
        if (hi.MousePoint.X>hi.Bounds.Right-20) {
          return true;
        }
      }
      return false;
    }
    public void DoSpecifyColumnFilter<T>(
      object sender, ViewControllerEventArgs eA, object hitInfo
    ) {
      TreeView<T> tv=sender as TreeView<T>;
      var column=tv.ColumnFromEventArgs(eA);
      if (column==null || column.Caption==null)
        return;
      Point pt=tv.PointFromEventArgs(eA);
      // Filters come from the tree view's additional data under "IndependentColumnFilters".
      // Without them, or without a captioned column, nothing is queried.
      var filters=tv.GetAdditionalData("IndependentColumnFilters")
        as IndependentColumnFilterBase<T>;
      if (filters==null)
        return;
      filters.QueryNewFilterValueRegularExpression(column, pt);
    }
    public virtual IDataObject DoContentsAsDataObject<T>(
      object sender, ViewControllerEventArgs eA
    ) {
      DataObject dO=new DataObject();
      var tracker=sender as TreeView<T>;
      if (tracker==null)
        return null;
      // The data object carries the tree view's current selection read set. A sender that is not a
      // TreeView<T> yields null.
      CopyPaste.AddDataToDataObject(dO,tracker.SelectionReadSet);
      return dO;
    }
    public virtual DragDropEffects DoPossibleDragDropEffects(
      object sender, ViewControllerEventArgs eA, object contents
    ) {
      return DragDropEffects.All;
    }
    public virtual DragDropEffects DoPossibleDropEffects<T>(
      object sender, ViewControllerEventArgs eA, object hitInfo,
      IDataObject data
    ) {
      // Copy is offered only when a node was hit and that column's implementation can accept the
      // data for the node's value; every other case gives None.
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return DragDropEffects.None;
      var track=sender as TreeView<T>;
      var tn=hi.Node as TreeView<T>.TreeNode;
      if (tn!=null) {
        var col=track.GetColumnImplementation(hi.Column);
        if (col!=null && col.CanSetValueFromDataObject(tn.Value, data)) {
          return DragDropEffects.Copy;
        }
      }
      return DragDropEffects.None;
    }
    public virtual DragDropEffects DoDrop<T>(
      object sender, ViewControllerEventArgs eA, object hitInfo,
      IDataObject data
    ) {
      // Mirrors DoPossibleDropEffects but actually writes the data into the node's value,
      // returning Copy only if the column reports that the write succeeded.
      var hi=hitInfo as TreeListHitInfo;
      if (hi==null)
        return DragDropEffects.None;
      var track=sender as TreeView<T>;
      var tn=hi.Node as TreeView<T>.TreeNode;
      if (tn!=null) {
        var col=track.GetColumnImplementation(hi.Column);
        if (col!=null && col.SetValueFromDataObject(
          tn.Value, data
        )) {
          return DragDropEffects.Copy;
        }
      }

      return DragDropEffects.None;
    }
    public virtual bool DoIsForceImmediateSelection(
      object sender, ViewControllerEventArgs eA, object hitInfo
    ) {
      return true;
    }
    public virtual void DoAdjustSelection(
      object sender, ViewControllerEventArgs eA, object hitInfo
    ) {
    }
    public virtual void DoAdjustSelectionDelayed(
      object sender, ViewControllerEventArgs eA, object hitInfo
    ) {

      // Selects at the mouse point recorded in the hit info, passing true as the second argument
      // to SelectAtPoint.
      TreeListHitInfo thi=(TreeListHitInfo)hitInfo;
      if (thi==null)
        return;
      var tv=(TreeViewBase)(IBasicTreeInfo)sender;
      tv.SelectAtPoint(thi.MousePoint, true);
    }
    public bdsi.Functor<object,ViewControllerEventArgs,bool> MouseUpOverrider {
      get { return mouseUpOverrider; }
      set { mouseUpOverrider = value; }
    }
    public override void MouseUp(
      object sender, ViewControllerEventArgs eA
    ) {
      var mUO=MouseUpOverrider;
      // When the overrider returns true, the event is treated as consumed and the base MouseUp
      // does not run.
      if (mUO!=null) {
        bool mUOR=mUO(sender, eA);
        if (mUOR)
          return;
      }
      base.MouseUp(sender, eA);
    }
    public DefaultViewController()
      : base() {
      // These slots need no element type, so they are set here; the generic ones wait for Init<T>.
      CalcHitInfoFunctor=DoCalcHitInfo;
      IsHitValueFunctor=DoIsHitValue;
      IsHitValueSelectedFunctor=DoIsHitValueSelected;
      IsForceImmediateSelectionFunctor=DoIsForceImmediateSelection;
      IsHitContextMenuAreaFunctor=DoIsHitContextMenuArea;
      AdjustSelectionFunctor=DoAdjustSelection;
      AdjustSelectionDelayedFunctor=DoAdjustSelectionDelayed;
      PossibleDragDropEffectsFunctor=DoPossibleDragDropEffects;
    }
    public virtual void Init<T>(TreeView<T> tV) {
      // Delegates to the parameterless overload, which binds the generic slots for element type T.
      this.Init<T>();
    }

    public virtual void Init<T>() {
      IsHitSpecifyColumnFilterAreaFunctor=DoIsHitSpecifyColumnFilterArea<T>;
      SpecifyColumnFilterFunctor=DoSpecifyColumnFilter<T>;
      PossibleDropEffectsFunctor=DoPossibleDropEffects<T>;
      ContentsAsDataObjectFunctor=DoContentsAsDataObject<T>;
      DropFunctor=DoDrop<T>;
    }

  }

}
