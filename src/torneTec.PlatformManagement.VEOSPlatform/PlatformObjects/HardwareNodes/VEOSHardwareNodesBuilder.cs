/*
 * Builds and refreshes the hardware node tree of a VEOS platform by recursing on each node's
 * HardwareType string: an "Interface" node gets a "ProcessorBoard" child. That child gets an
 * optional "OfflineSimulation" leaf and a "ProcessingUnit" node, which in turn gets one node per
 * application part of the loaded executable apps. Every node answers property reads through a
 * getter lambda that is evaluated on each request, so values come live from the platform
 * information, the VEOS access endpoint and the simulation objects. The boardName field is shared
 * state: the processor node's setter writes it, the processor and processing unit getters read it,
 * and Dispose clears it. RefreshHardwareNodes removes existing children before rebuilding so that
 * repeated refreshes do not duplicate nodes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    /// <summary>
    /// Class VEOSHardwareNodesBuilder.
    /// Implements the <see cref="torneTec.PlatformManagement.PlatformObjects.HardwareNodes.HardwareNodesBuilder" />
    /// </summary>
    /// <seealso cref="torneTec.PlatformManagement.PlatformObjects.HardwareNodes.HardwareNodesBuilder" />
    public class VEOSHardwareNodesBuilder : HardwareNodesBuilder
    {
        /// <summary>
        /// Called each time VEOS access is needed instead of holding one access object. A null
        /// result suppresses the simulation and VPU nodes, and in the getters it leads to a caught
        /// NullReferenceException, which yields a null property value.
        /// </summary>
        private readonly Func<IVeosAccess> veosAccessFunctor;

        /// <summary>
        /// Read by the "BoardName" getters of both the processor and processing unit nodes and
        /// written by the processor node's "BoardName" setter. A null, empty or whitespace value
        /// makes those getters return null.
        /// </summary>
        private string boardName = "VEOS";

        /// <summary>
        /// Initializes a new instance of the <see cref="VEOSHardwareNodesBuilder"/> class.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="xmlParser">The XML parser.</param>
        /// <param name="uniqueStringGetter">The unique string getter.</param>
        /// <param name="modifyHandler">The modify handler.</param>
        /// <param name="propertiesUpdatedHandler">The properties updated handler.</param>
        /// <param name="veosAccess">The VEOS access.</param>
        /// <param name="simulation">The simulation.</param>
        internal VEOSHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler, Func<IVeosAccess> veosAccess, VEOSSimulation simulation)
             : base(platform, xmlParser, uniqueStringGetter, modifyHandler, propertiesUpdatedHandler)
        {
            // The "ProcessorBoard" and "ProcessingUnit" branches of CreateSubNodes read this
            // simulation, while the processor node's settings getters and setters use the
            // Simulation of the access object.
            Simulation = simulation;
            veosAccessFunctor = veosAccess;
        }

        /// <summary>
        /// The setter is private, so only code inside this class can replace the simulation after
        /// construction.
        /// </summary>
        internal VEOSSimulation Simulation { get; private set; }

        /// <inheritdoc />
        public override void RefreshHardwareNodes(IHardwareNode startNode)
        {
            // A SimpleHardwareNode start node is rebuilt in place. Anything else, including null,
            // for which the cast yields null, falls back to rebuilding the whole tree from the
            // root.
            var startSimpleHardwareNode = startNode as SimpleHardwareNode;
            if (startSimpleHardwareNode != null)
            {
                // CreateSubNodes only inserts, so the old children must be removed first;
                // otherwise each refresh would add a second copy of every child.
                startSimpleHardwareNode.RemoveAll();
                this.CreateSubNodes((SimpleHardwareNode)startNode);
            }
            else
            {
                // Nothing is rebuilt if the owner platform is not a hardware tree or its root is
                // not a SimpleHardwareNode.
                var hardwareTree = this.OwnerPlatform as IHardwareTree;
                if (hardwareTree != null)
                {
                    var root = hardwareTree.Root as SimpleHardwareNode;
                    if (root != null)
                    {
                        root.RemoveAll();
                        this.CreateSubNodes(root);
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // After disposal the "BoardName" getters return null, because they skip blank values.
            this.boardName = string.Empty;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the hardware nodes.
        /// </summary>
        /// <returns>IHardwareNode.</returns>
        public override IHardwareNode CreateHardwareNodes()
        {
            // The base class creates the root node. The recursion in CreateSubNodes then fills the
            // tree below it according to the root's HardwareType.
            var rootNode = this.CreateRootNode();

            this.CreateSubNodes(rootNode);

            return rootNode;
        }

        /// <summary>
        /// Creates the sub nodes.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected override void CreateSubNodes(SimpleHardwareNode parent)
        {
            // Dispatches on the parent's HardwareType string and recurses into each child that can
            // have children of its own. A single call on an "Interface" node therefore builds the
            // chain down to the VPU nodes, and unrecognised types are handled by the base class.
            SimpleHardwareNode childNode = null;
            var paramType = parent.HardwareType;
            switch (paramType)
            {
                case "Interface":
                    // The type must be set to "ProcessorBoard" before the recursive call, because
                    // that call dispatches on this same HardwareType value.
                    childNode = this.CreateProcessorNode();
                    ((SimpleHardwareNode)childNode).HardwareType = "ProcessorBoard";
                    this.InsertHardwareNode(childNode, parent);
                    this.CreateSubNodes(childNode);
                    break;

                case "ProcessorBoard":
                    // Requires both an access object and a simulation. CreateSimulationNode checks
                    // HasSimulation again and returns null without one, which is why its result is
                    // null-checked before insertion.
                    if (this.veosAccessFunctor() != null && this.Simulation.HasSimulation)
                    {
                        childNode = this.CreateSimulationNode(this.Simulation);
                        if (childNode != null)
                        {
                            childNode.HardwareType = "OfflineSimulation";
                            this.InsertHardwareNode(childNode, parent);
                        }
                    }

                    // The processing unit node is added whether or not a simulation exists. It is
                    // inserted after the simulation node when there is one.
                    childNode = null;
                    childNode = this.CreateProcessingUnitNode();
                    ((SimpleHardwareNode)childNode).HardwareType = "ProcessingUnit";
                    this.InsertHardwareNode(childNode, parent);
                    this.CreateSubNodes(childNode);
                    break;

                case "ProcessingUnit":
                    // VPU nodes are created only when an access object exists, the app list is
                    // non-null and non-empty, and the first app is not in the UnLoaded state.
                    if (this.veosAccessFunctor() != null)
                    {
                        var simulation = this.Simulation;
                        // Only the first app's state is tested, but the loop below adds the parts
                        // of every app. For example, with a loaded first app and an unloaded
                        // second app, the parts of both become nodes.
                        if (simulation.VEOSExecutableApps != null && simulation.VEOSExecutableApps.Count() > 0 && simulation.VEOSExecutableApps.First().State != ApplicationState.UnLoaded)
                        {
                            foreach (var app in simulation.VEOSExecutableApps)
                            {
                                var vpus = app.ApplicationParts;
                                foreach (var vpuProperty in vpus)
                                {
                                    // Each part is cast to VEOSApplicationPart, so a part of any
                                    // other type throws InvalidCastException here.
                                    childNode = this.CreateVPUNode((VEOSApplicationPart)vpuProperty, simulation);

                                    this.InsertHardwareNode(childNode, parent);
                                }
                            }
                        }
                    }

                    break;

                // A simulation node is a leaf, so nothing is added below it.
                case "OfflineSimulation":
                    break;

                default:
                    base.CreateSubNodes(parent);

                    break;
            }
        }

        [SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "This exception type is also used in other places.")]
        internal SimpleHardwareNode CreateProcessingUnitNode()
        {
            // The factory receives a new id, the owning tree, a forwarder to the modify handler, a
            // property getter, a forwarder for property-update notifications and the owner
            // platform. The getter runs on every property read, so the values it returns are never
            // cached.
            var processingUnitNode = AdvancedHardwareNodeFactory<IPlatformObject>.GetNew(
                base.NewId(),
                this.OwnerPlatform as IHardwareTree,
                (reason, node, val) => this.modifyHandler(reason, node, val),
                (prop) =>
                {
                    object result = null;
                    // If the owner does not implement IPlatformInformation, platformInfo is null.
                    // The resulting NullReferenceException is caught below, and the property reads
                    // as null.
                    var platformInfo = this.OwnerPlatform as IPlatformInformation;
                    // Only NullReferenceException is caught, for example from a null access object
                    // or a null platformInfo, and it turns the value into null. Any other
                    // exception propagates to the caller.
                    try
                    {
                        switch (prop)
                        {
                            case "NetClient":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.NetClient);
                                break;
                            case "PlatformType":
                            case "MainboardType":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.PlatformType);
                                break;
                            case "PlatformName":
                                result = this.OwnerPlatform.PoName;
                                break;
                            case "BoardName":
                                if (!string.IsNullOrWhiteSpace(this.boardName))
                                {
                                    result = this.boardName;
                                }

                                break;
                            case "DisplayName":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.DisplayName);
                                break;
                            case "IconNumber":
                                // The icon is 83 when the platform is not online or its connection
                                // state is ERROR, and 78 otherwise.
                                if (!(bool)platformInfo.GetPlatformInformation(PlatformInformation.Online) || (ConnectionState)platformInfo.GetPlatformInformation(PlatformInformation.ConnectionState) == ConnectionState.ERROR)
                                {
                                    result = 83;
                                }
                                else
                                {
                                    result = 78;
                                }

                                break;
                            case "Connected":
                                // Returns true at once, whatever the actual connection state.
                                return true;
                            case "ProductVersion":
                                // These three values are read from the access endpoint on each
                                // request. If the access functor returns null, the caught
                                // exception makes them null.
                                result = this.veosAccessFunctor().EndPoint.Version.ToString();
                                break;
                            case "HostName":
                                result = this.veosAccessFunctor().EndPoint.HostName;
                                break;
                            case "InstallationPath":
                                result = this.veosAccessFunctor().EndPoint.InstallationPath;
                                break;
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }

                    return result;
                },
                new EventHandler<PropertiesUpdatedEventArgs>((sender, args) => { this.propertiesUpdatedHandler(sender, args); }),
                this.OwnerPlatform);
            {
                // The braces after the factory call form an ordinary scope block, not an object
                // initializer, so these getters are assigned after the node has been constructed.
                processingUnitNode.HardwareTypeGetter = (po) => { return "ProcessingUnit"; };
                processingUnitNode.DsNumberGetter = (po) =>
                {
                    // The DsNumber comes from the first processing unit of the owner. An empty
                    // string is returned when there is no unit, when the unit lacks a DsNumber, or
                    // when it does not expose platform information.
                    var proUnit = (this.OwnerPlatform as IProcessingUnitOwningPlatform).ProcessingUnits.FirstOrDefault();
                    if (proUnit != null)
                    {
                        var proUnitInfo = proUnit as IPlatformInformation;
                        if (proUnitInfo != null && proUnitInfo.HasPlatformInformation(PlatformInformation.DsNumber))
                        {
                            return proUnitInfo.GetPlatformInformation(PlatformInformation.DsNumber) as string;
                        }
                    }

                    return string.Empty;
                };
                processingUnitNode.NameGetter = (po) => { return po.PoName; };
                processingUnitNode.DescriptionGetter = (po) =>
                {
                    string result = string.Empty;
                    var poInfo = po as IPlatformInformation;
                    if (poInfo != null)
                    {
                        // The "as string" cast yields null for a non-string value, so this can
                        // return null rather than the empty default.
                        result = poInfo.GetPlatformInformation(PlatformInformation.Description) as string;
                    }

                    return result;
                };
            }

            return processingUnitNode;
        }

        /// <summary>
        /// Returns null when there is no simulation. Otherwise the node is bound to the first
        /// executable app, which is captured once, so its properties keep reading that same app
        /// object until the tree is rebuilt.
        /// </summary>
        internal SimpleHardwareNode CreateSimulationNode(VEOSSimulation sim)
        {
            if (sim.HasSimulation)
            {
                var app = sim.VEOSExecutableApps.FirstOrDefault();

                // "SimulationState" and "ApplicationState" both return app.State. Any property
                // name not listed here reads as null.
                var simulationNode = this.NewSimpleHardwareNode("OfflineSimulation", property =>
                {
                    object result = null;
                    switch (property)
                    {
                        case "SystemName":
                            result = app.Name;
                            break;
                        case "SimulationState":
                            result = app.State;
                            break;
                        case "ApplicationFullPath":
                            result = app.FullPath;
                            break;
                        case "ApplicationBuildDate":
                            result = app.BuildDateTime;
                            break;
                        case "ApplicationState":
                            result = app.State;
                            break;
                    }

                    return result;
                });
                simulationNode.Name = app.Name;
                return simulationNode;
            }

            return null;
        }

        /// <summary>
        /// The node's hardware type comes from the part's VPUHardwareType. The getter captures the
        /// part object and reads its members on each request, so values follow that part's current
        /// state.
        /// </summary>
        internal SimpleHardwareNode CreateVPUNode(VEOSApplicationPart vpuProperty, VEOSSimulation simulation)
        {
            var vpuType = vpuProperty.VPUHardwareType;

            var vpuNode = this.NewSimpleHardwareNode(
                vpuType,
                property =>
                {
                    object result = null;
                    switch (property)
                    {
                        case "Offset":
                            result = vpuProperty.Offset;
                            break;
                        case "Drift":
                            result = vpuProperty.Drift;
                            break;
                        case "Description":
                            result = vpuProperty.Description;
                            break;
                        case "ApplicationBuildDate":
                            result = vpuProperty.BuildTime;
                            break;
                        case "Author":
                            result = vpuProperty.Author;
                            break;
                        case "VPUType":
                            result = vpuProperty.VPUTypeString;
                            break;
                        case "Name":
                            result = vpuProperty.Name;
                            break;
                        case "ApplicationState":
                            result = vpuProperty.ApplicationState;
                            break;
                        case "ApplicationPartGuid":
                            result = vpuProperty.GUID;
                            break;
                        case "ApplicationPartID":
                            result = vpuProperty.ID;
                            break;
                    }

                    return result;
                });
            // The node name is set from the part's name, which the getter also exposes as "Name".
            vpuNode.Name = vpuProperty.Name;
            return vpuNode;
        }

        /// <summary>
        /// Creates the processor node.
        /// </summary>
        /// <returns>SimpleHardwareNode.</returns>
        [SuppressMessage("Usage", "CA2201:Do not raise reserved exception types", Justification = "This exception type is also used in other places.")]
        protected override SimpleHardwareNode CreateProcessorNode()
        {
            // Read once when the node is created: the getters and setters below keep using this
            // simulation object, which is null when no access object exists.
            var sim = this.veosAccessFunctor()?.Simulation;

            // The same factory pattern is used as for the processing unit node, but the getter
            // also exposes the simulation settings, and the node gets an editability rule and a
            // property setter.
            var processorNode = AdvancedHardwareNodeFactory<IPlatformObject>.GetNew(
                base.NewId(),
                this.OwnerPlatform as IHardwareTree,
                (reason, node, val) => this.modifyHandler(reason, node, val),
                (prop) =>
                {
                    object result = null;
                    var platformInfo = this.OwnerPlatform as IPlatformInformation;
                    var connected = false;
                    // The connection state is evaluated on every property read by parsing its
                    // string form without regard to case. For example, "connected" parses to
                    // CONNECTED and gives true, while an unparsable value leaves connected false.
                    var platformConnectedResult = Enum.TryParse<ConnectionState>(platformInfo.GetPlatformInformation(PlatformInformation.ConnectionState).ToString(), true, out var conState);
                    if (platformConnectedResult)
                    {
                        connected = conState == ConnectionState.CONNECTED;
                    }

                    try
                    {
                        switch (prop)
                        {
                            case "Description":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.Description);
                                break;
                            case "NetClient":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.NetClient);
                                break;
                            case "PlatformType":
                            case "MainboardType":
                                result = platformInfo.GetPlatformInformation(PlatformInformation.PlatformType);
                                break;
                            case "PlatformName":
                                result = this.OwnerPlatform.PoName;
                                break;
                            case "BoardName":
                                if (!string.IsNullOrWhiteSpace(this.boardName))
                                {
                                    result = this.boardName;
                                }

                                break;
                            case "BreakAtTime":
                                // The simulation settings are read only while connected, and
                                // otherwise an empty string is returned. Values are formatted with
                                // the invariant culture, so a pause time of 0.5 reads "0.5" under
                                // any locale, and a null sim while connected yields null through
                                // the catch below.
                                if (connected)
                                {
                                    result = sim.SimulationSettings.PauseTime.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    result = string.Empty;
                                }

                                break;
                            case "SingleStepTime":
                                if (connected)
                                {
                                    result = sim.SimulationSettings.StepTime.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    result = string.Empty;
                                }

                                break;
                            case "AccelerationFactor":
                                if (connected)
                                {
                                    result = sim.SimulationSettings.RealTimeAccelerationFactor.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    result = string.Empty;
                                }

                                break;
                            case "StopTime":
                                if (connected)
                                {
                                    result = sim.SimulationSettings.StopTime.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    result = string.Empty;
                                }

                                break;
                            case "DisplayName":
                                result = this.OwnerPlatform.PoName;
                                break;
                            case "Connected":
                                result = connected;
                                break;
                            // The result is true for an assigned platform without an associated
                            // extension and false when it has one. The value stays null when the
                            // owner is not an IAssignedPlatform.
                            case "IsAssignable":
                                if (this.OwnerPlatform is IAssignedPlatform assignedPlatform)
                                {
                                    result = true;
                                    if (assignedPlatform.AssociatedExtension != null)
                                    {
                                        result = false;
                                    }
                                }

                                break;
                            case "UniqueName":
                                result = this.OwnerPlatform.PoName;
                                break;
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }

                    return result;
                },
                (sender, args) => { this.propertiesUpdatedHandler(sender, args); },
                this.OwnerPlatform);
            {
                // Only the four simulation-setting properties can be editable, and only while the
                // platform's Online flag is true. The setter, however, checks for a CONNECTED
                // state, so an edit made while online but not connected is ignored.
                processorNode.IsPropertyEditableFunctor = (propertyName) =>
                {
                    var result = false;
                    switch (propertyName)
                    {
                        case "AccelerationFactor":
                        case "BreakAtTime":
                        case "SingleStepTime":
                        case "StopTime":
                            {
                                var platformInfo = this.OwnerPlatform as IPlatformInformation;
                                result = (bool)platformInfo.GetPlatformInformation(PlatformInformation.Online);
                            }

                            break;
                    }

                    return result;
                };
                processorNode.HardwareTypeGetter = (po) => { return "ProcessorBoard"; };
                // The DsNumber is the lower-cased name of the platform type the object provides.
                processorNode.DsNumberGetter = (po) => { return po.ProvidedPlatformType.ToString().ToLower(); };
                processorNode.NameGetter = (po) => { return po.PoName; };
                processorNode.DescriptionGetter = (po) =>
                {
                    var result = string.Empty;
                    var platformObject = po as IPlatformInformation;
                    if (platformObject != null)
                    {
                        result = platformObject.GetPlatformInformation(PlatformInformation.Description) as string;
                    }

                    return result;
                };
            }

            // The setter is attached after the block. It ends by calling UpdateProperties for the
            // given property in every case, including unknown names and rejected values, so
            // listeners re-read the value through the getter.
            processorNode.PropertySetterFunctor = new torneTec.InterfaceDefinitions.PlatformManagement.Basic.Func<string, object>((property, value) =>
            {
                Enum.TryParse<ConnectionState>(((IPlatformInformation)this.OwnerPlatform).GetPlatformInformation(PlatformInformation.ConnectionState).ToString(), true, out var conState);
                var platformConnected = conState == ConnectionState.CONNECTED;
                switch (property)
                {
                    case "BoardName":
                        // The board name is accepted regardless of connection state. Setting a
                        // blank name makes the "BoardName" getters return null.
                        this.boardName = value.ToString();

                        break;
                    case "BreakAtTime":
                        if (platformConnected)
                        {
                            // A double value is taken directly if it is not NaN, and this path
                            // accepts negative and infinite values. Any other value is parsed from
                            // its string, where commas become dots, and must be non-negative, so
                            // "2,5" gives 2.5.
                            if (value is double valueDoubBrTime && !double.IsNaN(valueDoubBrTime))
                            {
                                sim.SimulationSettings.PauseTime = valueDoubBrTime;
                            }
                            else if (value.ToString().TryParseToDouble(out var newPauseTime) && newPauseTime >= 0 && !double.IsNaN(newPauseTime))
                            {
                                sim.SimulationSettings.PauseTime = newPauseTime;
                            }
                        }

                        break;
                    case "SingleStepTime":
                        // The value always goes through ToString and the parser. A double 0.25
                        // formatted as "0,25" under a comma-decimal culture still parses as 0.25
                        // because of the comma replacement, and negative or infinite results are
                        // ignored.
                        if (platformConnected && value.ToString().TryParseToDouble(out var singleStepTime) && singleStepTime >= 0 && !double.IsNaN(singleStepTime) && !double.IsInfinity(singleStepTime))
                        {
                            sim.SimulationSettings.StepTime = singleStepTime;
                        }

                        break;
                    case "AccelerationFactor":
                        if (platformConnected && value.ToString().TryParseToDouble(out var accelFactor) && accelFactor >= 0 && !double.IsNaN(accelFactor) && !double.IsInfinity(accelFactor))
                        {
                            sim.SimulationSettings.RealTimeAccelerationFactor = accelFactor;
                        }

                        break;
                    case "StopTime":
                        if (platformConnected)
                        {
                            // The direct double assignment and the string parse below both run.
                            // When the parse succeeds with a non-negative value, its result
                            // replaces the first one. A double of -1 is stored by this branch and
                            // kept, because the parse check rejects negatives.
                            if (value is double valueDoubStoTime && !double.IsNaN(valueDoubStoTime))
                            {
                                sim.SimulationSettings.StopTime = valueDoubStoTime;
                            }

                            if (value.ToString().TryParseToDouble(out var stopTime) && stopTime >= 0 && !double.IsNaN(stopTime))
                            {
                                sim.SimulationSettings.StopTime = stopTime;
                            }
                        }

                        break;
                }

                processorNode.UpdateProperties(new string[] { property });
            });

            return processorNode;
        }
    }
}
