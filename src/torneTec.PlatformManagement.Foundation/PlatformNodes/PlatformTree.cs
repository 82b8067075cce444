using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;

namespace torneTec.PlatformManagement.Foundation.PlatformNodes
{
    /// <summary>
    /// A platform's tree for the navigator: nodes whose texts, icons, menus and tool tips come from
    /// functions of the node's source object and the node.
    /// </summary>
    public class PlatformTree<T> : IPlatformTree
    {
        private readonly List<PlatformNode<T>> nodes = new List<PlatformNode<T>>();

        public PlatformTree(T owner)
        {
            Owner = owner;
        }

        public T Owner { get; }

        private string platformName;

        /// <summary>The platform's name: the one set, else its owner's, where the owner is a platform.</summary>
        public string PlatformName
        {
            get { return platformName ?? (Owner as IPlatformObject)?.PoName; }
            set { platformName = value; }
        }

        public object SystemRoot { get; set; }

        public IEnumerable<PlatformNode<T>> Nodes => nodes;

        /// <summary>
        /// Adds a top node of the type for the owner.
        /// </summary>
        public PlatformNode<T> Add(string type)
        {
            var node = new PlatformNode<T>(this, null, type, Owner);
            nodes.Add(node);
            return node;
        }
    }

    /// <summary>
    /// A node of a <see cref="PlatformTree{T}"/>.
    /// </summary>
    public class PlatformNode<T> : IPlatformNode
    {
        private static int lastId;

        private readonly PlatformTree<T> tree;

        private readonly List<PlatformNode<T>> children = new List<PlatformNode<T>>();

        private Func<T, IPlatformNode, string> displayText;

        private Func<T, IPlatformNode, IconPurpose, object> icons;

        private Func<T, IPlatformNode, object> propertyObject;

        private Func<T, IPlatformNode, bool> isExpanded;

        private Func<T, IPlatformNode, object> contextMenu;

        private Func<T, IPlatformNode, object> dropContextMenu;

        private Func<T, IPlatformNode, ToolTipPurpose, string> toolTip;

        internal PlatformNode(PlatformTree<T> tree, PlatformNode<T> parent, string type, T source)
        {
            this.tree = tree;
            ParentNode = parent;
            Type = type;
            Source = source;
            Id = Interlocked.Increment(ref lastId);
        }

        public int Id { get; }

        /// <summary>The id under which equal nodes of several trees merge into one.</summary>
        public int MergeId { get; set; }

        public PlatformNode<T> ParentNode { get; }

        public IPlatformNode Parent => ParentNode;

        public IEnumerable<IPlatformNode> Children => children;

        public string PlatformName => tree.PlatformName;

        public string Type { get; }

        public T Source { get; }

        object IPlatformNode.Source => Source;

        public string DisplayText => displayText == null ? Type : displayText(Source, this);

        public bool? IsExpanded => isExpanded?.Invoke(Source, this);

        public object PropertyObject => propertyObject?.Invoke(Source, this);

        public object ContextMenu => contextMenu?.Invoke(Source, this);

        public object DropContextMenu => dropContextMenu?.Invoke(Source, this);

        public object GetIcon(IconPurpose purpose) => icons?.Invoke(Source, this, purpose);

        public string GetToolTip(ToolTipPurpose purpose) => toolTip?.Invoke(Source, this, purpose);

        /// <summary>
        /// Adds a child node of the type for the source.
        /// </summary>
        public PlatformNode<T> Add(string type, T source)
        {
            var child = new PlatformNode<T>(tree, this, type, source);
            children.Add(child);
            return child;
        }

        public void SetDisplayText(Func<T, IPlatformNode, string> function) => displayText = function;

        public void SetIcons(Func<T, IPlatformNode, IconPurpose, object> function) => icons = function;

        public void SetPropertyObject(Func<T, IPlatformNode, object> function) => propertyObject = function;

        public void SetIsExpanded(Func<T, IPlatformNode, bool> function) => isExpanded = function;

        public void SetContextMenu(Func<T, IPlatformNode, object> function) => contextMenu = function;

        public void SetDropContextMenu(Func<T, IPlatformNode, object> function) => dropContextMenu = function;

        public void SetToolTip(Func<T, IPlatformNode, ToolTipPurpose, string> function) => toolTip = function;

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }
}
