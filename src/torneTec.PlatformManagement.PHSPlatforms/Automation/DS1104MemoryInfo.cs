/*
 * Exposes a DS1104's memory sizes through a COM automation interface. Each explicit interface
 * getter first asks m_STAInvoker whether the call must be marshalled; if so, it builds a delegate
 * to itself by name and routes the call through the invoker. Otherwise it evaluates the public
 * property inside an AutomationFlag scope. FlashEPROMSize reads the processor node's hardware
 * property and converts it to bytes, while GlobalRAMSize is inherited from the base class.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
	/// <summary>
	/// PlatformManagement Automation interface of a DS1104's memory information.
	/// </summary>
	[ComVisible( true )]
	[ComDefaultInterface( typeof( IPmDS1104MemoryInfo ) )]
	[ClassInterface( ClassInterfaceType.AutoDispatch )]
	public class DS1104MemoryInfo : BaseMemoryInfo , IPmDS1104MemoryInfo
	{
		/// <summary>
		/// One invoker per instance, shared by every interface getter of this object.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="platform"> related platform object </param>
		public  DS1104MemoryInfo( IPlatformObject platform )
			: base( platform )
		{
		}
		
		#region IPmDS1104MemoryInfo

		int IPmDS1104MemoryInfo.FlashEPROMSize
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					// Delegate.CreateDelegate looks up the explicit implementation by its full
					// runtime name, so renaming the interface, its namespace or the property fails
					// only at run time, with an ArgumentException.
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1104MemoryInfo.get_FlashEPROMSize");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				// The flag is disposed when the block ends, so it wraps only this single property
				// read.
				using (new AutomationFlag(true))
				{
					return FlashEPROMSize;
				}
			}
		}
		int IPmDS1104MemoryInfo.GlobalRAMSize
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1104MemoryInfo.get_GlobalRAMSize");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return GlobalRAMSize;
				}
			}
		}
		#endregion

		/// <summary>
		/// Size of the flash EPROM in Bytes
		/// </summary>
		public int FlashEPROMSize
		{
			get
			{
				ThrowIfNotAccessible();

				// The property holds MByte, so 16 becomes 16 * 1024 * 1024 = 16,777,216 bytes; the
				// int result holds values only up to 2047 MByte.
				return Convert.ToInt32( ((IHardwareProperties)GetProcessorNode()).
					GetProperty("FlashEPROMSize").Value )*1024*1024;       // Values are always given in MByte
			}
		}
	}
}
