/*
 * Routes the tree view's key events: key down and key press go straight to the shared default
 * handlers, while key up first checks for the context-menu keys and for Return. A context-menu key
 * asks the tree's view controller for a menu and, when a focus rectangle is known, shows it beside
 * the focused item and marks the key handled. Return runs the context menu's default entry. Every
 * other key up, and a context-menu key that yields no menu or no rectangle, ends in the default
 * key-up handler.
 */
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.TreeView;
using System.Windows.Forms;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// Default extended key input class for the cdxUI.
    /// </summary>
    public class DSBaseViewControllerKey : SimpleViewControllerKey
    {
        /// <summary>
        /// The tree whose view controller builds the context menu and whose client coordinates the
        /// focus rectangle is given in.
        /// </summary>
        private TreeView<object> m_TreeView = null;
        private DSContextMenu m_Menu;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tree">TreeView associated with this DSBaseViewControllerKey.</param>
        /// <param name="menu">Context menu associated with this DSBaseViewControllerKey.</param>
        public DSBaseViewControllerKey(TreeView<object> tree, DSContextMenu menu)
        {
            this.m_TreeView = tree;
            this.m_Menu = menu;
            // The base class calls these functors for each key event, so they must be set here in
            // the constructor; the method names are used as spelled.
            base.KeyDownFunctor = this.DefautKeyDown;
            base.KeyPressFunctor = this.DefautKeyPress;
            base.KeyUpFunctor = this.DefautKeyUp;
        }
        private void DefautKeyDown(object sender, ViewControllerEventArgs eA)
        {
            DefaultViewControllerKey<object>.DefaultKeyDownEventHandler(sender, eA, "ConfigurationManager.DSBaseViewControllerKey");
        }
        private void DefautKeyPress(object sender, ViewControllerEventArgs eA)
        {
            DefaultViewControllerKey<object>.DefaultKeyPressEventHandler(sender, eA, "ConfigurationManager.DSBaseViewControllerKey");
        }

        private void DefautKeyUp(object sender, ViewControllerEventArgs eA)
        {
            KeyEventArgs kE = eA.OriginalEventArgs as KeyEventArgs;
            if (kE == null)
            {
                // not a key event
                return;
            }

            // && binds tighter than ||, so this reads (F10 with Shift) or Apps; the Apps key opens
            // the menu whatever modifiers are held.
            if (System.Windows.Forms.Keys.F10 == kE.KeyCode && kE.Shift || System.Windows.Forms.Keys.Apps == kE.KeyCode)
            {
                // Context Menu
                ContextMenuStrip cM = m_TreeView.ViewController.ContextMenu(sender, eA);
                if (cM != null)
                {
                    // The focus rectangle arrives as a boxed Rectangle in tree-client coordinates;
                    // without it no menu is shown and the key goes on to the default handler.
                    object r = eA.Info.Query("FocusRect");
                    if (r != null)
                    {
                        System.Drawing.Rectangle rect = (System.Drawing.Rectangle)r;
                        rect = m_TreeView.RectangleToScreen(rect);
                        // The menu opens 2 pixels right of the rectangle's left edge, halfway down
                        // it: a screen rectangle at (100, 40) with height 18 gives the point (102,
                        // 49).
                        System.Drawing.Point p = new System.Drawing.Point(rect.Location.X + 2, rect.Location.Y + (rect.Height / 2));
                        cM.Show(p);
                        kE.Handled = true;
                        // Returning here skips the default key-up handler for a key that has
                        // already opened the menu.
                        return;
                    }
                }
            }
            else
            {
                if (Keys.Return == kE.KeyCode)
                {
                    // Return is handled here and still passed on to the default key-up handler
                    // below.
                    m_Menu.ExecuteDefaultMenuEntry();
                }
            }
            DefaultViewControllerKey<object>.DefaultKeyUpEventHandler(sender, eA, "ConfigurationManager.DSBaseViewControllerKey");
        }
    }
}
