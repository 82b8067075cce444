/*
 * Handles keyboard input for a TreeView<T> through the view-controller key interface. The instance
 * methods forward to static handlers, passing a label that names the caller. On key down, numpad
 * Multiply expands the focused node through the tree view. On key up, the Apps key asks the
 * sender's view controller for a context menu and shows it. KeyPress does nothing.
 */
using System.Windows.Forms;

using torneTec.Common.Foundation.GUIInterfaces;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;


namespace torneTec.Common.TreeView
{
   public class DefaultViewControllerKey<T> : IViewControllerKey
   {
      public static void DefaultKeyDownEventHandler(object sender, ViewControllerEventArgs eA, string dynEnv)
      {

         KeyEventArgs kE = eA.OriginalEventArgs as KeyEventArgs;
         TreeView<T> tV = sender as TreeView<T>;
         if (kE == null || tV == null)
         {
            return;
         }

         // Only a DevExpress TreeList implementation is handled; any other implementation ignores
         // the key.
         DevExpress.XtraTreeList.TreeList xTL = tV.TreeViewImplementation as DevExpress.XtraTreeList.TreeList;
         if (xTL == null)
         {
            return;
         }

         // A key that an earlier handler already marked as handled is left alone.
         if (kE.Handled)
         {
            return;
         }

         Keys k = kE.KeyCode;

         // Both values are passed unchanged to tV.ExpandCollapse, which gives them their meaning.
         int maxSteps = 1000;
         int level = 6;

         switch (k)
         {
            case Keys.Multiply:
               TreeListNode fN = xTL.FocusedNode;
               tV.ExpandCollapse(fN, true, maxSteps, level);
               // Setting Handled and SuppressKeyPress stops the TreeList's own handling of the key
               // and the KeyPress event that would follow.
               kE.Handled = true;
               kE.SuppressKeyPress = true;
               return;
         }
      }
      public static void DefaultKeyUpEventHandler(object sender, ViewControllerEventArgs eA, string dynEnv)
      {
         // This direct cast requires OriginalEventArgs to be a KeyEventArgs. Any other type throws
         // InvalidCastException, unlike the tolerant casts in the key-down handler.
         KeyEventArgs kE = (KeyEventArgs)eA.OriginalEventArgs;

         if (kE.KeyCode == Keys.Apps)
         {
            IViewControllerProvider ivC = sender as IViewControllerProvider;
            if (ivC != null && ivC.ViewController != null)
            {
               // * Only uses context menu and has no other handler concept
               ContextMenuStrip cS = ivC.ViewController.ContextMenu(sender, eA);
               if (cS != null)
               {
                  // The menu opens at a fixed offset of 40,40 in the sender's client coordinates,
                  // not at the focused node.
                  System.Drawing.Point p = new System.Drawing.Point(40, 40);
                  cS.Show(sender as System.Windows.Forms.Control, p);
               }
            }
         }
      }
      public static void DefaultKeyPressEventHandler(object sender, ViewControllerEventArgs eA, string dynEnv)
      {


      }

      #region IViewControllerKey Members

      public void KeyDown(object sender, ViewControllerEventArgs eA)
      {
         DefaultKeyDownEventHandler(sender, eA, "TreeView.DefaultViewControllerKey.KeyDown");

      }

      public void KeyPress(object sender, ViewControllerEventArgs eA)
      {
      }

      public void KeyUp(object sender, ViewControllerEventArgs eA)
      {
         DefaultKeyUpEventHandler(sender, eA, "TreeView.DefaultViewControllerKey.KeyUp");
      }

      #endregion
   }
}
