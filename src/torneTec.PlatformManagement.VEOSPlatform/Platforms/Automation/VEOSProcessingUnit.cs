/*
 * Presents one processing unit of a VEOS hardware tree as a COM-visible automation object, reading
 * everything live from an IHardwareNode and its owning BasePlatformNG. Each explicit
 * IPmVEOSProcessingUnit member either routes itself through an STAInvoker or, when no switch is
 * needed, evaluates the matching public property inside an AutomationFlag scope. The public
 * properties do the real work: connection state comes from the platform's Plugged flag, and names,
 * type and properties come from node properties. ApplicationParts builds a fresh collection of
 * real-time application parts on every read, with callbacks that query the tree again later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation19;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// COM clients see IPmVEOSProcessingUnit as the default interface, while .NET callers can use
    /// the public properties directly, which skip the invoker and the AutomationFlag scope.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmVEOSProcessingUnit))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VEOSProcessingUnit : BaseAutomation, IPmVEOSProcessingUnit
    {
        /// <summary>
        /// Hardware node of this processing unit; every property below reads from this node or from
        /// the tree and platform that own it.
        /// </summary>
        private readonly IHardwareNode node;
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// The base class receives the node's hardware tree, which is cast to IPlatformObject, so
        /// the node must belong to a tree that implements that interface.
        /// </summary>
        public VEOSProcessingUnit(IHardwareNode puNode) : base((IPlatformObject)puNode.HardwareTree)
        {
            node = puNode;
        }

        /// <summary>
        /// Each explicit interface getter in this class follows the same two-step pattern, shown
        /// here once: hand off to the invoker if required, otherwise run the public property.
        /// </summary>
        ConnectionState IPmVEOSProcessingUnit.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The wrapped lambda calls this same explicit getter again, so when the
                    // invoker runs it, InvokeRequired is checked afresh and the getter takes the
                    // direct branch.
                    STAInvoker.STACallWrapper<ConnectionState> wrapper = new STAInvoker.STACallWrapper<ConnectionState>(() => ((IPmVEOSProcessingUnit)this).ConnectionState);
                    return m_STAInvoker.Call<ConnectionState>(wrapper);
                }
                // The AutomationFlag is created with true and disposed by the using block, so it
                // covers only the evaluation of the public property.
                using (new AutomationFlag(true))
                    return ConnectionState;
            }
        }

        string IPmVEOSProcessingUnit.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> wrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmVEOSProcessingUnit)this).DisplayName);
                    return m_STAInvoker.Call<string>(wrapper);
                }
                using (new AutomationFlag(true))
                    return DisplayName;
            }
        }

        IPmVEOSIdentificationInformation IPmVEOSProcessingUnit.Identification
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmVEOSIdentificationInformation> wrapper = new STAInvoker.STACallWrapper<IPmVEOSIdentificationInformation>(() => ((IPmVEOSProcessingUnit)this).Identification);
                    return m_STAInvoker.Call<IPmVEOSIdentificationInformation>(wrapper);
                }
                using (new AutomationFlag(true))
                    return Identification;
            }
        }

        IPmApplicationParts IPmVEOSProcessingUnit.ApplicationParts
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmApplicationParts> wrapper = new STAInvoker.STACallWrapper<IPmApplicationParts>(() => ((IPmVEOSProcessingUnit)this).ApplicationParts);
                    return m_STAInvoker.Call<IPmApplicationParts>(wrapper);
                }
                using (new AutomationFlag(true))
                    return ApplicationParts;
            }
        }

        IPmProperties IPmVEOSProcessingUnit.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> wrapper = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmVEOSProcessingUnit)this).Properties);
                    return this.m_STAInvoker.Call<IPmProperties>(wrapper);
                }
                using (new AutomationFlag(true))
                    return this.Properties;
            }
        }

        PlatformType IPmVEOSProcessingUnit.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> wrapper = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmVEOSProcessingUnit)this).Type);
                    return m_STAInvoker.Call<PlatformType>(wrapper);
                }
                using (new AutomationFlag(true))
                    return Type;
            }
        }

        string IPmVEOSProcessingUnit.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> wrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmVEOSProcessingUnit)this).UniqueName);
                    return m_STAInvoker.Call<string>(wrapper);
                }
                using (new AutomationFlag(true))
                    return UniqueName;
            }
        }

        public ConnectionState ConnectionState
        {
            get
            {
                // A hardware tree that is not a BasePlatformNG cannot report a plug state, so the
                // getter throws InvalidOperationException instead of guessing.
                BasePlatformNG basePlatformNg = node.HardwareTree as BasePlatformNG;
                if (basePlatformNg == null)
                    throw new InvalidOperationException();

                bool plugged = false;
                // A disposed platform is reported as Unplugged even if its Plugged flag was last
                // true; for example, Disposed true and Plugged true yields Unplugged.
                if (basePlatformNg != null && !(basePlatformNg).Disposed)
                    plugged = basePlatformNg.Plugged;

                return plugged ? ConnectionState.Plugged : ConnectionState.Unplugged;
            }
        }

        public string DisplayName
        {
            get
            {
                // The DisplayName node property is read on every access and converted with
                // ToString, so non-string values are accepted.
                IHardwareProperty property = ((IHardwareProperties)node).GetProperty("DisplayName");
                if (property != null && property.Value != null)
                    return property.Value.ToString();
                // Reached when the property is missing or its value is null; callers get an
                // exception, not an empty name.
                throw new InvalidOperationException();
            }
        }

        public IPmVEOSIdentificationInformation Identification
        {
            get
            {
                // A new VEOSIdentification over the hardware tree is built on each read, so it
                // reflects the tree at that moment.
                return new VEOSIdentification((IPlatformObject)node.HardwareTree);
            }
        }

        public IPmApplicationParts ApplicationParts
        {
            get
            {
                // The accessibility check runs before any tree search, so an inaccessible unit
                // throws without building any parts.
                ThrowIfNotAccessible();
                // The list is filled by FindNodes, which searches from this node for nodes of
                // hardware type VPU or VEcuVPU.
                List<IHardwareNode> list = new List<IHardwareNode>();
                ((BasePlatformNG)node.HardwareTree.OwnerPlatform).FindNodes(node, (Predicate<IHardwareNode>)(x => x.HardwareType == "VPU" || x.HardwareType == "VEcuVPU"), ref list);
                // With no matching nodes, an empty ApplicationParts bound to the owning platform
                // is returned, not null.
                if (list.Count == 0)
                {
                    List<IRealTimeApplicationPart> parts = new List<IRealTimeApplicationPart>();
                    return new ApplicationParts(parts, node.HardwareTree.OwnerPlatform);
                }
                // The first OfflineSimulation node in the tree supplies one ApplicationFullPath
                // shared by all parts; without such a node every part gets an empty path.
                IHardwareNode hardwareNode = node.HardwareTree.FindNodes((Predicate<IHardwareNode>)(x => x.HardwareType == "OfflineSimulation")).FirstOrDefault();
                string str = hardwareNode != null ? (string)((IHardwareProperties)hardwareNode).GetProperty("ApplicationFullPath").Value : string.Empty;
                // The state getter searches for the simulation node each time it is called, so a
                // part reports the current ApplicationState, or NotLoaded once that node is gone.
                Func<ApplicationState> stateGetterFunctor = (Func<ApplicationState>)(() =>
                {
                    IHardwareNode simulationNode = node.HardwareTree.FindNodes((Predicate<IHardwareNode>)(x => x.HardwareType == "OfflineSimulation")).FirstOrDefault();
                    return simulationNode == null ? ApplicationState.NotLoaded : (ApplicationState)((IHardwareProperties)simulationNode).GetProperty("ApplicationState").Value;
                });
                List<IRealTimeApplicationPart> realTimeApplicationPartList = new List<IRealTimeApplicationPart>();
                foreach (IHardwareNode hardwareTreeNode in list)
                {
                    // Part ID, name and GUID come from the VPU node itself, while NetClient comes
                    // from its parent node; the ID is converted with Convert.ToUInt32, so a value
                    // outside the uint range throws OverflowException.
                    RealTimeApplicationPart realTimeApplicationPart = new RealTimeApplicationPart(Convert.ToUInt32(((IHardwareProperties)hardwareTreeNode).GetProperty("ApplicationPartID").Value), (string)((IHardwareProperties)hardwareTreeNode).GetProperty("Name").Value, (string)((IHardwareProperties)hardwareTreeNode).GetProperty("ApplicationPartGuid").Value, str, (string)((IHardwareProperties)hardwareTreeNode.Parent).GetProperty("NetClient").Value);
                    // The liveness check reads this.ApplicationParts again, which rebuilds the
                    // whole collection, and returns true if any part has the given RuntimeID; a
                    // COMException during that read is caught, so the result is false.
                    realTimeApplicationPart.IsAliveFunc = (Func<uint, bool>)(id =>
                    {
                        bool flag = false;
                        try
                        {
                            foreach (IPmApplicationPart applicationPart in this.ApplicationParts)
                            {
                                if (applicationPart.RuntimeID == id)
                                    flag = true;
                            }
                        }
                        catch (COMException)
                        {
                        }
                        return flag;
                    });
                    // All parts built in one read share a single state getter, so they report the
                    // state of the same simulation node.
                    realTimeApplicationPart.StateGetterFunctor = stateGetterFunctor;
                    realTimeApplicationPartList.Add((IRealTimeApplicationPart)realTimeApplicationPart);
                }
                return new ApplicationParts(realTimeApplicationPartList, node.HardwareTree.OwnerPlatform);
            }
        }

        public PlatformType Type
        {
            get
            {
                // The PlatformType node property value is cast directly, so a missing property or
                // a value of another type throws.
                return (PlatformType)((IHardwareProperties)node).GetProperty("PlatformType").Value;
            }
        }

        public string UniqueName
        {
            get
            {
                // ToString is called on the BoardName property object itself, not on its Value.
                return ((IHardwareProperties)node).GetProperty("BoardName").ToString();
            }
        }

        public IPmProperties Properties
        {
            get 
            {
                // Each read wraps the node in a new HardwareNodeBasedPropertiesCollection; no
                // collection is cached between calls.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }
    }
}
