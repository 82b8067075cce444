/*
 * Holds a platform tree with a single node, "Empty". Its callbacks show the default tree-entry
 * resource text as both label and tooltip, give a blank icon, no property object and no context
 * menu, and report the node as expanded. The tree is built once in the constructor and exposed
 * through the read-only Tree property.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PlatformNavigator.Properties;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using System.Drawing;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// class creates a container for one empty tree node
    /// </summary>
    public sealed class DSEmptyTree
    {
        private readonly PlatformTree<object> tree;

        public DSEmptyTree()
        {
            tree = new PlatformTree<object>(this);
            PlatformNode<object> item = tree.Add("Empty");

            //Text to display
            item.SetDisplayText(delegate (object obj1, IPlatformNode node)
            {
                return Resources.IDS_DEFAULT_TREE_ENTRY;
            });

            //Tree icon
            item.SetIcons(delegate (object obj1, IPlatformNode node, IconPurpose purpose)
            {
                // Tooltip requests get a pair of the blank image and an empty string; every other
                // purpose gets the image alone.
                if (purpose == IconPurpose.Tooltip)
                {
                    return new Pair<Image, string>(Resources.Blank, string.Empty);
                }
                return Resources.Blank;
            });

            item.SetPropertyObject(delegate (object obj1, IPlatformNode node)
            {
                // No property object is supplied for the single node.
                return null;
            });

            item.SetIsExpanded(delegate (object obj1, IPlatformNode node)
            {
                return true;
            });

            item.SetContextMenu(delegate (object obj1, IPlatformNode node)
            {
                // Returning null gives the node no context menu entries of its own.
                return null;
            });

            item.SetToolTip(delegate (object obj1, IPlatformNode node, ToolTipPurpose purpose)
            {
                return Resources.IDS_DEFAULT_TREE_ENTRY;
            });
        }

        /// <summary>
        /// Return the tree
        /// </summary>
        public PlatformTree<object> Tree
        {
            get
            {
                return tree;
            }
        }
    }
}
