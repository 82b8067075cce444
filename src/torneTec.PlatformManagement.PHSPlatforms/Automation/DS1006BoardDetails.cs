/*
 * Exposes read-only DS1006 board details to COM automation clients on top of BaseBoardDetails. The
 * public properties compute values: the processor temperature comes from the processor node's
 * property store after an accessibility check. The multi-core answers come from the owning
 * platform when it implements IMCInformation. Every explicit IPmDS1006BoardDetails getter follows
 * one pattern. When m_STAInvoker reports that an invoke is required, it wraps a lambda that
 * re-enters the same explicit member and returns what m_STAInvoker.Call gives back. Otherwise it
 * reads the matching public or inherited property inside an AutomationFlag(true) scope.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.PlatformManagement.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects.Properties;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.PlatformObjects.Validation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects;

using ProcessorState = torneTec.PlatformManagement.Automation.ProcessorState;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents the board details of the DS1006 platform.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmDS1006BoardDetails)), ComVisible(true)]
    public class DS1006BoardDetails : BaseBoardDetails, IPmDS1006BoardDetails
    {
		#region Fields
		/// <summary>
		/// One invoker per instance; each explicit interface getter below asks it whether the call
		/// must go through Call before any platform data is read.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();
		#endregion
		#region Constructors
       
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1006BoardDetails"/> class.
        /// </summary>
        /// <param name="platform">The platform to which these board details belong.</param>		
        public DS1006BoardDetails(IPlatformObject platform)
            : base(platform)
        {
        }
		#endregion

        #region IPmDS1006BoardDetails Members

        /// <summary>
        /// Returns the processor temperature reported by the on board temperature sensor.
        /// </summary>
        public double ProcessorTemperature
        {
            get
            {
                // Checked first, so the processor node's property store is not touched when the
                // board is not accessible.
                ThrowIfNotAccessible();
                return Convert.ToDouble(GetProcessorNode().GetProperty("ProcessorTemperature").Value);
            }
        }

        /// <summary>
        /// Returns whether the hardware is a multi-core device.
        /// </summary>
        public bool IsMultiCoreHardware
        {
            get
            {
                // The multi-core answer comes from the owning platform, not from the board node,
                // so a platform without IMCInformation cannot give one.
                IMCInformation mcInformation = OwnerPlatform as IMCInformation;
                if (mcInformation != null)
                {
                    return mcInformation.InstanceIsMCDevice();
                }
                // Reached when OwnerPlatform is null or does not implement IMCInformation, so
                // callers must expect NotSupportedException rather than false.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the number of available cores.
        /// </summary>
        public int NumberOfAvailableCores
        {
            get
            {
                IMCInformation mcInformation = OwnerPlatform as IMCInformation;
                if (mcInformation != null)
                {
                    // Single-core devices never query the core count. For example, a non-MC
                    // instance yields 1, while an MC device reporting 4 available cores yields 4.
                    if (mcInformation.InstanceIsMCDevice())
                    {
                        return (int)mcInformation.GetNumberOfAvailableCores();
                    }
                    return 1;
                }
                throw new NotSupportedException();
            }
        }

        double IPmDS1006BoardDetails.ProcessorTemperature
        {
            get
            {
				// When an invoke is required, the getter reads nothing itself. The lambda calls
				// back into this same explicit member, so the thread that Call uses goes through
				// the same check again.
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> caller = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1006BoardDetails)this).ProcessorTemperature);
					return m_STAInvoker.Call(caller);
				}
				// The automation flag scope covers only the read of the public property and is
				// disposed on exit, including when that read throws.
				using (new AutomationFlag(true))
				{
					return ProcessorTemperature;
				}
            }
        }
        /// <summary>
        /// PortAddress, ProcessorType, ProcessorState, ProcessorFrequency, SerialNumber,
        /// BoardVersion and BusFrequency are not declared in this class. These wrappers add only
        /// the invoke routing and the automation scope.
        /// </summary>
        int IPmDS1006BoardDetails.PortAddress
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006BoardDetails)this).PortAddress);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return PortAddress;
				}
            }
        }
        string IPmDS1006BoardDetails.ProcessorType
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> caller = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1006BoardDetails)this).ProcessorType);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ProcessorType;
				}
            }
        }
        ProcessorState IPmDS1006BoardDetails.ProcessorState
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<ProcessorState> caller = new STAInvoker.STACallWrapper<ProcessorState>(() => ((IPmDS1006BoardDetails)this).ProcessorState);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ProcessorState;
				}
            }
        }
        double IPmDS1006BoardDetails.ProcessorFrequency
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> caller = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1006BoardDetails)this).ProcessorFrequency);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ProcessorFrequency;
				}
            }
        }
        int IPmDS1006BoardDetails.SerialNumber
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006BoardDetails)this).SerialNumber);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return SerialNumber;
				}
            }
        }
        string IPmDS1006BoardDetails.BoardVersion
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> caller = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1006BoardDetails)this).BoardVersion);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return BoardVersion;
				}
            }
        }
        double IPmDS1006BoardDetails.BusFrequency
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> caller = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1006BoardDetails)this).BusFrequency);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return BusFrequency;
				}
            }
        }
        /// <summary>
        /// On the direct path, a NotSupportedException from the public getter propagates out of
        /// this wrapper after the automation scope is disposed.
        /// </summary>
        bool IPmDS1006BoardDetails.IsMultiCoreHardware
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<bool> caller = new STAInvoker.STACallWrapper<bool>(() => ((IPmDS1006BoardDetails)this).IsMultiCoreHardware);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return IsMultiCoreHardware;
				}
            }
        }
        /// <summary>
        /// On the direct path this returns 1 for a single-core device and the platform's count
        /// otherwise, exactly as computed by the public getter.
        /// </summary>
        int IPmDS1006BoardDetails.NumberOfAvailableCores
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1006BoardDetails)this).NumberOfAvailableCores);
					return m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return NumberOfAvailableCores;
				}
            }
        }
        #endregion
    }
}
