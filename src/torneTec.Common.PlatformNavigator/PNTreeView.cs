/*
 * Shows the platforms' node trees in a WinForms tree view, hides devices that fail the
 * device-state filter, and reports selection, focus and help requests to its owner. Create must
 * run first: it builds the tree view, the context menu and the shown forest. That forest's
 * functors read m_Platforms, the menu's filter and the m_Sets wrappers each time the tree
 * refreshes. The public platform methods change m_Platforms, clear the selection and wrappers
 * where nodes may go away, and call SetForest to rebuild. Selection goes through m_Selection,
 * which the tree both reads and writes, and its changes become SelectionChanged events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.Common.PlatformNavigator.Properties;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// The device tree of the navigator: a TreeView over the platforms' node trees (NavigatorForest),
    /// with the DSFunctor columns and icons, the DSContextMenu, the key and drag and drop view
    /// controllers and the empty-tree placeholder. The active filter keeps the devices whose
    /// hardware node has all the filtered states set (the hardware properties "Online",
    /// "Connected", "Measurement", "InExperiment"), with the nodes on their paths.
    /// </summary>
    internal sealed class PNTreeView : IDisposable
    {
        private readonly PNViewControllerDragDrop m_DragDrop;
        private readonly DSFunctor m_Functor = new DSFunctor();
        private readonly DSEmptyTree m_EmptyTree = new DSEmptyTree();
        private readonly List<IPlatformNodes> m_Platforms = new List<IPlatformNodes>();
        /// <summary>
        /// The tree's selection; its entries are the wrapper sets that Wrap makes, not the platform
        /// nodes themselves.
        /// </summary>
        private readonly Set<object> m_Selection = new Set<object>();
        /// <summary>
        /// One wrapper set per node, reused by Wrap so a node keeps the same shown value across
        /// refreshes; cleared whenever platforms are removed or replaced.
        /// </summary>
        private readonly Dictionary<IPlatformNode, Set<object>> m_Sets = new Dictionary<IPlatformNode, Set<object>>();
        private TreeView<object> m_TreeView;
        private DSContextMenu m_Menu;
        private NavigatorForest m_Forest;
        private FunctorBasedForest<object> m_ShownForest;
        private PlatformNavigatorController m_Controller;
        /// <summary>
        /// Starts with every column visible; SetVisibleColumns replaces the bit field.
        /// </summary>
        private long m_VisibleColumns = (long)NavigatorColumnsEnum.NAVIGATOR_ALL_COLUMN;
        /// <summary>
        /// The node last reported, so SelectionChanged fires only when the selected node differs
        /// from it.
        /// </summary>
        private IPlatformNode m_LastSelected;
        private bool m_Locked;

        public PNTreeView(Action<IPlatformNode, string[]> dropOnFunctor)
        {
            m_DragDrop = new PNViewControllerDragDrop(dropOnFunctor);
        }

        public event EventHandler<EventArgs> GotFocus;
        public event EventHandler<EventArgs> LostFocus;
        public event EventHandler<EventArgs> HelpRequested;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public bool DragDropDisabled
        {
            set { m_DragDrop.DragDropDisabled = value; }
        }

        /// <summary>Builds the tree view into the user control.</summary>
        public void Create(UserControl userControl, PlatformNavigatorController controller, IntPtr parentHandle)
        {
            m_Controller = controller;
            m_TreeView = new TreeView<object>(new DSEqualityComparer());
            m_TreeView.Dock = DockStyle.Fill;
            m_Menu = new DSContextMenu(m_TreeView, controller, parentHandle);
            m_Menu.ShowAllEntries = true;
            // The lookup is kept as a functor, so the controller's PlatformObjectGetter is read
            // when the forest asks for a name, not now.
            m_Forest = new NavigatorForest(name => m_Controller.PlatformObjectGetter?.Invoke(name));
            // The tree shows each node as a set of the nodes merged into it (DSFunctor, DSContextMenu and the drop read it so).
            m_ShownForest = new FunctorBasedForest<object>(() => m_Forest.TopNodes.Where(Passes).Select(Wrap)) { ChildNodesFunctor = s => Nodes(s).SelectMany(m_Forest.Children).Where(Passes).Select(Wrap) };
            m_TreeView.TypeIcon = m_Functor.PropertyTypeIcon();
            m_TreeView.StateIcon = m_Functor.PropertyStateIcon();
            m_TreeView.InitiallyExpanded = m_Functor.Expanded;
            // One set serves as both change set and read set, so selections made by the user and
            // by SelectNode land in the same place.
            m_TreeView.SelectionChangeSet = m_Selection;
            m_TreeView.SelectionReadSet = m_Selection;
            m_Selection.Changed += (s, e) => OnSelectionChanged();
            m_TreeView.ViewController = new BasicViewController { ContextMenuFunctor = m_Menu.ContextMenuFunctor };
            m_TreeView.ViewControllerKey = new DSBaseViewControllerKey(m_TreeView, m_Menu);
            // A drop with the right mouse button opens the menu's drop context menu.
            m_DragDrop.RightMouseKeyDropOnFunctor = m_Menu.DropContextMenuFunctor;
            m_TreeView.ViewControllerDragDrop = m_DragDrop;
            m_TreeView.HelpFunctor = eA => { HelpRequested?.Invoke(this, EventArgs.Empty); return true; };
            m_TreeView.GotFocus += (s, e) => GotFocus?.Invoke(this, EventArgs.Empty);
            m_TreeView.LostFocus += (s, e) => LostFocus?.Invoke(this, EventArgs.Empty);
            // SetColumns and SetForest need m_TreeView, and Passes reads m_Menu, so they run after
            // both exist; the forest is handed to the tree last.
            SetColumns();
            SetForest();
            m_TreeView.Forest = m_ShownForest;
            userControl.Controls.Add(m_TreeView);
        }

        /// <summary>Shows the platforms (the placeholder where there is none) through the active filter.</summary>
        public void SetForest()
        {
            // Before Create there is no forest, so CombineForest, RemoveForests and Recreate only
            // update m_Platforms; Create's own SetForest call shows them later.
            if (m_Forest == null)
            {
                return;
            }
            // With no platforms, the placeholder tree's nodes become the top nodes; otherwise the
            // top nodes of all platforms are used, in list order.
            m_Forest.TopNodes = m_Platforms.Count == 0
                ? m_EmptyTree.Tree.Nodes.Cast<object>().ToList()
                : m_Platforms.SelectMany(p => TopNodes(p)).ToList();
            m_TreeView.RefreshCompletely();
        }

        private object Wrap(object node)
        {
            IPlatformNode n = (IPlatformNode)node;
            // Example: the first Wrap of node A makes the set {A} and stores it; later calls for A
            // return that same set until m_Sets is cleared.
            if (!m_Sets.TryGetValue(n, out Set<object> set))
            {
                m_Sets[n] = set = new Set<object>();
                set.Add(n);
            }
            return set;
        }

        private static IEnumerable<IPlatformNode> Nodes(object shown)
        {
            // A shown value is either a bare node or a wrapper set; for a set, its entries that
            // are IPlatformNode are returned.
            return shown is IPlatformNode n ? new[] { n } : ((IEnumerable<object>)shown).OfType<IPlatformNode>();
        }

        private static IEnumerable<object> TopNodes(IPlatformNodes platform)
        {
            // A platform's tree is enumerated through its top nodes (PlatformTree<T>.Nodes).
            var nodes = platform.PlatformTree?.GetType().GetProperty("Nodes")?.GetValue(platform.PlatformTree) as System.Collections.IEnumerable;
            // A platform with no tree, no Nodes property or a null Nodes value yields no top
            // nodes.
            return nodes == null ? Enumerable.Empty<object>() : nodes.Cast<object>();
        }

        private bool Passes(object o)
        {
            // Before the menu exists, no filter applies.
            ActiveFilter filter = m_Menu == null ? ActiveFilter.NoFilter : m_Menu.Filter;
            if (filter == ActiveFilter.NoFilter)
            {
                return true;
            }
            IPlatformNode node = o as IPlatformNode;
            // Under an active filter, values that are not platform nodes are hidden.
            if (node == null)
            {
                return false;
            }
            IHardwareNode hw = node.Source as IHardwareNode;
            string[] states = { "Online", "Connected", "Measurement", "InExperiment" };
            // Bit i of the filter selects states[i]: e_Online is 1, e_Connected 2, e_Measurement
            // 4, e_InExperiment 8. Each selected state must be a bool property whose value is
            // true; a missing or non-bool property fails. Example: filter 5 (Online and
            // Measurement) passes a hardware node with Online and Measurement both true, whatever
            // its Connected value.
            if (hw != null && Enumerable.Range(0, states.Length).All(i => (filter & (ActiveFilter)(1 << i)) == 0 || hw.GetProperty(states[i])?.Value is bool b && b))
            {
                return true;
            }
            // A node that fails the filter still passes when any descendant passes, which keeps
            // the path to matching devices; this recursion runs again for each level the tree
            // expands.
            return m_Forest.Children(o).Any(Passes);
        }

        public void CombineForest(IEnumerable<IPlatformNodes> nodes)
        {
            // Null entries and platforms already in the list are skipped; the selection and
            // wrappers are kept.
            m_Platforms.AddRange(nodes.Where(n => n != null && !m_Platforms.Contains(n)));
            SetForest();
        }

        /// <summary>Removes the platforms; null removes all.</summary>
        public void RemoveForests(IEnumerable<IPlatformNodes> nodes)
        {
            if (nodes == null)
            {
                m_Platforms.Clear();
            }
            else
            {
                // The input is copied first, so it may be m_Platforms itself, or a query over it,
                // while entries are removed.
                foreach (IPlatformNodes n in nodes.ToList())
                {
                    m_Platforms.Remove(n);
                }
            }
            // Selection and wrappers are dropped, so SelectedNode is null afterwards and the
            // remaining nodes get new wrappers.
            m_Selection.Clear();
            m_Sets.Clear();
            SetForest();
        }

        public void Recreate(IEnumerable<IPlatformNodes> nodes)
        {
            // The input is materialized before Clear, because it could be m_Platforms itself or a
            // query over it.
            List<IPlatformNodes> shown = nodes == null ? new List<IPlatformNodes>() : nodes.ToList();
            m_Platforms.Clear();
            m_Platforms.AddRange(shown);
            m_Selection.Clear();
            m_Sets.Clear();
            SetForest();
        }

        public void Update(IEnumerable<IPlatformNodes> nodes)
        {
            // The argument is not read; the whole forest is rebuilt, as in UpdateNode.
            Refresh();
        }

        public void UpdateNode(IPlatformNodes node, UpdatePlatformEventArgs args)
        {
            Refresh();
        }

        public void Refresh()
        {
            SetForest();
        }

        public IPlatformNode SelectedNode
        {
            // Returns the first node of the first selection entry, or null when nothing is
            // selected.
            get { return m_Selection.SelectMany(Nodes).FirstOrDefault(); }
        }

        public void SelectNode(IPlatformNode node)
        {
            // Wrap returns the value the tree holds for this node, so the focus and the selection
            // match the shown row.
            object shown = Wrap(node);
            m_TreeView.SetFocusedNodeByValue(shown);
            // The clear and the add are made inside one transaction of the set.
            m_Selection.BeginTransaction();
            m_Selection.Clear();
            m_Selection.Add(shown);
            m_Selection.EndTransaction();
        }

        private void OnSelectionChanged()
        {
            IPlatformNode selected = SelectedNode;
            // An empty selection raises no event but still resets m_LastSelected to null, so
            // selecting the same node again is reported with null as the previous node.
            if (selected != null && selected != m_LastSelected)
            {
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(m_LastSelected, selected));
            }
            m_LastSelected = selected;
        }

        /// <summary>Shows the columns of the bit field (NavigatorColumnsEnum).</summary>
        public void SetVisibleColumns(long columns)
        {
            m_VisibleColumns = columns;
            SetColumns();
        }

        public void AllowColumnMove(bool allowColumnMove)
        {
            m_Functor.AllowColumnMove(allowColumnMove);
            SetColumns();
        }

        private void SetColumns()
        {
            if (m_TreeView == null)
            {
                return;
            }
            // Columns are always built in this order. Columns whose flag is off are still added,
            // only marked not visible; for example, showing only NAVIGATOR_DEVICENAME leaves the
            // other three with Visible false.
            var columns = new List<IColumn<object>>();
            AddColumn(columns, m_Functor.PropertyDisplayName(), NavigatorColumnsEnum.NAVIGATOR_DEVICENAME);
            AddColumn(columns, PropertyActivation(), NavigatorColumnsEnum.NAVIGATOR_ACTIVATEDEVICE);
            AddColumn(columns, m_Functor.PropertyOverlay(), NavigatorColumnsEnum.NAVIGATOR_DEVICE_STATE_ICON);
            AddColumn(columns, m_Functor.PropertyMembership(), NavigatorColumnsEnum.NAVIGATOR_EXPERIMENT_STATE);
            m_TreeView.SetColumns(columns);
        }

        private void AddColumn(List<IColumn<object>> columns, IProperty<object, object> property, NavigatorColumnsEnum flag)
        {
            var column = new PropertyColumn<object>(property);
            column.SetLocalAdditionalInformation("Visible", (m_VisibleColumns & (long)flag) != 0);
            columns.Add(column);
        }

        /// <summary>The activation column: the "Activated" property of the node's hardware node.</summary>
        private static IProperty<object, object> PropertyActivation()
        {
            SimpleProperty<object, object> p = SimpleProperty<object, object>.CreateWithDictionary();
            // The value is null when the first node has no hardware source or no "Activated"
            // property.
            p.SetGetterFunction(new Functor<object, object>(o => (Nodes(o).FirstOrDefault()?.Source as IHardwareNode)?.GetProperty("Activated")?.Value));
            p.SetAdditionalInformation("Caption", Resources.IDS_COLACTIVATE);
            // This column stays fixed in place, whatever AllowColumnMove sets for the functor's
            // columns.
            p.SetAdditionalInformation("AllowMove", false);
            return p;
        }

        public void SetTreeListStyle(string style)
        {
            // This method and the menu setters below need Create to have run, since they use
            // m_TreeView or m_Menu without a null check.
            m_TreeView.SetTreeStyle(style);
        }

        public void SetGlobalContextmenu(object globalMenu)
        {
            m_Menu.SetGlobalContextmenu(globalMenu as IForest<object>);
        }

        public void SetDefaultContextMenuEntry(string defaultEntry)
        {
            m_Menu.DefaultEntry = defaultEntry;
        }

        public void SetContentSize(int cx, int cy)
        {
            m_Menu.SetContentSize(cx, cy);
        }

        /// <summary>A locked tree takes no user input.</summary>
        public bool Locked
        {
            get { return m_Locked; }
            set
            {
                m_Locked = value;
                // Disabling the tree view is what blocks user input; before Create, the value is
                // only stored.
                if (m_TreeView != null)
                {
                    m_TreeView.Enabled = !value;
                }
            }
        }

        public void SetFocus()
        {
            m_TreeView?.Focus();
        }

        public void Dispose()
        {
            // The menu is disposed before the tree it was built on; nulling both fields makes
            // SetFocus and Locked skip the tree afterwards.
            m_Menu?.Dispose();
            m_TreeView?.Dispose();
            m_Menu = null;
            m_TreeView = null;
        }
    }
}
