using System.Collections.Generic;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// A row of the Revised mixed tree: an entity (object node), a category of its properties
    /// (category node) or one of its properties (property node), or several of them folded into one.
    /// </summary>
    public interface IPropertyMixedTreeViewNode<T>
    {
        /// <summary>The nodes this node stands for: itself, or the nodes folded into it.</summary>
        IReadOnlyCollection<IPropertyMixedTreeViewNode<T>> CombinedNodes { get; }

        /// <summary>The default value of the property (null where none is known).</summary>
        object DefaultValue { get; }

        /// <summary>The entity the node belongs to (for an object node the entity it shows).</summary>
        T Entity { get; }

        /// <summary>The text of the general info box for the node.</summary>
        string GeneralInfoBoxContents { get; }

        /// <summary>The help id of the node.</summary>
        string HelpId { get; }

        /// <summary>Set by the intersect view: true while the node is shown as a top node there.</summary>
        bool IntersectModeTopNodeTag { get; set; }

        /// <summary>Whether the node belongs to the tab.</summary>
        bool IsInTab(string tab);

        /// <summary>"ObjectNode", "CategoryNode" or "PropertyNode".</summary>
        string NodeType { get; }

        /// <summary>The position of a property among its siblings.</summary>
        double OrderNumber { get; }

        /// <summary>Whether the properties of the node's entity are shown (the entity is selected).</summary>
        bool ShowProperties { get; }

        /// <summary>The type of the entity as the user sees it (its primary type).</summary>
        string UserInterfaceType { get; }
    }
}
