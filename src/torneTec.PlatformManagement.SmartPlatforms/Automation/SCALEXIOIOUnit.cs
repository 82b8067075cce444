/*
 * Wraps a SCALEXIO I/O unit for OLE Automation clients and adds an IOPlatforms collection to the
 * unit behavior inherited from SCALEXIOUnit. The constructor builds one IOPlatformCollection from
 * the internal hardware node and keeps it for the object's lifetime. Every explicit IPmIOUnit
 * member checks m_STAInvoker.InvokeRequired. When it is true, the member re-enters itself through
 * m_STAInvoker.Call; otherwise it calls the same-named member inside an AutomationFlag scope.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using torneTec.Common.Automation;
    using static torneTec.Common.Automation.STAInvoker;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
    using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// OLE Automation class - a platform automation class
    /// </summary>
    /// <remarks>
    /// to support SCALEXIO platforms in OLE Automation clients.
    /// </remarks>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmIOUnit)), ComVisible(true)]
    public class SCALEXIOIOUnit : SCALEXIOUnit, IPmIOUnit
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and returned as-is by IOPlatforms, so all callers share
        /// one collection instance per unit.
        /// </summary>
        private IOPlatformCollection ioCollection;

        /// <summary>
        /// Used by all seven IPmIOUnit members here to choose between forwarding through Call and
        /// running directly.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a SCALEXIO I/O unit automation object.
        /// </summary>
        /// <param name="hwNodeGetter">function to get related hardware node</param>
        /// <param name="hwNode">corresponding internal hardware node object</param>
        public SCALEXIOIOUnit(Func<IHardwareNode> hwNodeGetter, SmartHardwareNode hwNode) : base(hwNodeGetter, hwNode)
        {
            // The collection is built from hwNode itself, not from hwNodeGetter, so it stays bound
            // to the node passed at construction.
            ioCollection = new IOPlatformCollection(hwNode);
        }

        #endregion

        #region IPmIOUnit member

        IPmIOPlatforms IPmIOUnit.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmIOPlatforms> callWrapper = () => ((IPmIOUnit)this).IOPlatforms;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Resolves to the public IOPlatforms property below, which performs the
                    // accessibility check.
                    return IOPlatforms;
                }
            }
        }

        string IPmIOUnit.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmIOUnit)this).Name;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Name, Properties, RackName and Type are not declared in this class, so these
                    // calls bind to the inherited members.
                    return Name;
                }
            }
        }

        IPmProperties IPmIOUnit.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmProperties> callWrapper = () => ((IPmIOUnit)this).Properties;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return Properties;
                }
            }
        }

        string IPmIOUnit.RackName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmIOUnit)this).RackName;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return RackName;
                }
            }
        }

        string IPmIOUnit.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmIOUnit)this).Type;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return Type;
                }
            }
        }

        void IPmIOUnit.SetName(string Name)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The void wrapper takes the new name as its parameter, and Call passes Name
                // through instead of capturing it in the closure.
                STACallWrapperVoid<string> callWrapper = newName => ((IPmIOUnit)this).SetName(newName);
                m_STAInvoker.Call(callWrapper, Name);
                return;
            }
            using (new AutomationFlag(true))
            {
                // Inside the class an unqualified SetName cannot bind to this explicit
                // implementation, so it calls the inherited method and does not recurse.
                SetName(Name);
            }
        }

        void IPmIOUnit.SetRackName(string Name)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STACallWrapperVoid<string> callWrapper = newName => ((IPmIOUnit)this).SetRackName(newName);
                m_STAInvoker.Call(callWrapper, Name);
                return;
            }
            using (new AutomationFlag(true))
            {
                SetRackName(Name);
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Retrieves the IO platforms.
        /// </summary>
        public IPmIOPlatforms IOPlatforms
        {
            get
            {
                // The check runs before the cached collection is returned, so an inaccessible unit
                // throws rather than handing out its platforms.
                ThrowIfNotAccessible();
                return ioCollection;
            }
        }
        #endregion
    }
}
