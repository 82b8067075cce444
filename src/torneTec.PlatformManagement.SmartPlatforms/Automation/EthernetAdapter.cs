/*
 * Exposes one Ethernet adapter hardware node to COM automation, reading its identity values from
 * node properties and renaming it with a read-back check. Each explicit interface member first
 * checks the STA invoker: off the STA thread it re-invokes the same interface member through the
 * invoker, and on it runs the matching public member inside an AutomationFlag scope. The public
 * members hold the real logic and use the node captured once at construction. The Name setter runs
 * inside a message context taken from the owning platform so that errors reported during the write
 * can be turned into COM exceptions.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.SmartPlatforms.Properties;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using System;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Provides an Ethernet Adapter for SmartPlatform applications.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmEthernetAdapter))]
    public sealed class EthernetAdapter : IPmEthernetAdapter
    {
        /// <summary>
        /// Resolved once in the constructor and never refreshed, so every member works on that same
        /// node instance, which may be null.
        /// </summary>
        private IHardwareNode node;

        string IPmEthernetAdapter.ID
        {
            get
            {
                // When called off the STA thread, the same interface property is queued on the
                // invoker and its result is returned, so the AutomationFlag branch below only ever
                // runs on the STA thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmEthernetAdapter)this).ID);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                // The flag is held only while the public getter runs and is released on return or
                // on an exception.
                using (new AutomationFlag(true))
                    return ID;
            }
        }

        string IPmEthernetAdapter.MACAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmEthernetAdapter)this).MACAddress);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return MACAddress;
            }
        }

        string IPmEthernetAdapter.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmEthernetAdapter)this).Name);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return Name;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The new name is passed as the wrapper's argument, so the marshalled call
                    // reaches the else branch on the STA thread with the same value.
                    STAInvoker.STACallWrapperVoid<string> staCallWrapper = new STAInvoker.STACallWrapperVoid<string>(newName => ((IPmEthernetAdapter)this).Name = newName);
                    m_STAInvoker.Call(staCallWrapper, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                        Name = value;
                }
            }
        }

        object IPmEthernetAdapter.Owner
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> staCallWrapper = new STAInvoker.STACallWrapper<object>(() => ((IPmEthernetAdapter)this).Owner);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return Owner;
            }
        }

        IPmProperties IPmEthernetAdapter.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> staCallWrapper = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmEthernetAdapter)this).Properties);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return Properties;
            }
        }

        /// <summary>
        /// Shared by every explicit interface member of this instance to decide whether a call must
        /// be moved to the STA thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Constructs a new instance of an EthernetAdapter object.
        /// </summary>
        /// <remarks>Constructs a new instance.</remarks>
        public EthernetAdapter(Func<IHardwareNode> hwNodeGetter)
        {
            // The getter is invoked once here. If the node is later replaced in the tree, this
            // adapter still refers to the old one.
            this.node = hwNodeGetter.Invoke();
        }

        /// <summary>
        /// Gets the EthernetAdapter's ID .
        /// </summary>
        /// <value>The ID as a string.</value>
        /// <remarks>Gets the EthernetAdapter's ID.</remarks>
        public string ID
        {
            get
            {
                // Stays empty when the node is null or has no "Id" property. If the property value
                // is not a string, the cast gives null instead.
                string id = string.Empty;
                if (this.node != null)
                {
                    IHardwareProperty property = this.node.GetProperty("Id");
                    if (property != null)
                        id = (property.Value as string);
                }
                return id;
            }
        }

        /// <summary>
        /// Gets the EthernetAdapter's MACAddress .
        /// </summary>
        /// <value>The MACAddress as a string.</value>
        /// <remarks>Gets the EthernetAdapter's MACAddress.</remarks>
        public string MACAddress
        {
            get
            {
                string mac = string.Empty;
                if (this.node != null)
                {
                    IHardwareProperty property = this.node.GetProperty("MACAddress");
                    if (property != null)
                        mac = (property.Value as string);
                }
                return mac;
            }
        }

        /// <summary>
        /// Gets the EthernetAdapter's name or sets a new value.
        /// </summary>
        /// <value>The name as a string.</value>
        /// <remarks>Gets or sets the EthernetAdapter's name.</remarks>
        public string Name
        {
            get
            {
                string name = string.Empty;
                if (this.node != null)
                {
                    IHardwareProperty property = this.node.GetProperty("Name");
                    if (property != null)
                        name = (property.Value as string);
                }
                return name;
            }
            // Unlike the getters, this requires a non-null node whose tree's owner platform is a
            // BasePlatformNG, because both are dereferenced without checks.
            set
            {
                string setError = string.Empty;
                // Errors raised while the property is written are collected in this context's
                // message, which is read before the context is disposed.
                using (var context = (node.HardwareTree.OwnerPlatform as BasePlatformNG).MessageWrapper.CreateContext(new torneTec.PlatformManagement.PlatformObjects.Messages.InfoPmAutomationContextMessage("SetName")))
                {
                    this.node.SetProperty("Name", value);
                    // Only captured here. Whether it is thrown depends on the read-back check
                    // below.
                    setError = TLSMessageWrapper.GetError(context.ContextMessage);
                }

                // Success is judged by reading the name back, not by setError, and the comparison
                // ignores case. For example, writing "eth0" when the node now reports "ETH0"
                // counts as success and throws nothing, even if an error was recorded.
                if (((node.GetProperty(nameof(Name)).Value as string).ToUpper()) != value.ToUpper())
                {
                    // Prefers the platform's own error text. The generic resource message is used
                    // only when the write failed without reporting one.
                    if (!string.IsNullOrEmpty(setError))
                        throw new System.Runtime.InteropServices.COMException(setError);

                    throw new System.Runtime.InteropServices.COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// Gets the EthernetAdapter's properties.
        /// </summary>
        /// <value>The EthernetAdapter's properties as a PMProperties object.</value>
        /// <remarks>Gets the EthernetAdapter's properties.</remarks>
        public IPmProperties Properties
        {
            // A new collection over the same node is built on every access, so two reads return
            // distinct objects.
            get { return new HardwareNodeBasedPropertiesCollection(this.node); }
        }

        /// <summary>
        /// Gets the owner object of this Ethernet adapter.
        /// </summary>
        /// <value>Owner object.</value>
        /// <remarks>Gets the owner object of this Ethernet adapter.</remarks>
        public object Owner
        {
            get
            {
                // The owner is the node's grandparent. A "ProcessingUnit" grandparent is wrapped
                // as a SCALEXIO processing unit, and any other type is passed to the IO platform
                // factory. Each call creates a new owner object.
                if (node.Parent.Parent.HardwareType == "ProcessingUnit")
                    return new SCALEXIOProcessingUnit(() => node.Parent.Parent);
                else
                    return IOPlatformFactory.Create(node.Parent.Parent);
            }
        }
    }
}
