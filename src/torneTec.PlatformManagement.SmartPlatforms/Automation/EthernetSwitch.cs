using System;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.SmartPlatforms.Properties;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Common.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents a SCALEXIO G5 Ethernet switch
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmEthernetSwitch))]
    public sealed class EthernetSwitch : IPmEthernetSwitch
    {
        /// <summary>
        /// SCALEXIO G5 Ethernet switch representation of a PlatformManagement node in DS2766 or DS2767 (Newer platforms). <seealso cref="IHardwareNode"/>
        /// </summary>
        private IHardwareNode node;

        /// <summary>
        /// STAInvoker for STA invoke calls
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Name for an Ethernet switch within its parent
        /// </summary>
        string IPmEthernetSwitch.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Calls from other threads are re-issued on the STA thread through this same
                    // explicit member.
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmEthernetSwitch)this).Name);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return Name;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> staCallWrapper = new STAInvoker.STACallWrapperVoid<string>(newName => ((IPmEthernetSwitch)this).Name = newName);
                    m_STAInvoker.Call(staCallWrapper, value);
                }
                else
                {
                    // The automation flag is held only for the duration of the assignment.
                    using (new AutomationFlag(true))
                        Name = value;
                }
            }
        }

        /// <summary>
        /// Owner object for this Ethernet switch
        /// </summary>
        IPmIOPlatform IPmEthernetSwitch.Owner
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatform> staCallWrapper = new STAInvoker.STACallWrapper<IPmIOPlatform>(() => ((IPmEthernetSwitch)this).Owner);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return Owner;
            }

        }

        /// <summary>
        /// Creates an instance of SCALEXIO G5 Ethernet switch <seealso cref="EthernetSwitch"/> object, which represents a PlatformManagement node in DS2766 or DS2767 (Newer platforms).
        /// </summary>
        /// <param name="hwNodeGetter">PlatformManagement node representation of a SCALEXIO G5 Ethernet switch</param>
        public EthernetSwitch(Func<IHardwareNode> hwNodeGetter)
        {
            // The node is fetched once and stored; later changes to the getter's result are not
            // seen.
            this.node = hwNodeGetter.Invoke();
        }

        /// <summary>
        /// Name for an EthernetSwitch within its parent
        /// </summary>
        /// <value>The name as a string.</value>
        public string Name
        {
            get
            {
                // A missing node or Name property gives an empty string, while a value that is not
                // a string gives null.
                string name = string.Empty;
                if (this.node != null)
                {
                    IHardwareProperty property = this.node.GetProperty("Name");
                    if (property != null)
                        name = (property.Value as string);
                }
                return name;
            }
            set
            {
                string setError = string.Empty;
                // Set errors are captured in the message context, which must still be open when
                // its message is read.
                using (var context = (node.HardwareTree.OwnerPlatform as BasePlatformNG).MessageWrapper.CreateContext(new torneTec.PlatformManagement.PlatformObjects.Messages.InfoPmAutomationContextMessage("SetName")))
                {
                    this.node.SetProperty("Name", value);
                    setError = Foundation.Utils.TLSMessageWrapper.GetError(context.ContextMessage);
                }

                // Success is judged by reading the name back and comparing it without regard to
                // case; a null read-back or a null value throws here.
                if (((node.GetProperty(nameof(Name)).Value as string).ToUpper()) != value.ToUpper())
                {
                    // A recorded platform error takes precedence over the generic resource
                    // message.
                    if (!string.IsNullOrEmpty(setError))
                        throw new System.Runtime.InteropServices.COMException(setError);

                    throw new System.Runtime.InteropServices.COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// IO platform that owns this Ethernet switch. <seealso cref="IPmIOPlatform"/>.
        /// </summary>
        /// <value>The owning IO platform.</value>
        public IPmIOPlatform Owner
        {
            // The owning IO platform is two levels up in the hardware tree, and a new platform
            // object is created on every read.
            get { return IOPlatformFactory.Create(node.Parent.Parent); }
        }
    }
}
