/*
 * Builds the tree view's right-click and drop menus from the menu-item forests that platform nodes
 * expose, and keeps a filter label above the tree. ContextMenuFunctor assembles one
 * ContextMenuStrip from the global "DefaultNode" entries, then the global entries matching the
 * selected node's type, then the node's own entries, appends DeviceContextMenu's fixed entries and
 * prunes separators and entries that do not apply. Each new strip replaces the previous one, whose
 * generated items are unhooked and disposed while the shared fixed entries are detached first.
 * Menu clicks close every open drop-down and invoke the clicked item's IPlatformMenuItem.
 * SetGlobalContextmenu must be called before global entries or the default node can contribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using System.Collections.ObjectModel;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// class creates dedicated context menu of the treeview
    /// </summary>
    public sealed class DSContextMenu : IDisposable
    {
        #region Constructor & Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tree">TreeView, which needs a context menu</param>
        public DSContextMenu(TreeView<object> tree, PlatformNavigatorController controller, IntPtr parentHandle)
        {
            this.m_TreeView = tree;
            // m_ContextMenu supplies the fixed entries and holds the filter state; its accessible
            // name is set equal to its control name.
            this.m_ContextMenu = new DeviceContextMenu();
            this.m_ContextMenu.Name = "dsContextMenu";
            this.m_ContextMenu.AccessibleName = m_ContextMenu.Name;
            m_PNController = controller;
            m_ParentHandle = parentHandle;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The name of the context menu entry which should be executed via the Enter key
        /// </summary>
        public string DefaultEntry
        {
            get
            {
                // Compared with each item's DisplayText in CreateContextMenu and with the first
                // strip item's text in ExecuteDefaultMenuEntry; null marks no entry as default.
                return m_DefaultEntry;
            }
            set
            {
                m_DefaultEntry = value;
            }
        }
        /// <summary>
        /// If true all entries are visible
        /// </summary>
        public bool ShowAllEntries
        {
            get
            {
                return m_ShowAllEntries;
            }
            set
            {
                // When false, ContextMenuFunctor removes the filter and customize-columns fixed
                // entries from every strip it builds.
                m_ShowAllEntries = value;
            }
        }
        #endregion

        #region Private member

        private TreeView<object> m_TreeView;
        private string m_DefaultEntry;
        private bool m_IsDisposed;
        private bool m_ShowAllEntries;
        private DeviceContextMenu m_ContextMenu;
        /// <summary>
        /// Exists only while a filter is active; SetFilter creates it and disposes it again.
        /// </summary>
        private Label m_FilterLable;
        private PlatformNavigatorController m_PNController;
        /// <summary>
        /// Height in pixels taken from the tree's area for the filter label while it is shown.
        /// </summary>
        private int m_LableSize = 16;
        /// <summary>
        /// Native window that receives the filter label as a child.
        /// </summary>
        private IntPtr m_ParentHandle;
        /// <summary>
        /// Searched by node Type in FindNode; null until SetGlobalContextmenu is called, and
        /// ContextMenuFunctor skips global entries while it is null.
        /// </summary>
        private IForest<object> m_GlobalMenu;
        /// <summary>
        /// Global node of Type "DefaultNode"; its entries are added to every context menu ahead of
        /// all others.
        /// </summary>
        private IPlatformNode m_DefaultNode;
        /// <summary>
        /// Keys of fixed entries in DeviceContextMenu, used with RemoveByKey to drop them from a
        /// strip.
        /// </summary>
        private const string indexCollapseAll = "collapseAllToolStripMenuItem";
        private const string indexExpandAll = "expandAllToolStripMenuItem";
        private const string indexFilter = "contextMenuFilter";
        private const string indexCustomize = "customizeColumnsToolStripMenuItem";
        /// <summary>
        /// The last strip of each kind is kept so the next build can unhook and dispose it.
        /// </summary>
        private ContextMenuStrip currentDropContextMenu = null;
        private ContextMenuStrip currentContextMenu = null;
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose the context menu of the dedicated treeview.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A repeated Dispose returns at once; the flag is set before cleanup so a failing
            // cleanup is not retried.
            if (this.m_IsDisposed)
            {
                return;
            }
            m_IsDisposed = true;
            if (disposing)
            {
                if (this.m_ContextMenu != null)
                {
                    this.m_ContextMenu.Dispose();
                }
                if (m_FilterLable != null)
                {
                    m_FilterLable.Dispose();
                }
            }
        }

        #endregion

        #region Public interface
        /// <summary>
        /// Expand / Collapse View
        /// </summary>
        /// <param name="bExpand">wether to expand or collapse</param>
        public void ExpandAll(bool bExpand)
        {
            // Only the focused node is passed, so expanding or collapsing covers that node's
            // subtree.
            object ob = m_TreeView.GetFocusedNode<object>();
            this.m_TreeView.ExpandCollapse<object>(new object[] { ob }, bExpand, 200, null);
        }

        /// <summary>
        /// Show the Column form for a dedicated treeview
        /// </summary>
        public void ShowColumnForm()
        {
            System.Windows.Forms.Form form = m_TreeView.ShowCustomizationForm(null);
            // TopMost keeps the column customization form above other windows.
            form.TopMost = true;
        }

        /// <summary>
        /// Set the content size according to the actual size of the user control
        /// </summary>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        public void SetContentSize(int cx, int cy)
        {
            // Without a filter label nothing is resized; with one, the controller gets the height
            // less the label height, e.g. cy 300 gives 284 for content and 16 for the label, and
            // returns the label's width.
            if (m_FilterLable != null)
            {
                int wt = m_PNController.ResizeUserControl(cx, cy - m_LableSize, m_LableSize);
                m_FilterLable.Size = new Size(wt, m_LableSize);
            }
        }

        /// <summary>
        /// Set the filter of the treeview.
        /// </summary>
        public void SetFilter()
        {
            // An active filter creates the label if needed and refreshes its text; no filter
            // removes the label and gives its height back to the tree.
            if (m_ContextMenu.Filter != ActiveFilter.NoFilter)
            {
                // check if there is already a lable
                if (m_FilterLable == null)
                {
                    // The tree's current height less the label height is passed as the new content
                    // height, and the returned width sizes the label.
                    int wt = m_PNController.ResizeUserControl(-1, m_TreeView.Height - m_LableSize, m_LableSize);
                    m_FilterLable = new Label();
                    m_FilterLable.Size = new Size(wt, m_LableSize);
                    m_FilterLable.Location = new System.Drawing.Point(0, 0);
                    m_FilterLable.BackColor = SystemColors.Control;
                    m_FilterLable.TabIndex = 1;
                    m_FilterLable.TextAlign = ContentAlignment.BottomLeft;
                    try { NativeMethods.SetParent(m_FilterLable.Handle, this.m_ParentHandle); }
                    // Without user32 (Mono) the label goes into the WinForms control that owns the handle.
                    catch (TypeLoadException) { Control.FromHandle(m_ParentHandle)?.Controls.Add(m_FilterLable); }
                    m_FilterLable.Visible = true;
                    m_FilterLable.Name = "dsFilterLable";
                    m_FilterLable.AccessibleName = m_FilterLable.Name;
                    m_FilterLable.AutoEllipsis = true;
                    m_FilterLable.AutoSize = false;
                    // The label uses a bold version of the tree's font.
                    m_FilterLable.Font = new Font(m_TreeView.Font, FontStyle.Bold);
                }
                Collection<string> filterNames = m_ContextMenu.FilterNames();
                // Names are joined with ", " after "Filter: ": ["Type", "State"] gives j = 1, the
                // loop appends "Type, " and the last line "State", so the text is "Filter: Type,
                // State"; one name skips the loop.
                int j = filterNames.Count - 1;
                int i = 0;
                string s = "Filter: ";
                while (i < j)
                {
                    s += filterNames[i] + ", ";
                    i++;
                }
                s += filterNames[j];
                m_FilterLable.Text = s;
            }
            else
            {
                if (m_FilterLable != null)
                {
                    // The height is restored by the label height and 0 is reserved for the label
                    // before it is disposed.
                    int wt = m_PNController.ResizeUserControl(-1, m_TreeView.Height + m_LableSize, 0);
                    m_FilterLable.Dispose();
                    m_FilterLable = null;
                }
            }
            // The controller's SetForest runs after every filter change, whether the label was
            // added, updated or removed.
            this.m_PNController.SetForest();
        }

        /// <summary>
        /// The actual filter
        /// </summary>
        public ActiveFilter Filter
        {
            get
            {
                // The filter state lives in m_ContextMenu; this only reads it.
                return m_ContextMenu.Filter;
            }
        }
       
        /// <summary>
        /// Functor for the context menu handling.
        /// </summary>
        /// <param name="sender">Sender reference. This is the mother TreeView in this case.</param>
        /// <param name="eA">ContextMenu arguments which are none in this case.</param>
        /// <returns>Content of the context menu or null if there is no contextmenu.</returns>
        public ContextMenuStrip ContextMenuFunctor(object sender, ViewControllerEventArgs eA)
        {
            // Returns null when the sender is not a TreeView<object>; when its SelectionReadSet is
            // null the previous strip, or null, is returned unchanged.
            TreeView<object> tv = sender as TreeView<object>;
            if (tv == null)
                return null;

            if (tv.SelectionReadSet != null)
            {
                // get a structure that will have all UI elements of the one and only context menu which we'll show.
                this.TerminateContextMenuStrip(currentContextMenu);
                currentContextMenu = new ContextMenuStrip();
                currentContextMenu.ShowImageMargin = true;
                currentContextMenu.ShowCheckMargin = false;
                currentContextMenu.ImageList = new System.Windows.Forms.ImageList();
                currentContextMenu.ImageList.ColorDepth = ColorDepth.Depth32Bit;
                currentContextMenu.ImageList.ImageSize = new Size(16, 16);
                currentContextMenu.ImageList.TransparentColor = Color.Magenta;

                IPlatformNode node = null;
                IEnumerable<Object> multiSelection = null;
                IEnumerator<object> enm = tv.SelectionReadSet.GetEnumerator();
                IForest<IPlatformMenuItem> m = null;
                // Only the first element of the selection is examined: either a single
                // IPlatformNode, or an enumerable (a multi-selection) whose first IPlatformNode
                // supplies node and menu.
                if (enm.MoveNext())
                {
                    node = enm.Current as IPlatformNode;
                    if (node != null)
                    {
                        m = node.ContextMenu as IForest<IPlatformMenuItem>;
                    }
                    else
                    {
                        multiSelection = enm.Current as IEnumerable<Object>;
                        if (multiSelection != null)
                        {
                            foreach (object obj in multiSelection)
                            {
                                node = obj as IPlatformNode;
                                if (node != null)
                                {
                                    m = node.ContextMenu as IForest<IPlatformMenuItem>;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Default-node entries come first, so they head the menu whatever is selected.
                if (m_DefaultNode != null)
                {
                    IForest<IPlatformMenuItem> localEntries = m_DefaultNode.ContextMenu as IForest<IPlatformMenuItem>;
                    if (localEntries != null)
                    {
                        foreach (IPlatformMenuItem root in localEntries.TopNodes)
                        {
                            this.CreateContextMenu(root, null, currentContextMenu);
                        }
                    }
                }
                if (m_GlobalMenu != null && node != null)
                {
                    // Type names are folded to a global key: "DeviceX" becomes "Device",
                    // "SubInterfaceX" becomes "Interface", "SubDeviceX" becomes "SubDevice"; other
                    // names, empty or null, are looked up as they are.
                    string nodeName = node.Type;
                    if (!string.IsNullOrEmpty(nodeName))
                    {
                        if (nodeName.StartsWith("Device"))
                        {
                            nodeName = "Device";
                        }
                        else if (nodeName.StartsWith("SubInterface"))
                        {
                            nodeName = "Interface";
                        }
                        else if (nodeName.StartsWith("SubDevice"))
                        {
                            nodeName = "SubDevice";
                        }
                    }
                    IPlatformNode globalEntry = null;
                    // FindNode searches the global forest depth-first and returns the first node
                    // whose Type matches, or null.
                    globalEntry = this.FindNode(nodeName);
                    if (globalEntry != null)
                    {
                        IForest<IPlatformMenuItem> globalEntries = globalEntry.ContextMenu as IForest<IPlatformMenuItem>;
                        if (globalEntries != null)
                        {
                            foreach (IPlatformMenuItem root in globalEntries.TopNodes)
                            {
                                this.CreateContextMenu(root, null, currentContextMenu);
                            }
                        }
                    }
                }

                // The selected node's own entries follow the global ones.
                if (node != null || multiSelection != null)
                {
                    if (m != null)
                    {
                        foreach (IPlatformMenuItem root in m.TopNodes)
                        {
                            this.CreateContextMenu(root, null, currentContextMenu);
                        }
                    }
                }
                // m_ContextMenu gets this instance before its fixed entries are appended after all
                // generated entries.
                m_ContextMenu.SetTree(this);
                currentContextMenu.Items.AddRange(m_ContextMenu.ContextMenus());
                if (currentContextMenu.Items != null)
                {
                    if (0 < currentContextMenu.Items.Count)
                    {
                        // A separator left at the top, such as one produced by an item of
                        // separator type, is dropped.
                        ToolStripSeparator sep = currentContextMenu.Items[0] as ToolStripSeparator;
                        if (sep != null)
                        {
                            currentContextMenu.Items.RemoveAt(0);
                        }
                    }

                    // With no node selected, the expand and collapse entries are removed;
                    // RemoveByKey's NotSupportedException is caught and ignored.
                    if (node == null && multiSelection == null)
                    {
                        try
                        {
                            currentContextMenu.Items.RemoveByKey(indexCollapseAll);
                            currentContextMenu.Items.RemoveByKey(indexExpandAll);
                        }
                        catch (NotSupportedException)
                        {
                        }
                    }
                    else
                    {
                        // bRemove becomes true as soon as a selected node has at least one child;
                        // the expand and collapse entries stay only in that case.
                        bool bRemove = false;
                        if (multiSelection != null)
                        {
                            foreach (object obj in multiSelection)
                            {
                                node = obj as IPlatformNode;
                                if (node != null)
                                {
                                    foreach (IPlatformNode child in node)
                                    {
                                        bRemove = true;
                                        break;
                                    }
                                }
                                if (bRemove)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (IPlatformNode child in node)
                            {
                                bRemove = true;
                                break;
                            }
                        }
                        if (!bRemove)
                        {
                            try
                            {
                              currentContextMenu.Items.RemoveByKey(indexCollapseAll);
                              currentContextMenu.Items.RemoveByKey(indexExpandAll);
                            }
                            catch (NotSupportedException)
                            {
                            }
                        }
                    }
                    // Filter and column customization entries appear only when ShowAllEntries is
                    // set.
                    if (!m_ShowAllEntries)
                    {
                        currentContextMenu.Items.RemoveByKey(indexFilter);
                        currentContextMenu.Items.RemoveByKey(indexCustomize);
                    }
                    if (0 < currentContextMenu.Items.Count)
                    {
                        // The trailing item is removed only if its type name is exactly
                        // "ToolStripSeparator".
                        if (currentContextMenu.Items[currentContextMenu.Items.Count - 1] != null &&
                            currentContextMenu.Items[currentContextMenu.Items.Count - 1].GetType().Name == "ToolStripSeparator")
                        {
                            try
                            {
                                currentContextMenu.Items.RemoveAt(currentContextMenu.Items.Count - 1);
                            }
                            catch (NotSupportedException)
                            {
                            }
                        }
                    }

                    // remove double separators
                    if (currentContextMenu.Items.Count > 1)
                    {
                        // A snapshot is taken so removals do not disturb the pairs being compared:
                        // [A, sep, sep, B] loses its second separator.
                        List<ToolStripItem> tsi = new List<ToolStripItem>();
                        foreach (ToolStripItem item in currentContextMenu.Items)
                        {
                            tsi.Add(item);
                        }
                        for (int i = 1; i < tsi.Count; ++i)
                        {
                            if (tsi[i - 1] is ToolStripSeparator && tsi[i] is ToolStripSeparator)
                            {
                                currentContextMenu.Items.Remove(tsi[i]);
                            }
                        }
                    }
                }
            }
            // The strip stays in currentContextMenu until the next build disposes it.
            return currentContextMenu;
        }

        /// <summary>
        /// Functor for the drop context menu handling.
        /// </summary>
        /// <param name="droppedObjects">dropped objects</param>
        /// <param name="targetNode">target</param>
        /// <param name="point">position where to show context menu</param>
        public void DropContextMenuFunctor(string[] droppedObjects, IPlatformNode targetNode, System.Drawing.Point point)
        {
            // Without a target node no drop menu is built or shown.
            if (targetNode != null)
            {
                this.TerminateContextMenuStrip(currentDropContextMenu);
                currentDropContextMenu = new ContextMenuStrip();
                currentDropContextMenu.ShowImageMargin = true;
                currentDropContextMenu.ShowCheckMargin = false;
                currentDropContextMenu.ImageList = new System.Windows.Forms.ImageList();
                currentDropContextMenu.ImageList.ColorDepth = ColorDepth.Depth32Bit;
                currentDropContextMenu.ImageList.ImageSize = new Size(16, 16);
                currentDropContextMenu.ImageList.TransparentColor = Color.Magenta;
                // The dropped names ride in the strip's Tag; Show_ItemClicked passes that Tag to
                // Invoke when the click comes through the strip.
                currentDropContextMenu.Tag = droppedObjects;
                IForest<IPlatformMenuItem> m = targetNode.DropContextMenu as IForest<IPlatformMenuItem>;
                if (m != null)
                {
                    foreach (IPlatformMenuItem root in m.TopNodes)
                    {
                        this.CreateContextMenu(root, null, currentDropContextMenu);
                    }
                }
                // The menu window is brought to the foreground before showing; where user32 cannot
                // be loaded the call is skipped.
                try { UnsafeNativeMethods.SetForegroundWindow(new HandleRef(currentDropContextMenu, currentDropContextMenu.Handle)); }
                catch (TypeLoadException) { }
                currentDropContextMenu.Show(point);
                currentDropContextMenu.Focus();
            }
        }

        #endregion

        #region Private methods
        private void TerminateContextMenuStrip(ContextMenuStrip cms)
        {
            if (cms != null)
            {
                // The fixed entries (DeviceContextMenu.ContextMenus) go into every menu: they leave it, not disposed with it.
                foreach (ToolStripItem item in Array.FindAll(m_ContextMenu.ContextMenus(), cms.Items.Contains))
                {
                    cms.Items.Remove(item);
                }
                // Menu items are collected first because disposing them while enumerating Items
                // would change the collection.
                List<ToolStripMenuItem> todispose = new List<ToolStripMenuItem>();
                foreach (object obj in cms.Items)
                {
                    if (obj is ToolStripMenuItem)
                    {
                        todispose.Add(obj as ToolStripMenuItem);
                    }
                }
                foreach (ToolStripMenuItem item in todispose)
                {
                    this.RemoveToolStripMenuItemsClickEventHandlerRecursive(item);
                }
                // The strip's handler is unhooked before the strip itself is disposed.
                cms.Click -= new EventHandler(Show_ItemClicked);
                cms.Dispose();
                cms = null;
            }
        }

        /// <summary>
        /// Walks the submenu tree depth-first, unhooking and disposing children before their parent
        /// item.
        /// </summary>
        private void RemoveToolStripMenuItemsClickEventHandlerRecursive(ToolStripMenuItem item)
        {
            if (item != null)
            {
                List<ToolStripMenuItem> todispose = new List<ToolStripMenuItem>();
                foreach (object obj in item.DropDownItems)
                {
                    if (obj is ToolStripMenuItem)
                    {
                        todispose.Add(obj as ToolStripMenuItem);
                    }
                }
                foreach (ToolStripMenuItem child in todispose)
                {
                    this.RemoveToolStripMenuItemsClickEventHandlerRecursive(child);
                }
                item.Click -= new EventHandler(Show_ItemClicked);
                item.Dispose();
            }
        }

        /// <summary>
        /// Depth-first search over the global forest in top-node order; string.Compare is
        /// case-sensitive, so "device" does not match "Device". Callers reach it only with
        /// m_GlobalMenu set.
        /// </summary>
        private IPlatformNode FindNode(string nodeName)
        {
            IPlatformNode node;
            foreach (object obj in m_GlobalMenu.TopNodes)
            {
                node = obj as IPlatformNode;
                if (node != null)
                {
                    if (string.Compare(node.Type, nodeName) == 0)
                    {
                        return node;
                    }
                    IPlatformNode childNode = CheckChildren(m_GlobalMenu.Children(node), nodeName);
                    if (childNode != null)
                    {
                        return childNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same match as FindNode one level down, reading each node's children through
        /// m_GlobalMenu.Children.
        /// </summary>
        private IPlatformNode CheckChildren(IEnumerable<object> parent, string nodeName)
        {
            IPlatformNode node;
            foreach (object obj in parent)
            {
                node = obj as IPlatformNode;
                if (node != null)
                {
                    if (string.Compare(node.Type, nodeName) == 0)
                    {
                        return node;
                    }
                    IPlatformNode childNode = CheckChildren(m_GlobalMenu.Children(node), nodeName);
                    if (childNode != null)
                    {
                        return childNode;
                    }
                }
            }
            return null;
        }

        private void CreateContextMenu(IPlatformMenuItem item, ToolStripItem parent, ContextMenuStrip cMS)
        {
            bool isDefault = false;
            ToolStripItem entry = new ToolStripMenuItem();
            // Item Type is a numeric string; 2 makes a separator, and a non-numeric Type makes
            // int.Parse throw.
            if (int.Parse(item.Type) == 2)
            {
                entry = new ToolStripSeparator();
            }
            else
            {
                entry.Text = item.DisplayText;
                entry.Enabled = item.Enabled;
                entry.Tag = item;
                entry.Image = item.MenuImage;
                // An item is the default when its DisplayText equals DefaultEntry exactly; it is
                // shown bold.
                if (DefaultEntry != null && m_DefaultEntry.CompareTo(item.DisplayText) == 0)
                {
                    entry.Font = new System.Drawing.Font(entry.Font, FontStyle.Bold);
                    isDefault = true;
                }
            }
            if (parent == null)
            {
                // A top-level default entry is placed first and followed by a separator; other
                // entries are appended in order.
                if (isDefault)
                {
                    // has to be in
                    // First left top line
                    cMS.Items.Insert(0, entry);
                    // Second empty line
                    cMS.Items.Insert(1, new ToolStripSeparator());
                }
                else
                {
                    cMS.Items.Add(entry);
                }
                // The strip-level ItemClicked handler is attached when the first top-level item is
                // added (a default entry comes with its separator), and only then, so it is
                // attached once per strip.
                if (cMS.Items.Count == (isDefault ? 2 : 1))
                {
                    // First time
                    cMS.ItemClicked += new ToolStripItemClickedEventHandler(Show_ItemClicked);
                }
            }
            else
            {
                if (isDefault)
                {
                    // has to be in
                    // First left top line
                    cMS.Items.Insert(0, entry);
                    ((ToolStripMenuItem)parent).DropDownItems.Insert(0, entry);
                    // second empty line
                    cMS.Items.Insert(1, new ToolStripSeparator());
                }
                else
                {
                    ((ToolStripMenuItem)parent).DropDownItems.Add(entry);
                }
                // The entry has just been added, so this holds for every nested entry and each
                // gets the Click handler.
                if (((ToolStripMenuItem)parent).DropDownItems.Count > 0)
                {
                    // After adding first child. (for enable the more option we must to add this click event
                    entry.Click += new EventHandler(Show_ItemClicked);
                }
            }
            // Child items are built depth-first beneath this entry.
            foreach (IPlatformMenuItem child in item)
            {
                this.CreateContextMenu(child, entry, cMS);
            }
        }

        private void Show_ItemClicked(object sender, System.EventArgs e)
        {
            // The wait cursor is restored in finally even if Invoke throws.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // we must remove all opened drop downs
                ToolStripDropDownItem ivm = sender as ToolStripDropDownItem;
                // Reached from an item's Click, with the item as sender, or from the strip's
                // ItemClicked, with the item in the event arguments.
                if (ivm == null)
                {
                    ToolStripItemClickedEventArgs mm = e as ToolStripItemClickedEventArgs;
                    if (mm != null)
                    {
                        ivm = mm.ClickedItem as ToolStripDropDownItem;
                    }
                }

                if (ivm != null)
                {
                    // An item with a submenu only opens it and invokes nothing.
                    if (ivm.HasDropDownItems)
                    {
                        // submenu
                        return;
                    }
                    // The item's own drop-down is closed, then each enclosing drop-down up the
                    // owner chain, so no submenu stays open.
                    ToolStripDropDown tsddown = ivm.Owner as ToolStripDropDown;
                    if (tsddown != null)
                    {
                        tsddown.Close();
                        if (tsddown.OwnerItem != null)
                        {
                            ToolStripDropDown tsddownOwner = tsddown.OwnerItem.Owner as ToolStripDropDown;
                            while (tsddownOwner != null)
                            {
                                tsddownOwner.Close();
                                if (tsddownOwner.OwnerItem != null)
                                {
                                    tsddownOwner = tsddownOwner.OwnerItem.Owner as ToolStripDropDown;
                                }
                                else
                                {
                                    tsddownOwner = null;
                                }
                            }
                        }
                    }
                    object tag = null;
                    // The strip's Tag is used only when the strip raised the event; an item Click
                    // passes null.
                    if (sender is ContextMenuStrip)
                    {
                        tag = (sender as ContextMenuStrip).Tag;
                    }
                    IPlatformMenuItem pmi = ivm.Tag as IPlatformMenuItem;
                    if (pmi != null)
                    {
                        pmi.Invoke(tag);
                    }
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        #endregion
        
        #region methods

        /// <summary>
        /// Set global context menu
        /// </summary>
        /// <param name="globalMenu">global contextmenus.</param>
        public void SetGlobalContextmenu(IForest<object> globalMenu)
        {
            m_GlobalMenu = globalMenu;
            // The default node is looked up once here; a new global forest needs this call again.
            m_DefaultNode = this.FindNode("DefaultNode");
        }

        /// <summary>
        /// Execute the default menu entry if it exists. This function is necessary for the Enter key.
        /// </summary>
        public void ExecuteDefaultMenuEntry()
        {
            // A fresh menu is built for the current selection, replacing currentContextMenu, and
            // its first item is invoked only if its text equals DefaultEntry, where
            // CreateContextMenu placed it.
            SimpleViewControllerEventArgs eA = new SimpleViewControllerEventArgs();
            ContextMenuStrip cm = this.ContextMenuFunctor(m_TreeView, eA);
            if (cm != null && 0 < cm.Items.Count && cm.Items[0] != null && (string.Compare(cm.Items[0].Text, DefaultEntry)) == 0)
            {
                IPlatformMenuItem mi = cm.Items[0].Tag as IPlatformMenuItem;
                if (mi != null)
                {
                    mi.Invoke(null);
                }
            }
        }

        #endregion

    }
}
