/*
 * Builds the hardware node tree for a multiprocessor platform, in which one "MpSystem" node stands
 * for the whole configuration and the nodes of its member platforms are attached under it.
 * CreateSubNodes adds that node below an "Interface" parent, and CreateMpNode supplies delegates
 * that read its properties live from the owner platform. UpdateMPMemberTrees later replaces the
 * children of each matching MpSystem node with the "Net" or "ProcessorBoard" node of each member.
 * InsertHardwareNode makes sure the parser holds "ProcessorBoard" properties and that
 * non-application nodes remove themselves from their parent when disposed, before the base
 * insertion.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Basic;
using torneTec.InterfaceDefinitions.PlatformManagement.Foundation.BDS;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.BDS;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.Platforms
{
    internal class MPHardwareNodesBuilder : HardwareNodesBuilder
    {
        public MPHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, System.Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, propertiesUpdatedHandler)
        {
        }

        protected override void CreateSubNodes(SimpleHardwareNode parent)
        {
            SimpleHardwareNode newChild = null;
            string type = parent.HardwareType;

            // Only an "Interface" parent gets a child here. The recursive call on the new node
            // reaches no case because its type is "MpSystem", so the recursion stops after one
            // level.
            switch (type)
            {
                case "Interface":
                    // BDBSData: Parent node for the other nodes...
                    newChild = CreateMpNode();
                    InsertHardwareNode(newChild, parent);
                    CreateSubNodes(newChild);
                    break;
            }
        }

        private SimpleHardwareNode CreateMpNode()
        {
            // The property delegate answers by property name and returns null for unknown names or
            // missing platform information. "IsAssignable" is true only while the owner has no
            // associated extension.
            AdvancedHardwareNode<IPlatformObject> newNode = AdvancedHardwareNodeFactory<IPlatformObject>.GetNew(NewId(), OwnerPlatform as IHardwareTree, modifyHandler,
            delegate (string prop)
            {
                IPlatformInformation ownerInformation = OwnerPlatform as IPlatformInformation;
                switch (prop)
                {
                    case "GigalinkTopology":
                        if (ownerInformation.HasPlatformInformation(PlatformInformation.PiGigalinkTopology))
                        {
                            return ownerInformation.GetPlatformInformation(PlatformInformation.PiGigalinkTopology);
                        }
                        break;
                    case "PlatformName":
                        if (ownerInformation.HasPlatformInformation(PlatformInformation.PiPlatformName))
                        {
                            return ownerInformation.GetPlatformInformation(PlatformInformation.PiPlatformName);
                        }
                        break;
                    case "PlatformType":
                        if (ownerInformation.HasPlatformInformation(PlatformInformation.PiProvidedPlatformTypeDisplayName))
                        {
                            return ownerInformation.GetPlatformInformation(PlatformInformation.PiProvidedPlatformTypeDisplayName);
                        }
                        break;
                    case "IsAssignable":
                        return ((IAssignedPlatform)OwnerPlatform).AssociatedExtension == null;
                    case "DisplayName":
                        return OwnerPlatform.PoDisplayName;
                }
                return null;
            }, propertiesUpdatedHandler, OwnerPlatform);
            newNode.HardwareTypeGetter = delegate (IPlatformObject po)
            {
                return "MpSystem";
            };
            newNode.DsNumberGetter =
            delegate (IPlatformObject po)
            {
                // The node's number is the lower-cased name of the provided platform type.
                return po.ProvidedPlatformType.ToString().ToLower();
            };
            newNode.NameGetter =
            delegate (IPlatformObject po)
            {
                return po.PoName;
            };
            newNode.DescriptionGetter =
            delegate (IPlatformObject po)
            {
                // The result is an empty string when the owner has no platform information, and
                // null when the stored display name is not a string.
                string value = String.Empty;
                IPlatformInformation platformInformation = po as IPlatformInformation;
                if (platformInformation != null)
                {
                    value = platformInformation.GetPlatformInformation(PlatformInformation.PiProvidedPlatformTypeDisplayName) as string;
                }
                return value;
            };
            return newNode;
        }

        public void UpdateMPMemberTrees(IHardwareTree currentTree)
        {
            // The members come from the owner's IMPConfiguration, so the owner must implement that
            // interface.
            IPlatformObjectGroup mpMemberPlatforms = (OwnerPlatform as IMPConfiguration).Platforms;

            #region Add BDS Data
            NodeProperties bdbsNodeProps;
            // Only the first member is looked at. If "ProcessorBoard" properties are already
            // known, nothing is added; otherwise that member's platform nodes are registered.
            // Either way the loop ends after one pass.
            foreach (IPlatformObject platform in mpMemberPlatforms)
            {
                if (xmlParser.GetNodeProperties("ProcessorBoard", out bdbsNodeProps))
                    break;

                xmlParser.AddNodeProperties((platform as BasePlatformNG).PlatformNodes);
                break;
            }
            #endregion

            //Add the new HardwareTrees (PlantMode) to the HardwareTree of the MpSystem to make them available in the application explorer
            var matchingNodes = currentTree.FindNodes((x) => x.Name == OwnerPlatform.PoName);

            // Every node in the tree whose name equals the owner's PoName is rebuilt, so the same
            // member nodes are attached to each match.
            foreach (SimpleHardwareNode mpNode in matchingNodes)
            {
                // first, remove old nodes if there are still some
                while (mpNode.Children.Count() > 0)
                {
                    mpNode.Remove(mpNode.Children.First());
                }

                // now add the new nodes
                foreach (IPlatformObject platform in mpMemberPlatforms)
                {
                    // Each member tree must contain a "Net" or a "ProcessorBoard" node, because
                    // First throws InvalidOperationException when the query is empty. A member
                    // with a Net node contributes that node instead of its processor board.
                    IHardwareTree memberTree = platform as IHardwareTree;
                    if (memberTree.FindNodes(x => x.HardwareType == "Net").Any())
                    {
                        var xx = memberTree.FindNodes(x => x.HardwareType == "Net");
                        mpNode.Add(xx.First() as SimpleHardwareNode);
                    }
                    else
                    {
                        var yy = memberTree.FindNodes(x => x.HardwareType == "ProcessorBoard");
                        mpNode.Add(yy.First() as SimpleHardwareNode);
                    }
                }
            }
        }

        #region Application Nodes
        public override void RefreshApplicationNodes(SimpleHardwareNode startNode)
        {
            if (startNode == null)
            {
                return;
            }

            // Only direct children of startNode of the non-controllable real-time application type
            // are considered.
            List<SimpleHardwareNode> appNodes = new List<SimpleHardwareNode>(startNode.Children.Where(x => x.HardwareType == HardwareNodeType.NonControllableRealTimeApplication.ToString()).Cast<SimpleHardwareNode>());

            // Only the first such child is removed. Application nodes are then rebuilt only while
            // the MP platform is plugged, so an unplugged platform is left with none.
            if (appNodes != null && appNodes.Count() >= 1)
            {
                RemoveHardwareNode(appNodes.FirstOrDefault(), startNode);
            }

            if (OwnerPlatform != null && (OwnerPlatform as MPPlatform).Plugged)
            {
                CreateRealTimeApplicationNodes(startNode);
            }
        }
        #endregion

        public override void InsertHardwareNode(SimpleHardwareNode node, SimpleHardwareNode parent)
        {
            /// This is the hardwaretree for which this node was created; 
            /// the node itself will have the same hardwaretree as its parent
            IHardwareTree hardwareTree = node.HardwareTree;

            NodeProperties nodeProperties;
            // Without "ProcessorBoard" properties in the parser, they are loaded from the node's
            // own tree, which must then be a BasePlatformNG.
            if (!xmlParser.GetNodeProperties("ProcessorBoard", out nodeProperties))
            {
                /// The ProcessorBoard is needed, because sometimes it only gets created later, e.g. when using a MemberPlatform within several MP's 
                xmlParser.AddNodeProperties((hardwareTree as BasePlatformNG).PlatformNodes);
            }

            // Application nodes get no dispose handler. Every other node detaches itself from this
            // parent when that same node is disposed; other nodes are compared by equality and
            // ignored.
            if (!node.HardwareType.Equals(HardwareNodeType.NonControllableRealTimeApplication.ToString()))
            {
                node.DisposedHandlerGetter = delegate (IHardwareNode hwNode)
                {
                    if (Object.Equals(hwNode, node))
                    {
                        RemoveHardwareNode(node, parent);
                    }
                };
            }

            base.InsertHardwareNode(node, parent);
        }

        /// <summary>
        /// Detaches the node from the given parent and nothing else.
        /// </summary>
        public void RemoveHardwareNode(SimpleHardwareNode node, SimpleHardwareNode parent)
        {
            IHardwareTree hardwareTree = node.HardwareTree;
            parent.Remove(node);
        }

        /// <summary>
        /// Is overriden because it's from another namespace
        /// </summary>
        /// <param name="startNode"></param>
        public override void RefreshHardwareNodes(IHardwareNode startNode)
        {
        }

        /// <summary>
        /// Adds no cleanup of its own beyond the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
