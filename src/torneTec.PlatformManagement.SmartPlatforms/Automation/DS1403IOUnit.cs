/*
 * Exposes one hardware node as a COM automation IO unit with name, product type, rack membership,
 * properties and IO platforms. Each explicit IPmIOUnit member either re-enters itself through
 * m_STAInvoker when the caller is on the wrong thread, or sets an AutomationFlag for the call's
 * duration and delegates to the public member of the same name. The public getters check
 * accessibility and read node properties. The setters write a node property inside a message
 * context opened on the owning platform, then confirm the write by reading the value back. The IO
 * platform collection is built once in the constructor over the same node.
 */
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.Blocks;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.PlatformHelper;
using torneTec.PlatformManagement.SmartPlatforms;
using torneTec.PlatformManagement.SmartPlatforms.Properties;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmUnit))]
    [ComVisible(true)]
    public class DS1403IOUnit : AccessibleHwNodeAutomationBase, torneTec.PlatformManagement.Automation.IPmIOUnit
    {
        #region Member

        /// <summary>
        /// Node whose properties back Name, Type, RackName, Properties and the IO platform
        /// collection. It is passed in separately from the getter handed to the base class.
        /// </summary>
        private torneTec.PlatformManagement.PlatformObjects.HardwareNodes.SmartHardwareNode hwNode;

        /// <summary>
        /// Hardware tree of the node returned by the getter at construction. The setters cast it to
        /// BasePlatform to reach its MessageWrapper, so it must be a BasePlatform for SetName and
        /// SetRackName to work.
        /// </summary>
        private IPlatformObject ownerPlatform;
        /// <summary>
        /// Built once per instance, so IOPlatforms returns the same collection object on every
        /// call.
        /// </summary>
        private torneTec.PlatformManagement.PlatformObjects.IOPlatforms.IOPlatformCollection ioCollection;

        #endregion Member

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DS1403IOUnit class.
        /// </summary>
        public DS1403IOUnit(Func<IHardwareNode> hwNodeGetter, SmartHardwareNode hwNode)
            : base(hwNodeGetter)
        {
            // The getter is invoked once here, so this field keeps the tree seen at construction
            // time.
            this.ownerPlatform = hwNodeGetter().HardwareTree as IPlatformObject;
            this.hwNode = hwNode;

            this.ioCollection = new IOPlatformCollection(hwNode);
        }

        #endregion Constructor

        #region IPmIOUnit members

        IPmIOPlatforms IPmIOUnit.IOPlatforms
        {
            get
            {
                IPmIOPlatforms retVal;

                // On the wrong thread, the same explicit member is called again through the
                // invoker, and the actual read happens in the else branch of that nested call.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatforms> f = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmIOUnit)this).IOPlatforms);
                    retVal = m_STAInvoker.Call<IPmIOPlatforms>(f);
                }
                else
                {
                    // The using block disposes the flag even if the public getter throws.
                    using (new AutomationFlag(true))
                    {
                        retVal = IOPlatforms;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Same marshal-then-delegate shape as IOPlatforms; the public Name getter does the work.
        /// </summary>
        string IPmIOUnit.Name
        {
            get
            {
                string retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> f = new STAInvoker.STACallWrapper<string>(() => ((IPmIOUnit)this).Name);
                    retVal = m_STAInvoker.Call<string>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = Name;
                    }
                }

                return retVal;
            }
        }

        IPmProperties IPmIOUnit.Properties
        {
            get
            {
                IPmProperties retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> f = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmIOUnit)this).Properties);
                    retVal = m_STAInvoker.Call<IPmProperties>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = Properties;
                    }
                }

                return retVal;
            }
        }

        string IPmIOUnit.RackName
        {
            get
            {
                string retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> f = new STAInvoker.STACallWrapper<string>(() => ((IPmIOUnit)this).RackName);
                    retVal = m_STAInvoker.Call<string>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = RackName;
                    }
                }

                return retVal;
            }
        }

        string IPmIOUnit.Type
        {
            get
            {
                string retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> f = new STAInvoker.STACallWrapper<string>(() => ((IPmIOUnit)this).Type);
                    retVal = m_STAInvoker.Call<string>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = Type;
                    }
                }

                return retVal;
            }
        }

        void IPmIOUnit.SetName(string Name)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The argument is handed to Call and comes back as the lambda parameter instead of
                // being captured by the lambda.
                STAInvoker.STACallWrapperVoid<string> f = new STAInvoker.STACallWrapperVoid<string>(name => ((IPmIOUnit)this).SetName(name));
                m_STAInvoker.Call(f, Name);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    SetName(Name);
                }
            }
        }

        void IPmIOUnit.SetRackName(string Name)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> f = new STAInvoker.STACallWrapperVoid<string>(name => ((IPmIOUnit)this).SetRackName(name));
                m_STAInvoker.Call(f, Name);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    SetRackName(Name);
                }
            }
        }

        /// <summary>
        /// One invoker per instance, initialized before the constructor body runs.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion IPmIOUnit members

        #region Methods

        /// <summary>
        /// IPmIOUnit.Name method.
        /// </summary>
        public string Name
        {
            get
            {
                // Fails before touching the node when the unit is not accessible.
                ThrowIfNotAccessible();

                string retVal = string.Empty;

                // The empty initial value is always overwritten; the result is null when the
                // property value is not a string.
                retVal = hwNode.GetProperty("Name").Value as String;

                return retVal;
            }
        }

        /// <summary>
        /// IPmIOUnit.SetName method.
        /// </summary>
        public void SetName(string Name)
        {
            ThrowIfNotAccessible();

            string error = string.Empty;

            // SetProperty runs inside a context on the owning platform's message wrapper, so
            // messages it raises are gathered in that context. The error text is read before the
            // context is disposed.
            using (var context = (this.ownerPlatform as BasePlatform).MessageWrapper.CreateContext(new InfoPmAutomationContextMessage("SetName")))
            {
                this.hwNode.SetProperty("Name", Name);

                error = TLSMessageWrapper.GetError(context.ContextMessage);
            }

            // Success is judged by reading the value back, not by the error text. A case-only
            // difference counts as set, and any reported error is ignored if the value matches. A
            // null Name matches only a null read-back.
            if (!string.Equals(this.hwNode.GetProperty("Name").Value as String, Name, StringComparison.CurrentCultureIgnoreCase))
            {
                // The reported error text is preferred; the generic resource message is used only
                // when the read-back differs and nothing was reported.
                if (!string.IsNullOrEmpty(error))
                {
                    throw new COMException(error);
                }
                else
                {
                    throw new COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// IPmIOUnit.Type method.
        /// </summary>
        public string Type
        {
            get
            {
                ThrowIfNotAccessible();

                string retVal = String.Empty;

                // Type is taken from the node's "ProductName" property.
                retVal = this.hwNode.GetProperty("ProductName").Value as string;

                return retVal;
            }
        }

        /// <summary>
        /// IPmIOUnit.RackName method.
        /// </summary>
        public string RackName
        {
            get
            {
                ThrowIfNotAccessible();

                string retVal = string.Empty;

                // RackName maps to the node's "MemberOfRack" property.
                retVal = this.hwNode.GetProperty("MemberOfRack").Value as string;

                return retVal;
            }
        }

        /// <summary>
        /// IPmIOUnit.SetRackName method.
        /// </summary>
        public void SetRackName(string Name)
        {
            ThrowIfNotAccessible();

            string error = string.Empty;

            // Same context-and-error capture as SetName, applied to "MemberOfRack".
            using (var context = (this.ownerPlatform as BasePlatform).MessageWrapper.CreateContext(new InfoPmAutomationContextMessage("SetRackName")))
            {
                this.hwNode.SetProperty("MemberOfRack", Name);

                error = TLSMessageWrapper.GetError(context.ContextMessage);
            }

            // Same read-back rule as SetName, ignoring case in the current culture. For example,
            // setting "rack1" succeeds when the node reads back "RACK1".
            if (!string.Equals(this.hwNode.GetProperty("MemberOfRack").Value as String, Name, StringComparison.CurrentCultureIgnoreCase))
            {
                if (!string.IsNullOrEmpty(error))
                {
                    throw new COMException(error);
                }
                else
                {
                    throw new COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// IPmIOUnit.Properties method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmProperties Properties
        {
            get
            {
                // A new wrapper over the node is returned on each access, and unlike the other
                // getters no accessibility check is made.
                return new HardwareNodeBasedPropertiesCollection(hwNode);
            }
        }

        /// <summary>
        /// IPmIOUnit.IOPlatforms method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmIOPlatforms IOPlatforms
        {
            get
            {
                // Returns the collection created in the constructor after the accessibility check.
                base.ThrowIfNotAccessible();

                return this.ioCollection;
            }
        }

        #endregion Methods
    }
}
