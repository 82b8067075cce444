using System;
using System.Linq;
using System.Threading;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    /// <summary>
    /// The kinds of hardware nodes that the builders add beside the platform's own node types.
    /// </summary>
    public enum HardwareNodeType
    {
        /// <summary>An application loaded on a platform that can't start or stop it.</summary>
        NonControllableRealTimeApplication
    }

    /// <summary>
    /// Builds a platform's hardware tree: an "Interface" root with the platform's
    /// "ProcessorBoard" below it; a platform's builder adds its own nodes in CreateSubNodes. A
    /// property that the platform's node types give a value for has it by default.
    /// </summary>
    public class HardwareNodesBuilder : DisposableClass
    {
        private static int lastId;

        protected readonly PlatformXmlParser xmlParser;

        protected readonly Func<string, string> uniqueStringGetter;

        protected readonly Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler;

        protected readonly EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler;

        public HardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler)
        {
            OwnerPlatform = platform;
            this.xmlParser = xmlParser;
            this.uniqueStringGetter = uniqueStringGetter;
            this.modifyHandler = modifyHandler;
            this.propertiesUpdatedHandler = propertiesUpdatedHandler ?? ((sender, args) => { });
        }

        public IPlatformObject OwnerPlatform { get; }

        public virtual IHardwareNode CreateHardwareNodes()
        {
            var root = CreateRootNode();
            CreateSubNodes(root);
            return root;
        }

        /// <summary>
        /// Builds the nodes below the start node (the root where it is none of this builder's) anew.
        /// </summary>
        public virtual void RefreshHardwareNodes(IHardwareNode startNode)
        {
            var node = startNode as SimpleHardwareNode ?? (OwnerPlatform as IHardwareTree)?.Root as SimpleHardwareNode;
            if (node != null)
            {
                node.RemoveAll();
                CreateSubNodes(node);
            }
        }

        public virtual void InsertHardwareNode(SimpleHardwareNode child, SimpleHardwareNode parent)
        {
            parent.Add(child);
        }

        public virtual void RemoveHardwareNode(SimpleHardwareNode child, SimpleHardwareNode parent)
        {
            parent.Remove(child);
        }

        protected int NewId() => Interlocked.Increment(ref lastId);

        /// <summary>The processor board node of the platform's hardware tree, or null.</summary>
        public static IHardwareNode GetProcessorBoardHardwareNode(IPlatformObject platform)
        {
            return (platform as IHardwareTree)?.FindNodes(node => node.HardwareType == "ProcessorBoard").FirstOrDefault();
        }

        protected SimpleHardwareNode CreateRootNode()
        {
            return NewSimpleHardwareNode("Interface", property => property == "Name" ? OwnerPlatform.PoName : null);
        }

        /// <summary>
        /// A node of the type whose properties come from the getter, else from the node type's defaults.
        /// </summary>
        protected SimpleHardwareNode NewSimpleHardwareNode(string hardwareType, Func<string, object> propertyGetter)
        {
            return new SimpleHardwareNode(NewId(), OwnerPlatform as IHardwareTree, modifyHandler, property => propertyGetter(property) ?? DefaultValue(hardwareType, property))
            {
                HardwareType = hardwareType,
            };
        }

        /// <summary>
        /// The node of the platform itself; its properties come from the platform's information.
        /// </summary>
        protected virtual SimpleHardwareNode CreateProcessorNode()
        {
            var node = AdvancedHardwareNodeFactory<IPlatformObject>.GetNew(NewId(), OwnerPlatform as IHardwareTree, modifyHandler, property =>
            {
                switch (property)
                {
                    case "Name":
                    case "PlatformName":
                        return OwnerPlatform.PoName;
                    case "DisplayName":
                        return OwnerPlatform.PoDisplayName;
                    case "PlatformType":
                        return OwnerPlatform.ProvidedPlatformType.ToString();
                    default:
                        return DefaultValue("ProcessorBoard", property);
                }
            }, propertiesUpdatedHandler, OwnerPlatform);
            node.HardwareType = "ProcessorBoard";
            return node;
        }

        /// <summary>
        /// Adds the nodes below the parent: below the root, the processor board.
        /// </summary>
        protected virtual void CreateSubNodes(SimpleHardwareNode parent)
        {
            if (parent.HardwareType == "Interface")
            {
                var processorNode = CreateProcessorNode();
                InsertHardwareNode(processorNode, parent);
                CreateSubNodes(processorNode);
            }
        }

        public virtual void RefreshApplicationNodes(SimpleHardwareNode parent)
        {
        }

        /// <summary>Adds a node below the parent for each application loaded on the platform.</summary>
        protected void CreateRealTimeApplicationNodes(SimpleHardwareNode parent)
        {
            foreach (IRealTimeApplication application in (OwnerPlatform as IRTApplicationSupportingPlatform)?.RTApplications ?? new RealTimeApplications())
            {
                InsertHardwareNode(NewSimpleHardwareNode(HardwareNodeType.NonControllableRealTimeApplication.ToString(), property => property == "Name" ? application.Name : property == "FullPath" ? application.FullPath : null), parent);
            }
        }

        private object DefaultValue(string hardwareType, string property)
        {
            return xmlParser != null && xmlParser.GetNodeProperties(hardwareType, out NodeProperties properties)
                ? properties.Properties.FirstOrDefault(p => p.Name == property)?.Value
                : null;
        }
    }
}
