/*
 * Answers named queries about a tree view in the context of a single event. Create binds a
 * TreeView<T> and the event args into an instance and returns its Apply as a functor from a name
 * and an argument collection to an object. Apply resolves the selection sets, the focused cell
 * bounds, the focused node's ancestors, stored drag-over data and tooltip text. It also resolves
 * "AtPoint" sub-queries, which hit-test a point taken from the event and return a column, bounds,
 * hit type, drop-on description, icon tags or the value of the hit node. Unknown names and misses
 * return null.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using System.Drawing;

using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace torneTec.Common.TreeView
{
    public class EventSteererFunctor<T>
    {

        /// <summary>
        /// Both fields are fixed at creation, and every query recomputes its answer from them when
        /// it is called.
        /// </summary>
        private readonly EventArgs m_EventArgs;
        private readonly TreeView<T> m_TreeView;
        private EventSteererFunctor(TreeView<T> tV, EventArgs e) { m_TreeView = tV; m_EventArgs = e; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static Functor<string, ICollection, object> Create(TreeView<T> tV, EventArgs e)
        {
            EventSteererFunctor<T> esF = new EventSteererFunctor<T>(tV, e);
            // The returned functor keeps this instance alive. Hit tests run at query time, so the
            // cursor fallback in GetPoint reflects the mouse position when the query is made.
            return new Functor<string, ICollection, object>(esF.Apply);
        }
        /// <summary>
        /// The point is chosen in order of priority. A MouseEventArgs location is used first;
        /// otherwise a HelpEventArgs screen position is converted to TreeList client coordinates;
        /// otherwise the current screen cursor position is converted. Because the last step always
        /// assigns a value, the result is never null.
        /// </summary>
        private System.Drawing.Point? GetPoint()
        {
            System.Drawing.Point? result = null;
            System.Windows.Forms.MouseEventArgs mA = m_EventArgs as System.Windows.Forms.MouseEventArgs;
            if (mA != null)
                result = mA.Location;
            if (result == null)
            {
                System.Windows.Forms.HelpEventArgs hA = m_EventArgs as System.Windows.Forms.HelpEventArgs;
                if (hA != null)
                    result = m_TreeView.TreeList.PointToClient(hA.MousePos);
            }
            if (result == null)
                result = m_TreeView.TreeList.PointToClient(System.Windows.Forms.Control.MousePosition);
            return result;
        }
        /// <summary>
        /// This returns null only when GetPoint gives no point.
        /// </summary>
        private DevExpress.XtraTreeList.TreeListHitInfo GetTreeListHitInfo()
        {
            DevExpress.XtraTreeList.TreeListHitInfo hI = null;
            System.Drawing.Point? p0 = GetPoint();
            if (p0 != null)
            {
                System.Drawing.Point p = (System.Drawing.Point)p0;
                hI = m_TreeView.TreeList.CalcHitInfo(p);
            }
            return hI;
        }
        /// <summary>
        /// The list starts with the node itself and climbs through its parents. For example, C
        /// under B under A gives [C, B, A], and a null node gives an empty list. Every ancestor
        /// must be a TreeView&lt;T&gt;.TreeNode, or the cast throws.
        /// </summary>
        private System.Collections.Generic.IEnumerable<T> GetParentsOfNode(TreeView<T>.TreeNode tN)
        {
            List<T> r = new List<T>();
            while (tN != null)
            {
                r.Add(tN.Value);
                tN = (TreeView<T>.TreeNode)tN.ParentNode;
            }
            return r;
        }
        /// <summary>
        /// The cell is the one at the node's row in the focused column, not necessarily the column
        /// under the pointer. If there is no row info, the result is false. With no focused column,
        /// an EmptyCellInfo is handed out but false is still returned, so callers that check the
        /// result ignore it.
        /// </summary>
        private bool TryGetCellInfo(DevExpress.XtraTreeList.Nodes.TreeListNode node, out CellInfo cellInfo)
        {
            if (node == null)
            {
                cellInfo = null;
                return false;
            }
            TreeListViewInfo vI = m_TreeView.TreeList.ViewInfo;
            RowInfo rI=vI.RowsInfo[node];
            if (rI == null)
            {
                cellInfo = null;
                return false;
            }
            TreeListColumn fC = m_TreeView.TreeList.FocusedColumn;
            if (fC == null)
            {
                cellInfo = new EmptyCellInfo(null, rI);
                return false;
            }

            cellInfo = rI[fC];
            return cellInfo != null;

        }
        /// <summary>
        /// ImageCollection is read directly, SharedImageCollection through its ImageSource, and a
        /// WinForms ImageList through Images. Any other list type gives false. The index must lie
        /// in the range [0, Count), so a list of 3 images with index 3 gives false.
        /// </summary>
        private static bool TryGetImage(object list, int index, out Image image)
        {
            if (list == null || index < 0)
            {
                image = null;
                return false;
            }
            // List can be ImageCollection, SharedImageCollection or ImageList ...
            // We follow the implementation of ImageList.Images ...
            ImageCollection iC = list as ImageCollection;
            if (iC == null)
            {
                SharedImageCollection sC = list as SharedImageCollection;
                if (sC != null)
                    iC = sC.ImageSource;
            }
            if (iC != null)
            {
                if (iC.Images.Count > index)
                {
                    image = iC.Images[index];
                    return true;
                }
                else
                {
                    image = null;
                    return false;
                }
            }
            System.Windows.Forms.ImageList imgL = list as System.Windows.Forms.ImageList;
            if (imgL != null)
            {
                if (imgL.Images.Count > index)
                {
                    image = imgL.Images[index];
                    return true;
                }
                else
                {
                    image = null;
                    return false;
                }
            }
            image = null;
            return false;
        }
        private object Apply(string name, ICollection args)
        {
            switch (name)
            {
                case "TreeView":
                    return m_TreeView;
                case "SelectionReadSet":
                    return m_TreeView.SelectionReadSet;
                case "SelectionChangeSet":
                    return m_TreeView.SelectionChangeSet;
                case "AtPoint":
                    // Here HitInfo must always be calculated
                    DevExpress.XtraTreeList.TreeListHitInfo hI = GetTreeListHitInfo();
                    if (hI != null)
                    {
                        // hI is set ...

                        string s = null;
                        // Only the first element of args is read, and it counts only if it is a
                        // string. Empty or null args leave s null, which falls to the default case
                        // and returns the hit node's value.
                        if (args != null)
                        {
                            foreach (var el in args)
                            {
                                s = el as string;
                                break;
                            }
                        }
                        switch (s)
                        {
                            // --- From Args -----
                            case "Column":
                                TreeListColumn col = hI.Column;
                                if (col == null)
                                    return null;
                                // The column implementation is looked up from the DevExpress
                                // column; no column under the point gives null.
                                IColumn<T> tC = m_TreeView.GetColumnImplementation(col);
                                return tC;
                            case "ColumnBase":
                                TreeListColumn col2 = hI.Column;
                                if (col2 == null)
                                    return null;
                                IColumn<T> tC2 = m_TreeView.GetColumnImplementationBase(col2);
                                return tC2;

                            case "Bounds":
                                return hI.Bounds;
                            case "HitType":
                                HitInfoType h = hI.HitInfoType;
                                // The hit type is returned as its enum name, for example "Button".
                                return h.ToString();

                            case "DropOnDescription":
                                torneTec.Common.Foundation.GUIDataStructures.Misc.DropOnDescription<T> dOD = new torneTec.Common.Foundation.GUIDataStructures.Misc.DropOnDescription<T>();
                                // Complete set/update of a drop on description
                                dOD.SetAdditionalValue("TreeListHitInfo", hI);
                                // OverExpandButton is true exactly when the pointer is on the
                                // node's expand button.
                                dOD.SetAdditionalValue("OverExpandButton", hI.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Button);
                                TreeView<T>.TreeNode tN = hI.Node as TreeView<T>.TreeNode;
                                if (tN != null)
                                {
                                    TreeListViewInfo vI = m_TreeView.TreeList.ViewInfo;
                                    RowInfo rI = vI.RowsInfo[tN];
                                    Rectangle rect = hI.Bounds;


                                    System.Drawing.Point? p0 = GetPoint();
                                    System.Drawing.Point p = (System.Drawing.Point)p0;

                                    // The row is split into quarters by height. With a height of
                                    // 20, t is 5: within 5 pixels of the top sets hasUp to True,
                                    // within 5 pixels of the bottom sets it to False, and the
                                    // middle leaves it Unknown. The comparison is strict, so
                                    // exactly 5 pixels away counts as the middle. hasLeft is
                                    // always Unknown here.
                                    int t = rect.Height / 4;
                                    TreeView<T>.TreeNode iN = tN;
                                    Bool3 hasLeft = Bool3.Unknown;
                                    Bool3 hasUp = Bool3.Unknown;
                                    if (Math.Abs(p.Y - rect.Top) < t)
                                    {
                                        hasUp = Bool3.True;
                                    }
                                    else
                                        if (Math.Abs(p.Y - rect.Bottom) < t)
                                    {
                                        hasUp = Bool3.False;
                                    }

                                    if (iN != null)
                                    {
                                        dOD.SetDropOnValue(iN.Value,hasLeft,hasUp);
                                        // ParentsOfValue begins with the target node's own value,
                                        // followed by its ancestors.
                                        dOD.SetAdditionalValue("ParentsOfValue", GetParentsOfNode(iN));

                                        TreeView<T>.TreeNode nextNode = (TreeView<T>.TreeNode)iN.NextNode;
                                        // FollowerValue is set only when the node has a NextNode;
                                        // otherwise that key is not added.
                                        if (nextNode != null)
                                        dOD.SetAdditionalValue("FollowerValue", nextNode.Value);
                                    }
                                }
                                return dOD;


                            // these are used to create tooltips
                            case "TypeIcon":
                                TreeListNode tNea = hI.Node;
                                if (tNea != null)
                                {
                                    // A selected node uses SelectImageIndex and other nodes use
                                    // ImageIndex; both are looked up in SelectImageList. The
                                    // result pairs whether the pointer is on the select image with
                                    // the image's Tag.
                                    int imageIndex = hI.Node.Selected ? tNea.SelectImageIndex : tNea.ImageIndex;
                                    Image iM;
                                    if (TryGetImage(m_TreeView.TreeList.SelectImageList, imageIndex, out iM))
                                        return FTuple.Get(hI.HitInfoType == DevExpress.XtraTreeList.HitInfoType.SelectImage, iM.Tag);
                                }
                                // A miss breaks out of the switch to the final return, which gives
                                // null.
                                break;
                            case "StateIcon":
                                TreeListNode tNedx = hI.Node;
                                if (tNedx != null)
                                {
                                    Image iM;
                                    // The state icon comes from StateImageList at the node's
                                    // StateImageIndex. The result pairs whether the pointer is on
                                    // the state image with the image's Tag.
                                    if (TryGetImage(m_TreeView.TreeList.StateImageList, tNedx.StateImageIndex, out iM))
                                        return FTuple.Get(hI.HitInfoType == DevExpress.XtraTreeList.HitInfoType.StateImage, iM.Tag);
                                }
                                break;
                            case "InfoIcon":
                                // CalcHitInfo only returns the whole cell, 
                                // so the error icon bounds are checked here.
                                CellInfo cE;
                                // The error icon is looked up in the hit node's focused-column
                                // cell, and the pointer is then tested against that icon's bounds.
                                // The result pairs that test with the icon's Tag.
                                if (TryGetCellInfo(hI.Node, out cE))
                                {
                                    System.Drawing.Image errIcon = cE.EditorViewInfo?.ErrorIcon;
                                    if (errIcon != null)
                                    {
                                        object ans = errIcon.Tag;
                                        System.Drawing.Point? p0 = GetPoint();
                                        if (p0 == null)
                                            return FTuple.Get(false, ans); // don't know !!!
                                        System.Drawing.Point p = (System.Drawing.Point)p0;
                                        System.Drawing.Rectangle rect = cE.EditorViewInfo.ErrorIconBounds;
                                        bool flag = rect.Contains(p);
                                        return FTuple.Get(flag, ans);
                                    }
                                }
                                break;

                            default:
                                // --- From Node ----
                                TreeView<T>.TreeNode hitNode = hI.Node as TreeView<T>.TreeNode;
                                if (hitNode != null)
                                    return (object)hitNode.Value;
                                return null;
                        }
                    }
                    break;
                case "FocusRect":
                    CellInfo cell;
                    // The result is the bounds of the focused node's cell in the focused column;
                    // with no focused node or column, null is returned.
                    if (TryGetCellInfo(m_TreeView.TreeList.FocusedNode, out cell))
                        return cell.Bounds;
                    break;
                case "FocusedNodeParents":
                    TreeListNode fN = m_TreeView.TreeList.FocusedNode;
                    if (fN != null)
                        return GetParentsOfNode((TreeView<T>.TreeNode)(fN));
                    break;

                case "LastDragOverOriginalEventArgs":
                    // Both drag-over values are read from fields that the tree view stores, and
                    // they are returned as they are.
                    return m_TreeView.lastDragOverEventArgs;
                case "LastDragOverTime":
                    return m_TreeView.lastDragOverTime;
                case "ToolTip":
                    var ttE = m_EventArgs as ToolTipControllerShowEventArgs;
                    if (ttE == null)
                        return null;
                    // A tooltip event with no tooltip gives an empty string, while a non-tooltip
                    // event gives null, so callers can tell the two cases apart.
                    return ttE.ToolTip ?? string.Empty;
            }
            return null;
        }
    }
}
