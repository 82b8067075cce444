/*
 * Turns a hardware tree into a navigator tree. CreatePlatformTree adds a top node for the root,
 * then AddChildren walks down depth-first and adds a node only for children whose hardware type
 * the parser has properties for. A child without properties is dropped together with its whole
 * subtree, because the recursion never enters it. Describe attaches delegates to each node, so
 * display text and property object are worked out when the node asks for them, not while the tree
 * is built.
 */
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// Builds a platform's navigator tree from its hardware tree: a navigator node per hardware
    /// node whose type the platform's node types name, its text the node type's display text
    /// (else the node's name).
    /// </summary>
    public class PlatformNodesBuilder
    {
        private readonly IPlatformObject platform;

        private readonly PlatformXmlParser xmlParser;

        public PlatformNodesBuilder(IPlatformObject platform, IFeatureManager featureManager, PlatformXmlParser xmlParser, string platformNodes)
        {
            this.platform = platform;
            FeatureManager = featureManager;
            // Whether the parser is injected or created here, the platformNodes properties are
            // added to it before any tree is built, so the filter and the display texts can find
            // them.
            this.xmlParser = xmlParser ?? new PlatformXmlParser(platformNodes);
            this.xmlParser.AddNodeProperties(platformNodes);
        }

        public IFeatureManager FeatureManager { get; }

        public PlatformTree<IHardwareNode> CreatePlatformTree(IHardwareNode root)
        {
            var tree = new PlatformTree<IHardwareNode>(root) { PlatformName = platform.PoName };
            // A null root gives an empty tree that still carries the platform name.
            if (root != null)
            {
                // The root is added without the parser filter that AddChildren applies to
                // children, so the top node exists whatever its type.
                var top = tree.Add(root.HardwareType);
                Describe(top);
                AddChildren(top, root);
            }
            return tree;
        }

        private void AddChildren(PlatformNode<IHardwareNode> parent, IHardwareNode hardwareNode)
        {
            // Only the bool result matters here; the properties themselves are read again in
            // Describe.
            foreach (var child in hardwareNode.Children.Where(c => xmlParser.GetNodeProperties(c.HardwareType, out NodeProperties _)))
            {
                var node = parent.Add(child.HardwareType, child);
                Describe(node);
                AddChildren(node, child);
            }
        }

        private void Describe(PlatformNode<IHardwareNode> node)
        {
            // Fallback order: a non-empty DisplayText, else the node's Name, else the platform
            // name. For example, a type whose DisplayText is empty and a node with a null Name
            // shows the platform name.
            node.SetDisplayText((hardwareNode, platformNode) =>
                xmlParser.GetNodeProperties(hardwareNode.HardwareType, out NodeProperties properties) && !string.IsNullOrEmpty(properties.DisplayText)
                    ? properties.DisplayText
                    : hardwareNode.Name ?? platform.PoName);
            // The property object of each navigator node is the hardware node itself.
            node.SetPropertyObject((hardwareNode, platformNode) => hardwareNode);
        }
    }
}
