namespace torneTec.PlatformManagement.Platforms.Automation
{
	using System;
	using System.Resources;
	using System.Runtime.InteropServices;
	using torneTec.Common.Automation;
	using torneTec.InterfaceDefinitions.PlatformManagement;
	using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
	using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ClibComDefs;
	using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
	using torneTec.PlatformManagement.Automation;
	using torneTec.PlatformManagement.Foundation;
	using torneTec.PlatformManagement.Foundation.Exceptions;
	using torneTec.PlatformManagement.PlatformObjects;
	using torneTec.PlatformManagement.PlatformObjects.Properties;
	using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

	#region DS1005BoardDetails

	/// <summary>
	/// IPmDS1005BoardDetails provides access to the properties of the board
	/// on which the PLATFORM MANAGEMENT is running. Target Monitoring and Control measures such as stopping, starting and resetting
	/// the real-time application can also be carried out.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The BoardDetails object of the <see cref="T:torneTec.ProgramUpload.Automation.PuDS1005"/> object of the ProgramUpload Automation model contains more
	/// properties of the processor than the associated BoardDetails object of the PLATFORM MANAGEMENT.
	/// </para>
	/// <para>
	/// Example:
	/// </para>
	/// <code>
	/// Dim ppm As PmAutomation
	/// Dim ppmDS1005 As PmDS1005
	/// Dim ppmDS1005BoardDetails As PmDS1005BoardDetails
	/// '
	/// Set ppm = New PmAutomation
	/// Set ppmDS1005 = ppm.ConfigurationManager.Selection.Item(0)
	/// Set ppmDS1005BoardDetails = ppmDS1005.BoardDetails
	/// '
	/// Msgbox "Processor type: " + ppmDS1005BoardDetails.ProcessorType
	/// Msgbox "Processor serial number: " + CStr(ppmDS1005BoardDetails.SerialNumber)
	/// Msgbox "Processor frequency: " + CStr(ppmDS1005BoardDetails.ProcessorFrequency)
	/// Msgbox "Board version: " + ppmDS1005BoardDetails.BoardVersion
	/// Msgbox "Bus frequency: " + CStr(ppmDS1005BoardDetails.BusFrequency)
	/// Msgbox "Processor temperature: " + CStr(ppmDS1005BoardDetails.ProcessorTemperature)
	///
	/// ' Stops execution of the real-time application
	/// Call ppmDS1005BoardDetails.Stop()
	/// </code>
	/// </remarks>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1005BoardDetails))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DS1005BoardDetails : BaseBoardDetails, IPmDS1005BoardDetails
	{
        /// <summary>
        /// Each automation object owns its own invoker. The explicit interface members below use it
        /// to move calls made off the required apartment thread onto that thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

		public DS1005BoardDetails(IPlatformObject platform) : base( platform)
        {

        }

		/// <overloads>
		/// <summary>Provides information about the processor on the device.</summary>
		/// </overloads>
		/// <summary>Returns the temperature of the processor chip.</summary>
		/// <value>Temperature of the processor chip in [°C].</value>
		double IPmDS1005BoardDetails.ProcessorTemperature
		{
			get
			{
				// Off the STA thread, the same interface getter is marshalled and re-entered on
				// the STA, where it takes the direct branch.
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> method = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1005BoardDetails)this).ProcessorTemperature);
					return m_STAInvoker.Call<double>( method );
				}
				// The automation flag marks the inner call as coming from automation, so the
				// implementation can apply automation-only rules.
				using (new AutomationFlag(true))
				{
					return this.ProcessorTemperature;
				}
			}
		}

		/// <summary>Returns the port address of the PHS-bus board.</summary>
		/// <value>If PHS-bus boards are used, in addition to correctly defining the file descriptor in the clib.cfg, it is necessary to also set the port address.
		/// You define the port address in the PHS-Bus Manager of the torneTec Control Desk Next Generation installation.
		/// For PHS-bus boards the value is 768, for PHS-bus and Net boards the value is -1. For SCALEXIO systems
		/// the value is also -1. </value>
		int IPmDS1005BoardDetails.PortAddress
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005BoardDetails)this).PortAddress);
					return m_STAInvoker.Call<int>( method );
				}
				using (new AutomationFlag(true))
				{
					return this.PortAddress;
				}
			}
		}

		/// <summary>
		/// Returns the processor type.
		/// </summary>
		/// <value>
		/// torneTec DS1005 Processor Board.
		/// </value>
		string IPmDS1005BoardDetails.ProcessorType
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1005BoardDetails)this).ProcessorType);
					return m_STAInvoker.Call<string>( method );
				}
				using (new AutomationFlag(true))
				{
					return this.ProcessorType;
				}
			}
		}

		/// <summary>
		/// Returns the current processor state.
		/// </summary>
		/// <value><see cref="torneTec.PlatformManagement.Automation.ProcessorState"/></value>
		torneTec.PlatformManagement.Automation.ProcessorState IPmDS1005BoardDetails.ProcessorState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState> method = new STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState>(() => ((IPmDS1005BoardDetails)this).ProcessorState);
					return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.ProcessorState> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.ProcessorState;
				}
			}
		}

		/// <summary>Returns the frequency of the processor.</summary>
		/// <value>Frequency of the processor in [Hz].</value>
		double IPmDS1005BoardDetails.ProcessorFrequency
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> method = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1005BoardDetails)this).ProcessorFrequency);
					return m_STAInvoker.Call<double> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.ProcessorFrequency;
				}
			}
		}

		/// <overloads>
		/// <summary>Provides information about the processor on the device.</summary>
		/// </overloads>
		/// <summary>Returns the serial number of the processor board the PHS-bus driver is
		/// installed on.</summary>
		/// <remarks>
		/// <note>For processors without a serial number, the serial number returned
		/// depends on the version of the PHS-bus driver installed:
		/// <list type="bullet">
		/// <item>With an up to date PHS-bus driver, the processor module or CPU serial
		///         number is returned.</item>
		/// <item>With an old version PHS-bus driver, 0x11012004 is returned.</item>
		/// </list>
		/// It is generally recommended to use an up to date PHS-bus driver. Therefore,
		/// always use the driver version installed with the torneTec software installation.
		/// </note>
		/// <para>
		/// To check whether you are using a release with a DS1007 PPC Processor Board,
		/// test the board version and the processor type. It could be a release with a
		/// post-delivery modification. In this case, the following applies:
		/// If the board version is A.1.1 or higher and processor type 7470 or higher,
		/// then you are using the release with a DS1007 PPC Processor Board.
		/// </para>
		/// </remarks>
		/// <value>Processor module or CPU serial number.</value>
		int IPmDS1005BoardDetails.SerialNumber
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005BoardDetails)this).SerialNumber);
					return m_STAInvoker.Call<int> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.SerialNumber;
				}
			}
		}

		/// <summary>
		/// Returns the board version.
		/// </summary>
		/// <value>Board version. For example: B.1</value>
		string IPmDS1005BoardDetails.BoardVersion
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1005BoardDetails)this).BoardVersion);
					return m_STAInvoker.Call<string> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.BoardVersion;
				}
			}
		}

		/// <summary>Returns the frequency of the PHS bus.</summary>
		/// <value>Frequency of the PHS bus in [Hz].</value>
		double IPmDS1005BoardDetails.BusFrequency
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<double> method = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1005BoardDetails)this).BusFrequency);
					return m_STAInvoker.Call<double> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.BusFrequency;
				}
			}
		}


        #region private implementation of the DS1005 board details

		/// <summary>Returns the temperature of the processor chip.</summary>
		/// <value>Temperature of the processor chip in [°C].</value>
        public double ProcessorTemperature
		{
			get
			{
                // Throws before the hardware node is read when the board is not accessible.
                ThrowIfNotAccessible();

				return System.Convert.ToDouble(((IHardwareProperties)GetProcessorNode()).GetProperty("ProcessorTemperature").Value); 
			}
        }
		#endregion

	}
	#endregion

	#region DS1005RegisterInfo

	/// <summary>
	/// IPmDS1005RegisterInfo provides information characterizing the device.
	/// </summary>
	/// <remarks>
	/// <para>
	/// You need to enter a string value in the SelectionDataString when adding or
	/// changing a device with the RegisterDevice or UpdateDevice method:
	/// </para>
	/// <para>
	/// PortAddress "MPCPortAddress=770,768"
	/// Prosessor name "ProcessorName=DS1005PPC1"
	/// PHS-bus driver DS940"PhsDriverName=DS940PHS0"
	/// </para>
	/// <para>
	/// Example
	/// </para>
	/// <code>
	/// Dim ppmRegInfo As PmDS1005RegisterInfo
	/// Dim ppm As PmAutomation
	/// Set ppm = New PmAutomation
	/// '
	/// Set ppmRegInfo = ppm.CreateObject(PmPlatformType.PmDS1005, PmInterfaceConnectionType.ctCombi)
	/// ppmRegInfo.PortAddress = 770
	/// ppmRegInfo.SelectionDataString = "PhsDriverName=DEVICEDRIVER_DS940PHS1;ProcessorName=Processor_1005_1;MPCPortAddress=770"
	/// ppm.ConfigurationManager.RegisterDevice("DS1005_1", ppmRegInfo)
	/// ppm.CommitConfiguration
	/// </code>
	/// </remarks>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1005RegisterInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DS1005RegisterInfo : RegisterInfoBase, IPmDS1005RegisterInfo
	{

        /// <summary>
        /// This is a separate invoker instance per register info object. It serves the explicit
        /// interface members of this object only.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

		public DS1005RegisterInfo() : base()
		{
		}

		#region IPmRegisterInfo Members

		/// <summary>Returns the platform type.</summary>
		/// <value>PmDS1005</value>
		PlatformType IPmDS1005RegisterInfo.Type
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> method = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmDS1005RegisterInfo)this).Type);
					return m_STAInvoker.Call<PlatformType> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.Type;
				}
			}
		}

		/// <summary>
		/// Returns or sets the port address of the PHS board.
		/// </summary>
		/// <value>
		/// If PHS boards are used instead of Net boards, it is necessary to correctly define 
		/// the file descriptor in the clib.cfg and additionally to set the port address.
		/// The port address must be defined with the PHS-Bus Manager of torneTec 
		/// ConfigurationDesk and has the value of 768 for PHS boards. If you use Net boards
		/// the value is -1. For SCALEXIO systems, the value is also -1.
		/// </value>
		int IPmDS1005RegisterInfo.PortAddress
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005RegisterInfo)this).PortAddress);
					return m_STAInvoker.Call<int> ( method );
				}
				using (new AutomationFlag(true))
				{
                    // Using base forwards to the RegisterInfoBase implementation. PortAddress has
                    // no override in this class.
                    return base.PortAddress;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// A setter called off the STA forwards the value through the void wrapper and
					// returns, so the value is assigned once, on the STA.
					STAInvoker.STACallWrapperVoid<int> method = new STAInvoker.STACallWrapperVoid<int>(newValue => ((IPmDS1005RegisterInfo)this).PortAddress = newValue);
					m_STAInvoker.Call<int> ( method, value );
					return;
				}
				// While the flag is set, overrides such as ConnectionType can tell that an
				// automation script made this assignment.
				using (new AutomationFlag(true))
				{
                    base.PortAddress = value;
				}
			}
		}

		/// <summary>
		/// If PHS boards are used instead of Net boards, this property is ignored.
		/// Resp. If Net boards are used and the NetClient string is empty while the
		/// Net driver string is initialized, then the Net driver string is concatenated with
		/// Net board string. This string is set as the NetClient string.
		/// </summary>        
		string IPmDS1005RegisterInfo.NetClient
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1005RegisterInfo)this).NetClient);
					return m_STAInvoker.Call<string> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.NetClient;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<string> method = new STAInvoker.STACallWrapperVoid<string>(newValue => ((IPmDS1005RegisterInfo)this).NetClient = newValue);
					m_STAInvoker.Call<string> ( method, value );
					return;
				}
				using (new AutomationFlag(true))
				{
					this.NetClient = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the interface connection type of the platform.
		/// </summary>
		/// <value>A value of InterfaceConnectionType</value>
		InterfaceConnectionType IPmDS1005RegisterInfo.ConnectionType
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<InterfaceConnectionType> method = new STAInvoker.STACallWrapper<InterfaceConnectionType>(() => ((IPmDS1005RegisterInfo)this).ConnectionType);
					return m_STAInvoker.Call<InterfaceConnectionType>( method );
				}
				using (new AutomationFlag(true))
				{
					return base.ConnectionType;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<InterfaceConnectionType> method = new STAInvoker.STACallWrapperVoid<InterfaceConnectionType>(newValue => ((IPmDS1005RegisterInfo)this).ConnectionType = newValue);
					m_STAInvoker.Call<InterfaceConnectionType> ( method, value );
					return;
				}
				using (new AutomationFlag(true))
				{
                    this.ConnectionType = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the Processor name of the processor 
		/// that is used for the PPC of the DS1005 board..
		/// </summary>        
		string IPmDS1005RegisterInfo.ProcessorName
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1005RegisterInfo)this).ProcessorName);
					return m_STAInvoker.Call<string>( method );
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
					STAInvoker.STACallWrapperVoid<string> method = new STAInvoker.STACallWrapperVoid<string>(newValue => ((IPmDS1005RegisterInfo)this).ProcessorName = newValue);
					m_STAInvoker.Call<string> ( method, value );
					return;
				}
				using (new AutomationFlag(true))
				{
                    base.ProcessorName = value;
				}
			}
		}
		#endregion

		#region private implementation of the Register Info
		public override PlatformType Type
		{
			get
			{
				// Always PmDS1005 whatever the register data, so scripts cannot change the type.
				return (PlatformType)torneTec.PlatformManagement.Automation.PlatformType.PmDS1005;
			}
		}

		/// <summary>
		/// Setting ConnectionType is allowed only while this register info has no parent.
		/// </summary>
		public override InterfaceConnectionType ConnectionType
		{
			get
			{
				return base.ConnectionType;
			}
			set
			{
                // Once the info is attached to a parent, automation callers get a COMException,
                // but internal callers change nothing and raise no error.
                if(this.Parent != null  && AutomationFlag.IsAutomated)
                {
                    throw new COMException(Resources.PropertyNotAvailable);
                }
                // Both conditions leave exactly one case that assigns: an info with no parent.
                // This holds whether or not the call comes from automation.
                if(this.Parent == null)
				    base.ConnectionType = value;
			}
		}

		/// <summary>
		/// Get and set both pass straight to the base. This override adds no rule of its own.
		/// </summary>
		public override string NetClient
		{
			get
			{
				return base.NetClient;
			}
			set
			{
				base.NetClient = value;
			}
		}


		#endregion
	}
	#endregion

	#region DS1005MemoryInfo

	/// <summary>
	/// IPmDS1005MemoryInfo provides read-only access to the memory properties of the
	/// processor in Byte.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Example
	/// </para>
	/// <code>
	/// Dim ppm As PmAutomation
	/// Dim ppmDS1005BoardDetails As PmDS1005BoardDetails
	/// Dim ppmDS1005MemoryInfo As PmDS1005MemoryInfo
	/// '
	/// Set ppm = New PmAutomation
	/// Set ppmDS1005BoardDetails = ppm.ConfigurationManager.Selection.Item(0).BoardDetails
	/// Set ppmDS1005MemoryInfo = ppmDS1005BoardDetails.MemoryInfo
	/// '
	/// MsgBox "globalRamsize = " + CStr(ppmDS1005MemoryInfo.GlobalRAMSize)
	/// </code>
	/// </remarks>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1005MemoryInfo))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DS1005MemoryInfo: BaseMemoryInfo, IPmDS1005MemoryInfo
	{
        /// <summary>
        /// This is a per-object invoker used by the explicit IPmDS1005MemoryInfo members.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public DS1005MemoryInfo(IPlatformObject platform) : base( platform)
        {
		}

		#region IPmDS1005MemoryInfo Members

		/// <summary>Returns the L2 cache memory (SRAM)
		/// capacity of the PowerPC Processor Board (DS1005).
		/// </summary>
		/// <value>Size of the L2 cache memory in [B].</value>
		int IPmDS1005MemoryInfo.L2CacheSize
		{
			get
			{
				// Off the STA, the interface getter is re-invoked on the STA and returns the
				// public byte value from below.
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005MemoryInfo)this).L2CacheSize);
					return m_STAInvoker.Call<int> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.L2CacheSize;
				}
			}
		}

		/// <overloads>
		/// <summary>Provides information about the memory on the device.</summary>
		/// </overloads>
		/// <summary>Returns the capacity of the global RAM of the PowerPC Processor Board.</summary>
		/// <value>Size of the global RAM in [B].</value> 
		int IPmDS1005MemoryInfo.GlobalRAMSize
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005MemoryInfo)this).GlobalRAMSize);
					return m_STAInvoker.Call<int> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.GlobalRAMSize;
				}
			}
		}		
		/// <summary>Returns the capacity of the flash EPROM of the PowerPC Processor Board.</summary>
		/// <value>Size of the flash EPROM in [B].</value>
		int IPmDS1005MemoryInfo.FlashEPROMSize
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<int> method = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1005MemoryInfo)this).FlashEPROMSize);
					return m_STAInvoker.Call<int> ( method );
				}
				using (new AutomationFlag(true))
				{
					return this.FlashEPROMSize;
				}
			}
		}

		#endregion

		#region private implementation of the Memory Info
        /// <summary>Returns the capacity of the flash EPROM of the PowerPC Processor Board.</summary>
        /// <value>Size of the flash EPROM in [B].</value>
        public int FlashEPROMSize
		{
			get
			{
                // Throws before the hardware node is read when the board is not accessible.
                ThrowIfNotAccessible();

				// The node reports megabytes, and the result is in bytes. For example, 16 becomes
				// 16 × 1024 × 1024 = 16777216. The product is an int, so values of 2048 MB or more
				// do not fit.
				return (System.Convert.ToInt32(((IHardwareProperties)GetProcessorNode()).GetProperty("FlashEPROMSize").Value) *1024*1024);
			}
		}

        /// <summary>Returns the L2 cache memory (SRAM)
        /// capacity of the PowerPC Processor Board (DS1005).
        /// </summary>
        /// <value>Size of the L2 cache memory in [B].</value>
        public int L2CacheSize
        {
            get
            {
                // The same accessibility check applies before the cache size is read.
                ThrowIfNotAccessible();

                // The node reports kilobytes, and the result is in bytes. For example, 512 becomes
                // 524288.
                return (System.Convert.ToInt32(((IHardwareProperties)GetProcessorNode()).GetProperty("L2CacheSize").Value) * 1024);
            }
        }
		#endregion
	}
	#endregion
}
