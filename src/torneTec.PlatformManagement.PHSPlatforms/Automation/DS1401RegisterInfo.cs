/*
 * Holds the registration settings for a MicroAutoBox II and exposes them through a COM automation
 * interface. The constructor presets an Ethernet connection and a default network client taken
 * from resources. Type is fixed to Hardware. The explicit interface members forward Type and
 * NetClient through m_STAInvoker when InvokeRequired is true, and otherwise access the base
 * properties inside an AutomationFlag scope.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.PHSPlatforms.Properties;

namespace torneTec.PlatformManagement.Platforms.Automation
{
	/// <summary>
	/// Register information for DS1401
	/// </summary>
	[ComVisible( true )]
	[ComDefaultInterface( typeof( IPmMABXRegisterInfo ) )]
	[ClassInterface( ClassInterfaceType.AutoDispatch )]
	public class DS1401RegisterInfo : RegisterInfoBase, IPmMABXRegisterInfo
	{
		STAInvoker m_STAInvoker;		// Invoker for avoiding STA problems.

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public  DS1401RegisterInfo()
		{
			// Assigned before anything else in the constructor, because every interface member
			// dereferences it.
			m_STAInvoker = new STAInvoker();

			ConnectionType = PlatformManagement.Automation.InterfaceConnectionType.Ethernet;
			// The default client comes from the resource file, so a fresh object already has a
			// value until a caller sets NetClient.
			NetClient = Resources.IDS_REGISTER_MABXII_DEFAULT_IP;
		}

		#endregion

		#region Public overriden interface properties

		/// <summary>
		/// Returns the method of how the platform communicates with the PHS.
		/// </summary>
		public override PlatformType Type
		{
			get
			{
				// Fixed value; it does not depend on ConnectionType or NetClient.
				return torneTec.PlatformManagement.Automation.PlatformType.Hardware;
			}
		}
		#endregion

		#region IPmMABXRegisterInfo

		PlatformType IPmMABXRegisterInfo.Type
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> functionCallWrapper = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<PlatformType>), this, "torneTec.PlatformManagement.Automation.IPmMABXRegisterInfo.get_Type");
					return (PlatformType)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return Type;
				}
			}
		}
		string IPmMABXRegisterInfo.NetClient
		{
			get
			{
				if(m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> functionCallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMABXRegisterInfo.get_NetClient");
					return (string)m_STAInvoker.Call(functionCallWrapper);
				}

				using (new AutomationFlag(true))
				{
					return NetClient;
				}
			}

			set
			{
				if(m_STAInvoker.InvokeRequired)
				{
					// Setters use the void wrapper type taking a string, and pass value as the
					// argument through the invoker.
					STAInvoker.STACallWrapperVoid<string> functionCallWrapper = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmMABXRegisterInfo.set_NetClient");
					m_STAInvoker.Call(functionCallWrapper, value);
					// Returning here keeps the local assignment below from running a second time
					// after the forwarded call.
					return;
				}

				using (new AutomationFlag(true))
				{
					// Assigns the inherited NetClient inside the flag scope, mirroring how the
					// getter reads it.
					NetClient = value;
				}
			}
		}
		#endregion
	}
}
