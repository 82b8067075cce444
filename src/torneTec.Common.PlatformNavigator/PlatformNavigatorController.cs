using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using CommonBDS = torneTec.Common.Foundation.BasicDataStructures;
using CommonGUI = torneTec.Common.Foundation.GUIInterfaces;
using CommonGUIDS = torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.PlatformManagement.Foundation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// Thin P/Invoke wrappers over user32. Create uses SetParent to embed the user control's window
    /// in a native host window.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// SetParent User32 Wrapper
        /// </summary>
        /// <param name="hWndChild"> hWndChild</param>
        /// <param name="hWndNewParent"> hWndNewParent</param>
        /// <returns> result</returns>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// SetFocus User32 Wrapper
        /// </summary>
        /// <param name="hwnd"> WindowHandle</param>
        /// <returns> result</returns>
        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        public static extern IntPtr SetFocus(IntPtr hwnd);
        
        /// <summary>
        /// GetWindowLong User32 Wrapper
        /// </summary>
        /// <param name="hwnd">WindowHandle</param>
        /// <param name="iIndex">Index</param>
        /// <returns>result</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hwnd, int iIndex);
        
        /// <summary>
        /// SetWindowLong User32 Wrapper
        /// </summary>
        /// <param name="hwnd">WindowHandle</param>
        /// <param name="iIndex">Index</param>
        /// <param name="iNewValue">New Index Value</param>
        /// <returns> result</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hwnd, int iIndex, int iNewValue);

        /// <summary>
        /// The private constructor prevents instances; all members are static.
        /// </summary>
        private NativeMethods()
        {
        }
    }

    /// <summary>
    /// torneTec - PlatformNavigator
    ///
    /// The torneTec PlatformNavigator shows the platforms and their nodes in a tree.
    ///
    /// <br/><br/>
    /// The Main-class:
    ///	- holds a reference to a TreeView class, which builds the Device-Tree
    ///	- holds a reference to an UserControl-class, where the Device-Tree instance is hosted.
    ///	- publish the event <see cref="SelectionChanged"/> to notify handlers about selection changes of nodes in the tree
    ///
    /// </summary>
    [ComVisible(true)]
    public class PlatformNavigatorController : IDisposable, IPlatformNavigator, IPlatformNavigatorEvents
    {
        /// <summary>UsereControl-Class instance, where the TreeView is to draw on.</summary>
        private UserControl? m_UserControl;

        /// <summary>Class, that builds the treeView</summary>
        private PNTreeView ?m_PNTreeList;

        /// <summary>Flag to indicate that the data contained in this object are no longer needed and are to be disposed</summary>
        private bool m_IsDisposed;

        /// <summary> Constructor </summary>
        public PlatformNavigatorController(Action<IPlatformNode, string[]> dropOnFunctor)
        {
            // Standard type registration runs only when ITypeServicePoint.imageType is still null
            // at construction time.
            if (ITypeServicePoint.imageType == null)
            {
                torneTec.Common.Foundation.BasicDataStructures.ITypeImpl.SimpleType.RegisterStandardTypes();
                torneTec.Common.Foundation.GUIDataStructures.Misc.ITypes.Register();
            }
            // The tree view is built first so that its focus and help events can be wired below.
            m_PNTreeList = new PNTreeView(dropOnFunctor);
            m_UserControl = new UserControl();
            // CreateControl forces the window handle to exist on the constructing thread. Without
            // a handle, InvokeRequired reports false on every thread, so the marshaling in
            // AddNodes, RemoveNodes and UpdateTree would not happen. Create also needs Handle for
            // SetParent.
            m_UserControl.CreateControl();
            m_UserControl.Dock = DockStyle.None;
            // The tree view's focus and help events are raised again from this controller, with
            // the controller as sender.
            m_PNTreeList.GotFocus += new EventHandler<EventArgs>(this.m_PNTreeList_GotFocus);
            m_PNTreeList.LostFocus += new EventHandler<EventArgs>(this.m_PNTreeList_LostFocus);
            m_PNTreeList.HelpRequested += new EventHandler<EventArgs>(this.m_PNTreeList_HelpRequested);
        }

        /// <doc_category_IPlatformNavigatorInterface>Sets whether drag and drop is enabled or disabled.</doc_category_IPlatformNavigatorInterface>
        public bool DragDropDisabled
        {
            // After Dispose, m_PNTreeList is null, so setting this throws NullReferenceException.
            set { m_PNTreeList!.DragDropDisabled = value; }
        }

        private void m_PNTreeList_GotFocus(object? sender, EventArgs e)
        {
            OnGotFocus();
        }

        private void OnGotFocus()
        {
            if (null != GotFocus)
            {
                // Each subscriber is invoked on its own and its exceptions are swallowed, so one
                // failing handler neither skips the remaining ones nor propagates into the tree
                // view.
                foreach (EventHandler<EventArgs> handler in GotFocus.GetInvocationList())
                {
                    try
                    {
                        //Sender must be this since we get events via another object and don't want to express that
                        handler(this, new EventArgs());
                    }
                    catch { }
                }
            }
        }

        /// <summary> The <see cref="IPlatformNavigatorEvents.GotFocus"/> event can be used to notify the location in the user interface where the help for a torneTec component is shown, if the torneTec component is currently active.</summary>
        public event EventHandler<EventArgs>? GotFocus;

        private void m_PNTreeList_LostFocus(object? sender, EventArgs e)
        {
            OnLostFocus();
        }

        private void OnLostFocus()
        {
            if (null != LostFocus)
            {
                // Same per-handler isolation as OnGotFocus.
                foreach (EventHandler<EventArgs> handler in LostFocus.GetInvocationList())
                {
                    try
                    {
                        //Sender must be this since we get events via another object and don't want to express that
                        handler(this, new EventArgs());
                    }
                    catch { }
                }
            }
        }

        /// <summary> The <see cref="IPlatformNavigatorEvents.LostFocus"/> event can be used to notify the location in the user interface where the help for a torneTec component is shown, if a torneTec component will remain active after a user action.</summary>
        public event EventHandler<EventArgs>? LostFocus;

        private void m_PNTreeList_HelpRequested(object? sender, EventArgs e)
        {
            OnHelp();
        }

        private void OnHelp()
        {
            if (null != HelpRequested)
            {
                // Same per-handler isolation as OnGotFocus.
                foreach (EventHandler<EventArgs> handler in HelpRequested.GetInvocationList())
                {
                    try
                    {
                        //Sender must be this since we get events via another object and don't want to express that
                        handler(this, new EventArgs());
                    }
                    catch { }
                }
            }
        }

        /// <summary> The HelpRequested event can be used to notify torneTec components that the user has pressed the F1 key.</summary>
        public event EventHandler<EventArgs>? HelpRequested;

        /// <summary> Sets the focus to the DeviceTree </summary>
        public void SetFocus()
        {
            if (m_PNTreeList != null)
            {
                m_PNTreeList.SetFocus();
            }            
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Builds the navigator tree from the platforms stored in the SdfFile.
        /// The navigator tree contains all nodes of all platforms.
        /// The actually <strong>relevant nodes for the user</strong> are defined within the
        /// <see cref="torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IPlatform.RootNode">RootNode</see>,
        /// which is returned by the <see cref="torneTec.InterfaceDefinitions.PlatformManagement.Internal.IPlatformNodes.Root">Root</see>
        /// property.
        /// </doc_category_IPlatformNavigatorInterface>
        public void SetForest()
        {
            m_PNTreeList!.SetForest();
        }

        /// <summary> Implementation of IDisposable </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806")]
        private void Dispose(bool disposing)
        {
            // A second Dispose call returns here. The flag is set before anything is released, so
            // re-entry during release also returns.
            if (m_IsDisposed)
            {
                return;
            }
            m_IsDisposed = true;

            if (disposing)
            {
                if (null != m_PNTreeList)
                {
                    // Detached before disposal so that the disposed tree view no longer calls back
                    // into this controller.
                    m_PNTreeList.GotFocus -= new EventHandler<EventArgs>(this.m_PNTreeList_GotFocus);
                    m_PNTreeList.LostFocus -= new EventHandler<EventArgs>(this.m_PNTreeList_LostFocus);
                    m_PNTreeList.Dispose();
                    m_PNTreeList = null;
                }
                if (null != m_UserControl)
                {
                    m_UserControl.Dispose();
                    m_UserControl = null;
                }
            }
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Creates the UserControl which contains the TreeView and stretches it to the full size of
        /// the passed Control.<br/>
        /// </doc_category_IPlatformNavigatorInterface>        
        public object Create(IntPtr ctrlParent)
        {
            // Reparents the user control's window under the native host window before the tree
            // view is created inside it.
            try { NativeMethods.SetParent(m_UserControl!.Handle, ctrlParent); }
            // Without user32 (Mono) the control goes into the WinForms control that owns the handle.
            catch (TypeLoadException) { Control.FromHandle(ctrlParent)?.Controls.Add(m_UserControl); }
            m_PNTreeList!.Create(m_UserControl, this, ctrlParent);
            // Each call to Create adds one more subscription, and every subscription forwards each
            // selection change once.
            m_PNTreeList.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(this.m_PNTreeList_SelectionChanged);            
            return m_UserControl;
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Sets whether the user can move the columns of the platform navigator tree.
        /// </doc_category_IPlatformNavigatorInterface>
        public void AllowColumnMove(bool allowColumnMove)
        {
            m_PNTreeList!.AllowColumnMove(allowColumnMove);
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Resizes the UserControl and positions the TreeView into the upper left corner.<br/>
        /// </doc_category_IPlatformNavigatorInterface>
        public void SetContentSize(int cx, int cy)
        {
            m_UserControl!.Size = new Size(cx, cy);
            m_PNTreeList!.SetContentSize(cx, cy);
        }

        /// <summary>
        /// Add a Single node to the PlatformNavigator
        /// </summary>
        /// <param name="nodes"> New node</param>
        public void AddNode(IPlatformNodes nodes)
        {
            AddNodes(new[] { nodes });
        }

        /// <summary>
        /// Adds additional nodes to the PlatformNavigator
        /// </summary>
        /// <param name="nodes"> Collection of new nodes</param>
        public void AddNodes(IEnumerable<IPlatformNodes> nodes)
        {
            // Off the UI thread, the call is marshaled synchronously through Invoke and re-enters
            // this method on the thread that owns the handle. The work itself therefore only runs
            // on that thread.
            if (m_UserControl!.InvokeRequired != true)
            {
                if (m_IsDisposed != true)
                {
                    m_PNTreeList!.CombineForest(nodes);
                    nodes = null!;
                }
            } 
            else 
            {
                // Invoke blocks the calling thread until the UI thread has merged the nodes.
                m_UserControl.Invoke(new Action<IEnumerable<IPlatformNodes>>(this.AddNodes), new object[] { nodes });
            }
        }

        /// <summary>
        /// Delets a single node from the PlatformNavigator
        /// </summary>
        /// <param name="nodes"> Node to be deleted </param>
        public void RemoveNode(IPlatformNodes nodes)
        {
            RemoveNodes(new[] { nodes });
        }

        /// <summary>
        /// Deletes nodes from the PlatformNavigator
        /// </summary>
        /// <param name="nodes"> Collection of Nodes to be deleted</param>
        public void RemoveNodes(IEnumerable<IPlatformNodes>? nodes)
        {
            if (m_UserControl!.InvokeRequired != true)
            {
                if (m_IsDisposed != true)
                {
                    m_PNTreeList!.RemoveForests(nodes);
                }
            }
            else 
            {
                // A null collection is forwarded unchanged. Clear passes null to RemoveForests to
                // empty the whole tree.
                m_UserControl.Invoke(new Action<IEnumerable<IPlatformNodes>?>(this.RemoveNodes), new object?[] { nodes });
            }
        }

        /// <summary>
        /// Context menu for the general PlatformNavigator
        /// </summary>
        /// <param name="globalMenu"> Context menu</param>
        public void SetGlobalContextmenu(object globalMenu)
        {
            m_PNTreeList!.SetGlobalContextmenu(globalMenu);
            globalMenu = null!;
        }

        /// <summary>
        /// Updates the PlatformNavigator to display the most current infos about all nodes
        /// </summary>
        public void UpdateTree()
        {
            if (m_UserControl!.InvokeRequired != true)
            {
                if (m_IsDisposed != true)
                {
                    m_PNTreeList!.Refresh();
                }
            }
            else
            {
                // Re-enters UpdateTree on the owning thread and blocks the caller until the
                // refresh has run.
                m_UserControl.Invoke(new MethodInvoker(this.UpdateTree));
            }
        }

        /// <summary>
        /// Updates the PlatformNavigator to display the most current infos about a specific node or
        /// a specific tag property
        /// </summary>
        public void UpdateNode(string? name, string? text) 
        {
            if (m_UserControl!.InvokeRequired != true)
            {
                if (m_IsDisposed != true)
                {
                    m_PNTreeList!.Refresh();
                }
            }
            else
            {
                m_UserControl.Invoke(new NodeUpdater(this.UpdateNode), new object?[] { name, text });
            }
        }

        /// <summary>
        /// The signature matches UpdateNode so that Invoke can re-enter it with the same two
        /// arguments.
        /// </summary>
        private delegate void NodeUpdater(string? name, string? text);

        /// <summary>
        /// Resizes the PlatfornNavigator
        /// </summary>
        /// <param name="cx"> Control width</param>
        /// <param name="cy"> Control height</param>
        /// <param name="offset"> Indent</param>
        /// <returns> Size</returns>
        public int ResizeUserControl(int cx, int cy, int offset)
        {
            // A width of -1 keeps the current width, while the height and vertical offset are
            // always applied. Example: current width 300 and (cx=-1, cy=200, offset=25) give a
            // 300x200 control at (0,25), and 300 is returned.
            if (-1 == cx) cx = m_UserControl!.Size.Width;
            m_UserControl!.Size = new Size(cx, cy);
            m_UserControl.Location = new Point(0, offset);
            return cx;
        }

        /// <summary>
        /// Sets the column visibility state for the tree list.
        /// </summary>
        /// <param name="columns">A bit field that contains the column visibility state that is to
        /// be applied.
        /// </param>
        public void SetVisibleColumns(long columns)
        {
            m_PNTreeList!.SetVisibleColumns(columns);
        }

        /// <summary>
        /// Allows to select a specific node
        /// </summary>
        /// <param name="node"> Node to be selected</param>
        public void SelectNode(IPlatformNode node)
        {
            // A null node is ignored and the selection stays unchanged.
            if (node != null)
            {
                m_PNTreeList!.SelectNode(node);
            }
        }

        /// <summary>
        /// Returns the currently selected node. If no node is selected, NULL is returned.
        /// </summary>
        public IPlatformNode ?SelectedNode()
        {
            // After Dispose this returns null instead of throwing.
            if (m_PNTreeList != null) { 
                return m_PNTreeList.SelectedNode;
            }
            return null;
        }       

        /// <doc_category_IPlatformNavigatorInterface>
        /// Sets the tree list style of the navigator.
        /// </doc_category_IPlatformNavigatorInterface>
        public void SetTreeListStyle(string style)
        {
            m_PNTreeList!.SetTreeListStyle(style);
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Sets the default context menu entry of the navigator that shall be used as default
        /// operation, if the user double clicks on an item, that represents a torneTec component.
        /// </doc_category_IPlatformNavigatorInterface>
        public void SetDefaultContextMenuEntry(string defaultEntry)
        {
            m_PNTreeList!.SetDefaultContextMenuEntry(defaultEntry);
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Locks and unlocks the tree list for changes. The
        /// property is needed for interworking with ControlDesk.
        /// </doc_category_IPlatformNavigatorInterface>
        public bool Locked
        {
            get
            {
                return m_PNTreeList!.Locked;
            }
            set
            {
                m_PNTreeList!.Locked = value;
            }
        }

        /// <summary>
        /// Updates all nodes
        /// </summary>
        /// <param name="nodes"> nodes to be updated</param>
        public void UpdateNodes(IEnumerable<IPlatformNodes> nodes)
        {
            m_PNTreeList!.Update(nodes);
        }

        /// <summary>
        /// Updates the content of a platform node
        /// </summary>
        /// <param name="node">Node whose contents should be updated</param>
        /// <param name="args">Node old infos</param>
        public void UpdatePlatformNode(IPlatformNodes node, UpdatePlatformEventArgs args)
        {
            // Without the old node information in args, the code falls back to a full update of
            // this node collection.
            if (args == null || args.PlatformNode == null) {
                UpdateNodes(new[] { node });
            }
            else {
                this.m_PNTreeList!.UpdateNode(node, args);
            }           
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Clears the view and leaves an empty tree.
        /// </doc_category_IPlatformNavigatorInterface>
        public void Clear()
        {
            m_PNTreeList!.RemoveForests(null);
        }

        /// <doc_category_IPlatformNavigatorInterface>
        /// Recreates the Device-Tree with latest information about the platform nodes that have to be
        /// shown in the platform tree.
        /// </doc_category_IPlatformNavigatorInterface>
        public void Recreate(IEnumerable<IPlatformNodes>? nodes)
        {
            string platFormPath = String.Empty;

            // The selection is captured before rebuilding, because Recreate can replace or drop
            // the selected node.
            IPlatformNode? selectedNode = this.SelectedNode();
            // Only a processor board selection records a platform name. Any other node type leaves
            // platFormPath empty, and then no SelectionChanged event is raised below.
            if (selectedNode != null && selectedNode.Type == "ProcessorBoard")
            {
                platFormPath = selectedNode.PlatformName;
            }
            if (nodes != null)
            {
                // Where is deferred, so RefreshPlatformTree runs when the tree view enumerates
                // selectionNodes. It runs again each time the sequence is enumerated.
                IEnumerable<IPlatformNodes> selectionNodes = nodes.Where(x => x.RefreshPlatformTree());
                m_PNTreeList!.Recreate(selectionNodes);
            }
            else
            {
                m_PNTreeList!.Recreate(null);
            }
            // The nodes are compared by reference. The event is raised only when a processor board
            // with a non-empty platform name was selected and the selection is a different object
            // afterwards.
            if (SelectionChanged != null && selectedNode != SelectedNode() && !string.IsNullOrEmpty(platFormPath))
            {
                SelectionChangedEventArgs e = new SelectionChangedEventArgs(selectedNode!, m_PNTreeList.SelectedNode);
                // The sender here is the tree view, not this controller, unlike the focus and help
                // events.
                SelectionChanged(m_PNTreeList, e);
            }
        }

        public Functor<string, IPlatformObject> ?PlatformObjectGetter
        {
            get
            {
                return poGetter;
            }
            set
            {
                poGetter = value;
            }
        }
        Functor<string, IPlatformObject> ?poGetter;

        /// <summary> The SelectionChanged event occurs when the tree selection changes and forwards PlatformNavigator events.</summary>
        public event EventHandler<SelectionChangedEventArgs>? SelectionChanged;

        /// <summary>
        /// Forwards the tree view's sender and arguments unchanged.
        /// </summary>
        private void m_PNTreeList_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }
        }
    }
}
