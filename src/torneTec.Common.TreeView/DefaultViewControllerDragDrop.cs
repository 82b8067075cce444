/*
 * Sets up drag and drop for a TreeView<T>. The constructor installs a start-drag handler that
 * packs the tree view's current selection into a DataObject and starts a copy-only drag.
 * DragDropOnNode, once installed on a controller, supplies its drag-over, drop and leave handlers.
 * During drag-over it asks the event info for a drop-on description at the pointer, hands it to
 * the tree view for drawing, and allows Copy only while the pointer is over a node. On drop it
 * clears that drawing and passes the target node's value and the dropped data to DropOnFunctor; on
 * leave it only clears the drawing.
 */
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;

using Point = System.Drawing.Point;
using DragEventArgs = System.Windows.Forms.DragEventArgs;

namespace torneTec.Common.TreeView
{
   /// <summary>
   /// Default implementation for drag and drop
   /// </summary>
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
   public class DefaultViewControllerDragDrop<T> : SimpleViewControllerDragDrop
   {
      /// <summary>
      /// Default constructor
      /// </summary>
      public DefaultViewControllerDragDrop()
      {
         // StartDragFromSelection holds no state, so one instance per controller is enough; its
         // StartDrag becomes the controller's start-drag handler.
         StartDragFromSelection sd = new StartDragFromSelection();
         StartDragFunctor = new VoidFunctor<object, ViewControllerEventArgs>(sd.StartDrag);

      }
      public class StartDragFromSelection
      {
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
         public void StartDrag(object sender, ViewControllerEventArgs eA)
         {

            // A sender that is not a TreeView<T> ends the call without starting a drag.
            TreeView<T> tV = sender as TreeView<T>;
            if (tV == null)
            {
               return;
            }

            // Initiate the Dragging
            DataObject d = new DataObject();

            // The selection is written through CopyPaste, so SetDropOnFunctor can read it back
            // with CopyPaste.GetDataFromDataObject on the receiving side.
            CopyPaste.AddDataToDataObject(d, tV.SelectionReadSet);

            Control xC = sender as Control;
            // Copy is the only effect offered, so a drop target cannot turn this drag into a move.
            // DoDragDrop returns only after the drag operation ends.
            DragDropEffects effect = xC.DoDragDrop(d, DragDropEffects.Copy);

         }
      }
      /// <summary>
      /// Utility class that implements Drag Drop behavior
      /// </summary>
      /// <remarks>To implement drag drop on the tree list, attach instances of this class to viewcontroller property</remarks>    
      public class DragDropOnNode
      {
         /// <summary>
         /// This stays null until DropOnFunctor or SetDropOnFunctor assigns it; while it is null,
         /// DragDrop finds the node but calls nothing.
         /// </summary>
         private VoidFunctor<T, IDataObject> m_DropOnFunctor;

         /// <summary>
         /// Installs the drag drop behavior on the ViewController vC
         /// </summary>
         public void Install(DefaultViewControllerDragDrop<T> vC)
         {
            // Install replaces the controller's existing drag-over, drop and leave functors and
            // leaves StartDragFunctor alone. Each handler is bound to this instance, so a
            // DropOnFunctor assigned later still takes effect without installing again.
            vC.DragOverFunctor = new VoidFunctor<object, ViewControllerEventArgs>(DragOver);
            vC.DragDropFunctor = new VoidFunctor<object, ViewControllerEventArgs>(DragDrop);
            vC.DragLeaveFunctor = new VoidFunctor<object, ViewControllerEventArgs>(DragLeave);

         }
         /// <summary>
         /// Drop on functor
         /// </summary>
         public VoidFunctor<T, IDataObject> DropOnFunctor
         {
            get
            {
               return m_DropOnFunctor;
            }
            set
            {
               m_DropOnFunctor = value;
            }
         }

         /// <summary>
         /// Sets a simpler drop on functor that uses the logical content of the dataobject
         /// </summary>
         public void SetDropOnFunctor(VoidFunctor<T, object> f)
         {
            // The wrapper turns the raw IDataObject back into the logical content with
            // CopyPaste.GetDataFromDataObject before calling f. It replaces any DropOnFunctor set
            // before.
            DropOnFunctor = new VoidFunctor<T, IDataObject>
               (
               (T t, IDataObject dO) =>
               {
                  f(t, CopyPaste.GetDataFromDataObject(dO));
               }
               );
         }

         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
         public void DragOver(object sender, ViewControllerEventArgs eA)
         {

            DragEventArgs dE = eA.OriginalEventArgs as DragEventArgs;
            TreeView<T> tV = sender as TreeView<T>;

            // Both the DragEventArgs and the TreeView<T> are needed below; if either is missing,
            // the drop effect is left unchanged.
            if (dE == null || tV == null)
            {
               return;
            }

            // Any result that is not an IDropOnDescription<T> becomes null, which clears the drawn
            // indicator in the same way DragLeave does.
            IDropOnDescription<T> dropOnInfo = eA.Info.Query("AtPoint", "DropOnDescription") as IDropOnDescription<T>;
            tV.DrawDropOnDescription = dropOnInfo;


            Point p = new Point(dE.X, dE.Y);
            // DragEventArgs carries screen coordinates, so they must be converted to client
            // coordinates before the hit test.
            p = tV.PointToClient(p);
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = tV.TreeList.CalcHitInfo(p);


            // Resetting to None first means a pointer that is off every node, or a source that
            // does not permit Copy, is refused.
            dE.Effect = System.Windows.Forms.DragDropEffects.None;
            // This is a bit test. For example, AllowedEffect = Copy|Move still has the Copy bit
            // set, so the drop is accepted as Copy.
            if (hitInfo.Node != null && (dE.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
               dE.Effect = DragDropEffects.Copy;

            }


         }

         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
         public void DragLeave(object sender, ViewControllerEventArgs eA)
         {
            DragEventArgs dE = eA.OriginalEventArgs as DragEventArgs;
            TreeView<T> tV = sender as TreeView<T>;
            if (tV == null)
            {
               return;
            }

            // Clearing the description removes the drop indicator once the pointer leaves the tree
            // view.
            tV.DrawDropOnDescription = null;

         }
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
         public void DragDrop(object sender, ViewControllerEventArgs eA)
         {
            TreeView<T> tV = sender as TreeView<T>;
            if (tV == null)
            {
               return;
            }


            // The indicator is cleared before any other check, so it disappears even when the drop
            // lands outside a node or the event args are missing.
            tV.DrawDropOnDescription = null;

            DragEventArgs dE = eA.OriginalEventArgs as DragEventArgs;
            if (dE == null)
            {
               return;
            }

            Point p = new Point(dE.X, dE.Y);
            p = tV.PointToClient(p);
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = tV.TreeList.CalcHitInfo(p);

            TreeView<T>.TreeNode tN;


            // A drop on empty space hits no node, so nothing is passed on.
            if (hitInfo.Node != null)
            {

               // This cast requires the hit node to be a TreeView<T>.TreeNode; any other node type
               // throws InvalidCastException.
               tN = (TreeView<T>.TreeNode)hitInfo.Node;
               T t = tN.Value;
               if (DropOnFunctor != null)
               {
                  // The raw IDataObject is passed here. Functors set through SetDropOnFunctor
                  // unwrap it themselves.
                  DropOnFunctor(t, dE.Data);
               }

            }
         }
      }
   }
}
