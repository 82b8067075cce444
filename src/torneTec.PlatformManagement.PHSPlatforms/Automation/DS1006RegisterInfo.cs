/*
 * Supplies DS1006-specific registration settings on top of RegisterInfoBase and exposes them to
 * COM through IPmDS1006RegisterInfo. The platform type is fixed to DS1006, NetClient forwards to
 * the base, and ConnectionType can only be changed while the object has no Parent. Each explicit
 * interface member first asks m_STAInvoker whether an invoke is required. If so, it passes Call a
 * lambda that re-enters the same member, and setters also pass the new value. Otherwise it works
 * on the inherited or overridden member inside an AutomationFlag(true) scope.
 */
using System;
using torneTec.PlatformManagement.Automation;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.PlatformObjects.Properties;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.PlatformObjects.Validation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents the register information of the DS1006 platform.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmDS1006RegisterInfo)), ComVisible(true)]
    public class DS1006RegisterInfo : torneTec.PlatformManagement.PlatformObjects.RegisterInfo.RegisterInfoBase, IPmDS1006RegisterInfo
    {
		#region Fields
		/// <summary>
		/// Per-instance invoker shared by all explicit getters and setters of this class.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();
		#endregion
		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1006RegisterInfo"/> class.
        /// </summary>		
		public DS1006RegisterInfo() : base()
        {
		}
		#endregion

        #region IPmDS1006RegisterInfo Members
        #region Type
        /// <summary>
        /// Returns the platform type.
        /// </summary>
        public override PlatformType Type
        {
            // A constant, so neither object state nor accessibility affects the reported type.
            get { return torneTec.PlatformManagement.Automation.PlatformType.DS1006; }
        }

        PlatformType IPmDS1006RegisterInfo.Type
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> caller = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmDS1006RegisterInfo)this).Type);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return Type;
				}
            }
        }
        #endregion // Type

        /// <summary>
        /// Returns or sets the ISA address of the EXITBUS to be evaluated.
        /// </summary>
        int IPmDS1006RegisterInfo.PortAddress
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006RegisterInfo)this).PortAddress);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					// Reads PortAddress through a PlatformRegisterInfo cast of this object rather
					// than through a member declared in this class.
					return ((PlatformRegisterInfo)this).PortAddress;
				}
            }            
            set 
            {
				if (m_STAInvoker.InvokeRequired)
				{
					// The setter variant receives the assigned value as the lambda parameter, and
					// Call gets value as a separate argument, so the lambda captures only this.
					STAInvoker.STACallWrapperVoid<int> caller = new STAInvoker.STACallWrapperVoid<int>(newValue => ((IPmDS1006RegisterInfo)this).PortAddress = newValue);
					m_STAInvoker.Call(caller, value);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						((PlatformRegisterInfo)this).PortAddress = value;
					}
				}
            }
        }               


        #region NetClient
        /// <summary>
        /// Returns or sets the network client in Autoassignment mode.
        /// </summary>
		public  override string NetClient
        {
            // Forwards unchanged to the base in both directions; the explicit interface member
            // below is what adds invoke routing and the automation scope.
            get
            {
				return base.NetClient;
            }            
			set
			{
				base.NetClient = value;
			}
        }

        string IPmDS1006RegisterInfo.NetClient
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> caller = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1006RegisterInfo)this).NetClient);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return NetClient;
				}
            }            
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<string> caller = new STAInvoker.STACallWrapperVoid<string>(newValue => ((IPmDS1006RegisterInfo)this).NetClient = newValue);
					m_STAInvoker.Call(caller, value);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						NetClient = value;
					}
				}
			}
        }
        #endregion // NetClient
        #region ConnectionType

        /// <summary>
        /// Returns or sets the connection type used for the network client in Autoassignment mode.
        /// </summary>
		public override InterfaceConnectionType ConnectionType
        {
            get
            {
				return base.ConnectionType;
            }            
            set 
            {
				// There are three outcomes. With a Parent under automation, the caller gets a
				// COMException. Without a Parent, the value is stored. With a Parent outside
				// automation, the assignment is ignored and the old value stays.
				if (Parent != null && AutomationFlag.IsAutomated)
				{
					throw new COMException(Resources.PropertyNotAvailable);
				}
				if (Parent == null)
				{
					base.ConnectionType = value;
				}
            }
        }

		InterfaceConnectionType IPmDS1006RegisterInfo.ConnectionType
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<InterfaceConnectionType> caller = new STAInvoker.STACallWrapper<InterfaceConnectionType>(() => ((IPmDS1006RegisterInfo)this).ConnectionType);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ((PlatformRegisterInfo)this).ConnectionType;
				}
            }            
            set 
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<InterfaceConnectionType> caller = new STAInvoker.STACallWrapperVoid<InterfaceConnectionType>(newValue => ((IPmDS1006RegisterInfo)this).ConnectionType = newValue);
					m_STAInvoker.Call(caller, value);
				}
				else
				{
					// The assignment runs inside an AutomationFlag(true) scope, and the override
					// above checks AutomationFlag.IsAutomated whenever a Parent is present.
					using (new AutomationFlag(true))
					{
						((PlatformRegisterInfo)this).ConnectionType = value;
					}
				}
            }
        }
        #endregion // ConnectionType
        #endregion        

        #region IPmDS1006RegisterInfo Members

        /// <summary>
        /// ProcessorName goes straight to the base member in both directions; this class adds no
        /// rule of its own beyond routing and the automation scope.
        /// </summary>
        string IPmDS1006RegisterInfo.ProcessorName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> caller =
                        new STAInvoker.STACallWrapper<string>(() => ((IPmDS1006RegisterInfo)this).ProcessorName);
                    return m_STAInvoker.Call(caller);
                }
                using (new AutomationFlag(true))
                {
                    return base.ProcessorName;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> caller =
                        new STAInvoker.STACallWrapperVoid<string>(newValue => ((IPmDS1006RegisterInfo)this).ProcessorName = newValue);
                    m_STAInvoker.Call(caller, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        base.ProcessorName = value;
                    }
                }
            }
        }

        #endregion
    }
}
