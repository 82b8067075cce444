using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    /// <summary>
    /// A node of a smart platform's hardware tree that stands for an entity of the data model
    /// (its <see cref="Source"/>); its properties are the entity's.
    /// </summary>
    public class SmartHardwareNode : SimpleHardwareNode
    {
        // The names under which the nodes' users ask for the model's properties.
        private static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
        {
            { "NetClient", "IPAddress" }, { "MACAddress", "MacAddress" }, { "ProductName", "BoardType" }, { "BoardName", "Name" },
        };

        public SmartHardwareNode(int id, IHardwareTree hardwareTree, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, IObjectBase source, Func<string, object> defaultGetter)
            : base(id, hardwareTree, modifyHandler, property => SmartSynchronizer.Instance.GetValue(source, aliases.TryGetValue(property, out var name) ? name : property) ?? defaultGetter(property))
        {
            Source = source;
        }

        /// <summary>The node's entity in the data model.</summary>
        public IObjectBase Source { get; }
    }

    /// <summary>
    /// Builds a smart platform's hardware tree from the data model: below the platform's
    /// processor board node, a node for each entity related to the platform's entity, and so on
    /// down; an entity's node type is that of the first of its roles that the platform maps
    /// (<see cref="PlatformSpecificRoleHwTypePairs"/>, then the common ones); an entity of no
    /// mapped role, and a node that the visibility functor hides, is left out with its subtree.
    /// </summary>
    public abstract class SmartHardwareNodesBuilder : HardwareNodesBuilder
    {
        private static readonly Dictionary<string, string> commonRoleHwTypePairs = new Dictionary<string, string>
        {
            { "Rack", "SmartRack" }, { "Slot", "SmartSlot" }, { "ProcessingUnit", "ProcessingUnit" },
        };

        private readonly IObjectBase objectBase;

        protected SmartHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, IObjectBase objectBase)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, null)
        {
            this.objectBase = objectBase;
        }

        /// <summary>Whether a node shows in the tree; all do where it is not set.</summary>
        public Func<IHardwareNode, bool> NodeVisibilityGetterFunctor { get; set; }

        protected abstract Dictionary<string, string> PlatformSpecificRoleHwTypePairs { get; }

        /// <summary>The board number of the platform's processor board node.</summary>
        protected abstract string DSNumberOfPlatform { get; }

        /// <summary>The board number of a processing unit's node.</summary>
        protected abstract string DSNumber(IObjectBase objectBase);

        protected override SimpleHardwareNode CreateProcessorNode()
        {
            var node = base.CreateProcessorNode();
            node.DSNumber = DSNumberOfPlatform;
            return node;
        }

        protected override void CreateSubNodes(SimpleHardwareNode parent)
        {
            if (parent.HardwareType == "Interface")
            {
                base.CreateSubNodes(parent);
                return;
            }
            var source = (parent as SmartHardwareNode)?.Source ?? (parent.HardwareType == "ProcessorBoard" ? objectBase : null);
            if (source == null)
            {
                return;
            }
            foreach (var child in SmartSynchronizer.Instance.Related("ToSubsidiary", source, true))
            {
                var hardwareType = HardwareType(child);
                if (hardwareType == null)
                {
                    continue;
                }
                var node = new SmartHardwareNode(NewId(), OwnerPlatform as IHardwareTree, modifyHandler, child, property => DefaultValueOf(hardwareType, property)) { HardwareType = hardwareType };
                if (hardwareType == "ProcessingUnit")
                {
                    node.DSNumber = DSNumber(child);
                }
                if (NodeVisibilityGetterFunctor == null || NodeVisibilityGetterFunctor(node))
                {
                    InsertHardwareNode(node, parent);
                    CreateSubNodes(node);
                }
            }
        }

        private string HardwareType(IObjectBase entity)
        {
            return PlatformSpecificRoleHwTypePairs.Concat(commonRoleHwTypePairs).Where(pair => SmartSynchronizer.Instance.IsOfRole(entity, pair.Key)).Select(pair => pair.Value).FirstOrDefault();
        }

        private object DefaultValueOf(string hardwareType, string property)
        {
            return xmlParser != null && xmlParser.GetNodeProperties(hardwareType, out NodeProperties properties)
                ? properties.Properties.FirstOrDefault(p => p.Name == property)?.Value
                : null;
        }
    }
}
