using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// What an icon of a navigator node shows.
    /// </summary>
    public enum IconPurpose
    {
        Type,
        State,
        Membership,
        Tooltip
    }

    /// <summary>
    /// What a tool tip of a navigator node tells.
    /// </summary>
    public enum ToolTipPurpose
    {
        Node,
        State
    }

    /// <summary>
    /// A node of a platform's tree in the platform navigator; enumerating it gives its children.
    /// </summary>
    public interface IPlatformNode : IEnumerable
    {
        /// <summary>Unique among all nodes of the process.</summary>
        int Id { get; }

        IPlatformNode Parent { get; }

        IEnumerable<IPlatformNode> Children { get; }

        /// <summary>The name of the platform whose tree holds the node.</summary>
        string PlatformName { get; }

        string Type { get; }

        string DisplayText { get; }

        /// <summary>Expanded or not; null where the node has no own state.</summary>
        bool? IsExpanded { get; }

        /// <summary>The object the node shows (a hardware node, a platform, ...).</summary>
        object Source { get; }

        object PropertyObject { get; }

        /// <summary>The node's context menu, an IForest of IPlatformMenuItem, or null.</summary>
        object ContextMenu { get; }

        /// <summary>The menu of a drop onto the node, or null.</summary>
        object DropContextMenu { get; }

        object GetIcon(IconPurpose purpose);

        string GetToolTip(ToolTipPurpose purpose);
    }

    /// <summary>
    /// The nodes of a platform, as the navigator shows them.
    /// </summary>
    public interface IPlatformNodes
    {
        IPlatformTree PlatformTree { get; }

        /// <summary>The order of a node's children; null: as they come.</summary>
        ChildNodesSort<IPlatformNode> ChildNodesSorter { get; }

        /// <summary>Builds the tree anew; true where it changed.</summary>
        bool RefreshPlatformTree();
    }

    public interface IPlatformTree
    {
        /// <summary>The node of the system that the platform belongs to, or null.</summary>
        object SystemRoot { get; }
    }

    /// <summary>
    /// An item of a node's context menu; enumerating it gives its sub items.
    /// </summary>
    public interface IPlatformMenuItem : IEnumerable
    {
        /// <summary>"2" for a separator.</summary>
        string Type { get; }

        string DisplayText { get; }

        bool Enabled { get; }

        Image MenuImage { get; }

        void Invoke(object tag);
    }

    public class UpdatePlatformEventArgs : EventArgs
    {
        public UpdatePlatformEventArgs(IPlatformNode platformNode)
        {
            PlatformNode = platformNode;
        }

        /// <summary>The node that changed, or null where the whole tree did.</summary>
        public IPlatformNode PlatformNode { get; }

        /// <summary>True where the node's children changed too.</summary>
        public bool ChildrenChanged { get; set; }
    }

    /// <summary>
    /// Orders the children of a navigator node.
    /// </summary>
    public delegate IEnumerable<T> ChildNodesSort<T>(T parent, IEnumerable<T> children);
}
