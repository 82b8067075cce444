/*
 * Exposes a MicroAutoBox II's RAM and flash sizes through a COM automation interface. Each
 * explicit interface getter either forwards itself through m_STAInvoker when InvokeRequired is
 * true, or reads the public property inside an AutomationFlag scope. FlashEPROMSize and
 * LocalRAMSize are computed here from the processor node's hardware properties, converting MByte
 * to bytes. GlobalRAMSize is inherited from BaseMemoryInfo.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
	/// <summary>
	/// PlatformManagement automation interface of a MicroAutoBox II's 
	/// memory information.
	/// </summary>
	[ComVisible( true )]
	[ComDefaultInterface( typeof( IPmMABXMemoryInfo ) )]
	[ClassInterface( ClassInterfaceType.AutoDispatch )]
	public class DS1401MemoryInfo : BaseMemoryInfo, IPmMABXMemoryInfo
	{
		/// <summary>
		/// Per-instance invoker used by all three interface getters.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// ctor 
		/// </summary>
		/// <param name="platform"> related platform object </param>
		public DS1401MemoryInfo( IPlatformObject platform )
			: base( platform )
		{
		}
	
		#region IPmMABXMemoryInfo

		int IPmMABXMemoryInfo.GlobalRAMSize
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMABXMemoryInfo.get_GlobalRAMSize");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					// GlobalRAMSize is not declared in this class, so this returns the inherited
					// value.
					return GlobalRAMSize;
				}
			}
		}
		int IPmMABXMemoryInfo.LocalRAMSize
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMABXMemoryInfo.get_LocalRAMSize");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return LocalRAMSize;
				}
			}
		}
		int IPmMABXMemoryInfo.FlashEPROMSize
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					// The delegate targets this getter through its runtime name, so the interface
					// name in the string has to stay in step with the interface declaration.
					STAInvoker.STACallWrapper<int> functionCallWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMABXMemoryInfo.get_FlashEPROMSize");
					return (int)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return FlashEPROMSize;
				}
			}
		}
		#endregion

		/// <summary>
		/// Size of the flash EPROM in Byte
		/// </summary>
		public int FlashEPROMSize
		{
			get
			{
				ThrowIfNotAccessible();

				// Hardware reports MByte; a value of 64 yields 64 * 1024 * 1024 = 67,108,864
				// bytes. The int result fits only values below 2048.
				return Convert.ToInt32( ((IHardwareProperties)GetProcessorNode()).
					GetProperty("FlashEPROMSize").Value )*1024*1024;       // Values are always given in MByte
			}
		}
		/// <summary>
		/// Size of the local RAM in Byte
		/// </summary>
		public int LocalRAMSize
		{
			get
			{
				// Checked before reading, as in FlashEPROMSize.
				ThrowIfNotAccessible();

				// Same MByte-to-byte conversion as FlashEPROMSize; for example, 16 gives
				// 16,777,216.
				return Convert.ToInt32( ((IHardwareProperties)GetProcessorNode()).
					GetProperty("LocalRAMSize").Value )*1024*1024;       // Values are always given in MByte
			}
		}
	}
}
