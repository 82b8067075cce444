/*
 * Provides DS1104 board details on top of BaseBoardDetails and exposes them through
 * IPmDS1104BoardDetails. PortAddress is overridden to reject every read, and SlaveProcessorState
 * reads a second processor state from the processor node. The explicit getters route through
 * m_STAInvoker.Call with a self-calling lambda when an invoke is required, and cast the result of
 * Call to the target type. Otherwise they read the public or inherited property inside an
 * AutomationFlag(true) scope.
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
    /// Represents board details information of the DS1104 platform.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmDS1104BoardDetails)), ComVisible(true)]
    public class DS1104BoardDetails : BaseBoardDetails, IPmDS1104BoardDetails
    {
		#region Fields
		/// <summary>
		/// Per-instance invoker consulted by every explicit getter before any board data is read.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();
		#endregion
		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1104BoardDetails"/> class.
        /// </summary>
        /// <param name="platform">The platform to which these board details belong.</param>		
        public DS1104BoardDetails(IPlatformObject platform)
            : base(platform)
        {
        }
		#endregion

        #region IPmDS1104BoardDetails Members

        #region PortAddress
        /// <summary>
        /// Returns the ISA address.
        /// </summary>
        public override int PortAddress
        {
            get
            {
                // The accessibility check still runs first, so an inaccessible board reports that
                // failure rather than NotSupportedException.
                ThrowIfNotAccessible();

                // Not supported on this platform.
                throw new NotSupportedException();
			}
		}
		#endregion

        /// <summary>
        /// Returns the current state of the slave processor.
        /// </summary>
        public ProcessorState SlaveProcessorState
        {
            get
            {
                ThrowIfNotAccessible();
                // The stored Value is unboxed straight to ProcessorState. It must hold a
                // ProcessorState or a boxed value of its exact underlying type, and a null Value
                // makes the cast throw.
                return (ProcessorState)GetProcessorNode().GetProperty("SlaveProcessorState").Value;                
            }
        }

        /// <summary>
        /// Every explicit getter here has the same shape. ProcessorFrequency, ProcessorType,
        /// ProcessorState, SerialNumber, BoardVersion and BusFrequency are not declared in this
        /// class.
        /// </summary>
        double IPmDS1104BoardDetails.ProcessorFrequency
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> caller = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1104BoardDetails)this).ProcessorFrequency);
					return (double)m_STAInvoker.Call(caller);
				}
				// Leaving the using block, including through an exception, disposes the flag and
				// ends the automation scope for this read.
				using (new AutomationFlag(true))
				{
					return ProcessorFrequency;
				}
            }
        }
        string IPmDS1104BoardDetails.ProcessorType
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> caller = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1104BoardDetails)this).ProcessorType);
					return (string)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ProcessorType;
				}
            }
        }
        ProcessorState IPmDS1104BoardDetails.ProcessorState
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<ProcessorState> caller = new STAInvoker.STACallWrapper<ProcessorState>(() => ((IPmDS1104BoardDetails)this).ProcessorState);
					return (ProcessorState)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return ProcessorState;
				}
            }
        }
        /// <summary>
        /// This wrapper reaches a member declared in this class, so on the direct path the
        /// accessibility check and the unboxing in SlaveProcessorState both apply.
        /// </summary>
        ProcessorState IPmDS1104BoardDetails.SlaveProcessorState
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<ProcessorState> caller = new STAInvoker.STACallWrapper<ProcessorState>(() => ((IPmDS1104BoardDetails)this).SlaveProcessorState);
					return (ProcessorState)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return SlaveProcessorState;
				}
            }
        }
        int IPmDS1104BoardDetails.SerialNumber
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1104BoardDetails)this).SerialNumber);
					return (int)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return SerialNumber;
				}
            }
        }
        string IPmDS1104BoardDetails.BoardVersion
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> caller = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1104BoardDetails)this).BoardVersion);
					return (string)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return BoardVersion;
				}
            }
        }
        double IPmDS1104BoardDetails.BusFrequency
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> caller = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1104BoardDetails)this).BusFrequency);
					return (double)m_STAInvoker.Call(caller);
				}
				using (new AutomationFlag(true))
				{
					return BusFrequency;
				}
            }
        }
        #endregion
    }

}
