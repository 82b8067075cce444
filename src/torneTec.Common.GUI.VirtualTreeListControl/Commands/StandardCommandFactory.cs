using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;

namespace torneTec.Common.GUI.VirtualTreeListControl.Commands
{
    /// <summary>
    /// Used to create a set of command objects that could be added to a context menu.
    /// </summary>
    public static class StandardCommandFactory
    {
        /// <summary>
        /// Creates a command that inverts the checked state of a node.
        /// </summary>
        public static DelegateCommand CreateCheckCommand()
        {
            return new DelegateCommand(ExecuteCheck, CanExecuteCheck);
        }

        /// <summary>
        /// Creates a command to collapse all siblings of a node recursively.
        /// </summary>
        /// <param name="execute">Is used to add a specific execute action.</param>
        public static DelegateCommand CreateCollapseCommand(System.Action<object, object> execute)
        {
            // The caller supplies the execute action. Whether the command is enabled and supported
            // is decided here from the node's expand state.
            return new DelegateCommand(execute, CanExecuteCollapse, IsCollapseSupported);
        }

        /// <summary>
        /// Creates a command to copy the path of a node to the clipboard.
        /// </summary>
        public static DelegateCommand CreateCopyPathCommand()
        {
            return new DelegateCommand(ExecuteCopyPath, CanExecuteCopyPath, IsCopyPathSupported);
        }

        /// <summary>
        /// Creates a command to expands all siblings of a node recursively.
        /// </summary>
        /// <param name="execute">Is used to add a specific execute action.</param>
        public static DelegateCommand CreateExpandCommand(System.Action<object, object> execute)
        {
            return new DelegateCommand(execute, CanExecuteExpand, IsExpandSupported);
        }

        private static bool CanExecuteCheck(object sender, object node)
        {
            return true;
        }

        /// <summary>
        /// The node must implement INodeInfo, or the cast throws. The command is enabled only while
        /// the node itself is expanded and has children.
        /// </summary>
        private static bool CanExecuteCollapse(object sender, object node)
        {
            var n = (INodeInfo) node;

            return n.IsExpanded && n.HasChilds;
        }

        private static bool CanExecuteCopyPath(object sender, object node)
        {
            return true;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. So a lazy node that is not expanded counts as
        /// expandable even when it reports no collapsed children.
        /// </summary>
        private static bool CanExecuteExpand(object sender, object node)
        {
            var n = (INodeInfo) node;

            return n.HasCollapsedChilds || n.IsLazy && !n.IsExpanded;
        }

        private static bool CanExecuteSelectAll(object sender, object node)
        {
            return true;
        }

        private static bool CanExecuteUnselectAll(object sender, object node)
        {
            return true;
        }

        /// <summary>
        /// This toggles the check state of only the node passed in.
        /// </summary>
        private static void ExecuteCheck(object sender, object node)
        {
            var n = (INodeInfo) node;
            n.IsChecked = !n.IsChecked;
        }

        private static void ExecuteCollapse(object sender, object nodes)
        {
            ((INodeInfo) nodes).CollapseAll();
        }

        private static void ExecuteCopyPath(object sender, object node)
        {
        }

        private static void ExecuteExpand(object sender, object node)
        {
            ((INodeInfo)node).ExpandAll();
        }

        /// <summary>
        /// Support looks at the children's expand state, while CanExecuteCollapse looks at the node
        /// itself.
        /// </summary>
        private static bool IsCollapseSupported(object sender, object node)
        {
            return ((INodeInfo)node).HasExpandedChilds;
        }

        private static bool IsCopyPathSupported(object sender, object node)
        {
            return true;
        }

        /// <summary>
        /// Support only considers collapsed children, so a lazy unexpanded node can be enabled but
        /// unsupported.
        /// </summary>
        private static bool IsExpandSupported(object sender, object node)
        {
            return ((INodeInfo)node).HasCollapsedChilds;
        }
    }
}
