/*
 * Exposes four simulation time settings of a processor node (single step time, break time,
 * acceleration factor and stop time) as COM-visible string properties. The explicit interface
 * properties are the COM entry points: when m_STAInvoker reports InvokeRequired, each one hands
 * its own accessor to the invoker as a delegate and returns what the invoker returns, and
 * otherwise it calls the matching public property inside an AutomationFlag scope. The public
 * properties read or write a property of the same name on the node from GetProcessorNode, but only
 * while the owning platform reports Plugged as true. Setters parse the incoming string to a double
 * and throw a COMException when it is rejected.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
	using System;
	
	using torneTec.InterfaceDefinitions.PlatformManagement;
	using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
	using torneTec.Common.Foundation;
	using torneTec.Common.Automation;
	using torneTec.Common.MessageHandler.MessageWrapper;

	using torneTec.PlatformManagement.Foundation;
	using torneTec.PlatformManagement.Automation;
	using System.Runtime.InteropServices;

    #region VEOS_SimulationTimeOptions

    ///<summary>
    /// This provides a number of automation properties for setting and getting the simulation time options of VEOS: Single Step Time, Break At Time, Acceleration Factor and Simulation Stop Time
    ///</summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class VEOSSimulationTimeOptions : BaseAutomation, PlatformManagement.Automation.IPmVEOSSimulationTimeOptions
    {
		/// <summary>
		/// This accessor pair forwards to the public SingleStepTime property, and the other three
		/// interface properties below repeat the same pattern for their own values.
		/// </summary>
		System.String PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.SingleStepTime
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// The delegate is bound by the accessor's metadata name, which is the
					// namespace-qualified interface name plus get_ and the property name. Renaming
					// the interface, its namespace or the property therefore breaks this string at
					// run time, not at compile time.
					STAInvoker.STACallWrapper<System.String> method = (STAInvoker.STACallWrapper<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.get_SingleStepTime");
					return m_STAInvoker.Call(method);
				}
				// This path runs on the current thread, and the AutomationFlag is disposed when
				// the block exits, even if the public property throws.
				using (new AutomationFlag(true))
				{
					return SingleStepTime;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// The setter uses the void wrapper and passes value as the call argument.
					STAInvoker.STACallWrapperVoid<System.String> method = (STAInvoker.STACallWrapperVoid<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.set_SingleStepTime");
					m_STAInvoker.Call(method, value);
					// Returning here keeps the setter from also running on the current thread
					// after the invoker has already applied the value.
					return;
				}
				using (new AutomationFlag(true))
				{
					SingleStepTime = value;
				}
			}
		}
		System.String PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.BreakAtTime
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = (STAInvoker.STACallWrapper<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.get_BreakAtTime");
					return m_STAInvoker.Call(method);
				}
				using (new AutomationFlag(true))
				{
					return BreakAtTime;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<System.String> method = (STAInvoker.STACallWrapperVoid<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.set_BreakAtTime");
					m_STAInvoker.Call(method, value);
					return;
				}
				using (new AutomationFlag(true))
				{
					BreakAtTime = value;
				}
			}
		}
		System.String PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.AccelerationFactor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = (STAInvoker.STACallWrapper<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.get_AccelerationFactor");
					return m_STAInvoker.Call(method);
				}
				using (new AutomationFlag(true))
				{
					return AccelerationFactor;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<System.String> method = (STAInvoker.STACallWrapperVoid<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.set_AccelerationFactor");
					m_STAInvoker.Call(method, value);
					return;
				}
				using (new AutomationFlag(true))
				{
					AccelerationFactor = value;
				}
			}
		}
		System.String PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.StopTime
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = (STAInvoker.STACallWrapper<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.get_StopTime");
					return m_STAInvoker.Call(method);
				}
				using (new AutomationFlag(true))
				{
					return StopTime;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<System.String> method = (STAInvoker.STACallWrapperVoid<System.String>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.String>), this, "torneTec.PlatformManagement.Automation.IPmVEOSSimulationTimeOptions.set_StopTime");
					m_STAInvoker.Call(method, value);
					return;
				}
				using (new AutomationFlag(true))
				{
					StopTime = value;
				}
			}
		}
		
		/// <summary>
		/// A single invoker per instance is shared by all eight interface accessors to decide
		/// whether to hand a call off and to carry it out.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// The ctor
		/// </summary>
		/// <param name="veosPlatform">The platform object this class controls</param>
		public VEOSSimulationTimeOptions(IPlatformObject veosPlatform)
			: base(veosPlatform)
		{
		}

		/// <summary>
		/// Gets or sets the single step time of the virtualized processor as a double.
		/// </summary>
		/// <value>
		/// <para>COM type: <c>System.String</c></para>
		///</value>
		public System.String SingleStepTime
		{
			get
			{
				// The node is fetched before the Plugged check, so GetProcessorNode runs even when
				// the call then throws NotReadableUnplugged.
				IHardwareNode procInstance = GetProcessorNode();
				// OwnerPlatform must implement IPlatformInformation and return a boxed bool for
				// Plugged. Otherwise the as-cast yields null or the unboxing cast fails, and
				// either one throws before any node access.
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					// The node's value is turned into text with ToString, so the string format
					// depends on the runtime type the node returns.
					return (procInstance.GetProperty("SingleStepTime")).ToString();
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotReadableUnplugged);
			}
			set
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					double dbSingleStep = 0.0;
					// The input must parse, be non-negative and be finite. For example, "0.5" and
					// "0" pass, "-1" fails the < 0 test, and text that does not parse fails
					// TryParseToDouble. NaN needs its own check because NaN < 0 is false.
					if (false == value.TryParseToDouble(out dbSingleStep) || dbSingleStep < 0 || double.IsNaN(dbSingleStep) || double.IsInfinity(dbSingleStep))
					{
						throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.ValueIsNotValid);
					}

					// The parsed double is stored on the node, not the original string.
					procInstance.SetProperty("SingleStepTime", dbSingleStep);
					return;
				}
				// An unplugged setter reports NotEditableUnplugged, while the getters report
				// NotReadableUnplugged.
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotEditableUnplugged);
			}
		}

		/// <summary>
		/// Gets or sets the break time of the virtualized processor as a double.
		/// </summary>
		/// <value>
		/// <para>COM type: <c>System.String</c></para>
		///</value>
		public System.String BreakAtTime
		{
			get
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					return (procInstance.GetProperty("BreakAtTime")).ToString();
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotReadableUnplugged);
			}
			set
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					double dbBreakAtTime = 0.0;
					// Unlike SingleStepTime, infinity is not checked here, so positive infinity is
					// passed on to the node, while negative infinity is still rejected by the < 0
					// test.
					if (false == value.TryParseToDouble(out dbBreakAtTime) || dbBreakAtTime < 0 || double.IsNaN(dbBreakAtTime))
					{
						throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.ValueIsNotValid);
					}

					procInstance.SetProperty("BreakAtTime", dbBreakAtTime);
					return;
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotEditableUnplugged);
			}
		}

		/// <summary>
		/// Gets or sets the acceleration factor of the virtualized processor.
		/// </summary>
		/// <value>
		/// <para>COM type: <c>System.String</c></para>
		///</value>
		public System.String AccelerationFactor
		{
			get
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					return (procInstance.GetProperty("AccelerationFactor")).ToString();
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotReadableUnplugged);
			}
			set
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					double dbAccFactor = 0.0;
					// The rules are the same as for SingleStepTime: zero is accepted because only
					// negative values are rejected, and NaN and both infinities are refused.
					if (false == value.TryParseToDouble(out dbAccFactor) || dbAccFactor < 0 || double.IsNaN(dbAccFactor) || double.IsInfinity(dbAccFactor))
					{
						throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.ValueIsNotValid);
					}

					procInstance.SetProperty("AccelerationFactor", dbAccFactor);
					return;
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotEditableUnplugged);
			}
		}

		/// <summary>
		/// Gets or sets the stop time of the simulation as a double.
		/// </summary>
		/// <value>
		/// <para>COM type: <c>System.String</c></para>
		///</value>
		public System.String StopTime
		{
			get
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					return (procInstance.GetProperty("StopTime")).ToString();
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotReadableUnplugged);
			}
			set
			{
				IHardwareNode procInstance = GetProcessorNode();
				if ((bool)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.Plugged)))
				{
					double dbStopTime = 0.0;
					// As with BreakAtTime, positive infinity passes this test, while negative
					// values, NaN and unparsable text throw ValueIsNotValid.
					if (false == value.TryParseToDouble(out dbStopTime) || dbStopTime < 0 ||  double.IsNaN(dbStopTime) )
					{
						throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.ValueIsNotValid); 
					}

					procInstance.SetProperty("StopTime", dbStopTime);
					return;
				}
				throw new COMException(torneTec.PlatformManagement.Platforms.Properties.Resources.NotEditableUnplugged);
			}
		}
    }

    #endregion VEOS_SimulationTimeOptions

}
