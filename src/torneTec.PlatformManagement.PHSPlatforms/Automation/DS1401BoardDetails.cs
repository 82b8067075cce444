/*
 * Exposes a MicroAutoBox II's board details (voltages, temperatures, processor and bus data,
 * identity) through a COM automation interface. Every explicit interface getter follows one
 * pattern: if m_STAInvoker reports InvokeRequired, it binds a delegate to that same getter by its
 * runtime name, calls it through the invoker and casts the boxed result back. Otherwise it reads
 * the matching public property inside an AutomationFlag scope. Only the voltage and the two
 * temperatures are computed here, from the first element of an array-valued hardware property. All
 * other values come from BaseBoardDetails.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

using ProcessorState = torneTec.PlatformManagement.Automation.ProcessorState;

namespace torneTec.PlatformManagement.Platforms.Automation
{
	/// <summary>
	/// This class exposes information about the on-board processor of a 
	/// MicroAutoBox II. The class receives its data when the MicroAutoBox II 
	/// starts up. It can only support the Board Details feature for 
	/// MicroAutoBox II hardware.
	/// </summary>
	[ComVisible( true )]
	[ComDefaultInterface( typeof( IPmMABXBoardDetails ) )]
	[ClassInterface( ClassInterfaceType.AutoDispatch )]
	public class DS1401BoardDetails : BaseBoardDetails, IPmMABXBoardDetails
	{
		/// <summary>
		/// Created with the object and used by all ten interface getters to decide whether a call
		/// needs marshalling.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="platform"> Related platform object. </param>
		public DS1401BoardDetails( IPlatformObject platform )
			: base( platform )
		{
		}

		#region IPmMABXBoardDetails

		/// <summary>
		/// Battery voltage for automation clients; the value itself comes from the public
		/// BatteryVoltage below.
		/// </summary>
		double IPmMABXBoardDetails.BatteryVoltage
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					// The method name string must match the interface's namespace-qualified name
					// exactly, or CreateDelegate throws ArgumentException when the getter is
					// called.
					STAInvoker.STACallWrapper<double> functionCallWrapper = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_BatteryVoltage");
					// Call returns the result boxed as an object, so it is unboxed to double here;
					// the cast type must match the delegate's generic type.
					return (double)m_STAInvoker.Call(functionCallWrapper);
				}

				// AutomationFlag(true) is scoped by using, so it covers only the evaluation of the
				// public property.
				using (new AutomationFlag(true))
				{
					return BatteryVoltage;
				}
			}
		}
		double IPmMABXBoardDetails.BoardTemperature
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> functionCallWrapper = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_BoardTemperature");
					return (double)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return BoardTemperature;
				}
			}
		}
		double IPmMABXBoardDetails.ProcessorTemperature
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> functionCallWrapper = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_ProcessorTemperature");
					return (double)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return ProcessorTemperature;
				}
			}
		}
		/// <summary>
		/// PortAddress, ProcessorType, ProcessorState, ProcessorFrequency, SerialNumber,
		/// BoardVersion and BusFrequency are not declared in this class, so these getters read
		/// inherited members.
		/// </summary>
		int IPmMABXBoardDetails.PortAddress
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_PortAddress");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return PortAddress;
				}
			}
		}
		string IPmMABXBoardDetails.ProcessorType
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> functionCallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_ProcessorType");
					return (string)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return ProcessorType;
				}
			}
		}
		ProcessorState IPmMABXBoardDetails.ProcessorState
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					// ProcessorState here refers to the aliased Automation enum, which is the type
					// both the wrapper and the unboxing cast use.
					STAInvoker.STACallWrapper<ProcessorState> functionCallWrapper = (STAInvoker.STACallWrapper<ProcessorState>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<ProcessorState>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_ProcessorState");
					return (ProcessorState)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return ProcessorState;
				}
			}
		}
		double IPmMABXBoardDetails.ProcessorFrequency
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> functionCallWrapper = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_ProcessorFrequency");
					return (double)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return ProcessorFrequency;
				}
			}
		}
		int IPmMABXBoardDetails.SerialNumber
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_SerialNumber");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return SerialNumber;
				}
			}
		}
		string IPmMABXBoardDetails.BoardVersion
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> functionCallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_BoardVersion");
					return (string)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return BoardVersion;
				}
			}
		}
		double IPmMABXBoardDetails.BusFrequency
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> functionCallWrapper = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmMABXBoardDetails.get_BusFrequency");
					return (double)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return BusFrequency;
				}
			}
		}
		#endregion

		/// <summary>
		///  Battery voltage in Volts
		/// </summary>
		public double BatteryVoltage
		{
			get
			{
				// The accessibility check runs before the processor node is touched, so a failure
				// there stops the read before any hardware property lookup.
				ThrowIfNotAccessible();

				// Value is cast to an object array and only index 0 is converted; for example,
				// {12.3, null, null} gives 12.3. A null first element converts to 0, while a Value
				// that is not an object[] throws InvalidCastException.
				return Convert.ToDouble( ((object[])((IHardwareProperties)GetProcessorNode()).
					GetProperty( "BatteryVoltage" ).Value)[0] ); // Only the first one is valid, other values of the array null
			}
		}
	
		/// <summary>
		/// Board temperature in degrees Celsius
		/// </summary>
		public double BoardTemperature
		{
			get
			{
				ThrowIfNotAccessible();

				// Same array convention as BatteryVoltage: only element 0 holds the temperature,
				// in degrees Celsius.
				return Convert.ToDouble( ((object[])((IHardwareProperties)GetProcessorNode()).
					GetProperty( "BoardTemperature" ).Value)[0] ); // Only the first one is valid, other values of the array null
			}
		}
	
		/// <summary>
		/// Processor temperature in Degrees celcius
		/// </summary>
		public double ProcessorTemperature
		{
			get
			{
				ThrowIfNotAccessible();

				// Same array convention as BatteryVoltage, applied to the processor temperature
				// property.
				return Convert.ToDouble( ((object[])((IHardwareProperties)GetProcessorNode()).
					GetProperty( "ProcessorTemperature" ).Value)[0] ); // Only the first one is valid, other values of the array null
			}
		}
	}
}
