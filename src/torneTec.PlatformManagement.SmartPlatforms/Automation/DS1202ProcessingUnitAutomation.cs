namespace torneTec.PlatformManagement.Platforms.Automation
{
	using torneTec.Common.Automation;
	using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
	using torneTec.PlatformManagement.Automation;
	using torneTec.PlatformManagement.PlatformObjects;
	using torneTec.PlatformManagement.PlatformObjects.Automation;
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The automation object for the processor unit node.
	/// </summary>
	[ComVisible(true)]
	[ComDefaultInterface(typeof(IPmDS1202ProcessingUnit))]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DS1202ProcessingUnitAutomation : HybridProcessorBoardBase, IPmDS1202ProcessingUnit
	{
		/// <summary>
		/// Per-instance invoker that moves each interface call onto the single-threaded apartment
		/// thread before it touches the hardware data.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();


		IPmApplicationParts IPmDS1202ProcessingUnit.ApplicationParts
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmApplicationParts> method = new STAInvoker.STACallWrapper<IPmApplicationParts>(() => ((IPmDS1202ProcessingUnit)this).ApplicationParts);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.ApplicationParts;
					}
				}
			}
		}

		/// <summary>
		/// Returns the public BoardHardware, which checks accessibility first, so a marshalled read
		/// can throw on the apartment thread and that exception reaches the caller through the
		/// invoker.
		/// </summary>
		IPmDS1202HardwareInformation IPmDS1202ProcessingUnit.BoardHardware
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1202HardwareInformation> method = new STAInvoker.STACallWrapper<IPmDS1202HardwareInformation>(() => ((IPmDS1202ProcessingUnit)this).BoardHardware);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return this.BoardHardware;
					}
				}
			}
		}

		ConnectionState IPmDS1202ProcessingUnit.ConnectionState
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<ConnectionState> method = new STAInvoker.STACallWrapper<ConnectionState>(() => ((IPmDS1202ProcessingUnit)this).ConnectionState);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.ConnectionState;
					}
				}
			}
		}

		string IPmDS1202ProcessingUnit.DisplayName
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1202ProcessingUnit)this).DisplayName);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.DisplayName;
					}
				}
			}
		}

		IPmIOPlatforms IPmDS1202ProcessingUnit.IOPlatforms
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmIOPlatforms> method = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmDS1202ProcessingUnit)this).IOPlatforms);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.IOPlatforms;
					}
				}
			}
		}

		IPmDS1202IdentificationInformation IPmDS1202ProcessingUnit.Identification
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1202IdentificationInformation> method = new STAInvoker.STACallWrapper<IPmDS1202IdentificationInformation>(() => ((IPmDS1202ProcessingUnit)this).Identification);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						// Also goes through the public property, so the accessibility check runs
						// before the cached identification object is handed out.
						return this.Identification;
					}
				}
			}
		}

		IPmProperties IPmDS1202ProcessingUnit.Properties
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmProperties> method = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmDS1202ProcessingUnit)this).Properties);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return this.Properties;
					}
				}
			}
		}

		IPmDS1202SoftwareInformation IPmDS1202ProcessingUnit.Software
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1202SoftwareInformation> method = new STAInvoker.STACallWrapper<IPmDS1202SoftwareInformation>(() => ((IPmDS1202ProcessingUnit)this).Software);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return this.Software;
					}
				}
			}
		}

		PlatformType IPmDS1202ProcessingUnit.Type
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> method = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmDS1202ProcessingUnit)this).Type);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.Type;
					}
				}
			}
		}

		string IPmDS1202ProcessingUnit.UniqueName
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1202ProcessingUnit)this).UniqueName);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.UniqueName;
					}
				}
			}
		}


		/// <summary>
		/// These three objects are created once in the constructor and returned on every read, so
		/// callers share the same instances.
		/// </summary>
		DS1202SoftwareInformation software;
		DS1202HardwareInformation hardware;
		DS1202IdentificationInformation identification;
		/// <summary>
		/// Node taken once at construction; Properties fetches the current node through the
		/// stored getter instead.
		/// </summary>
		IHardwareNode node;


		/// <summary>
		/// Initializes a new instance of the <see cref="DS1202ProcessingUnitAutomation" /> class.
		/// </summary>
		/// <param name="hwNodeGetter">The method that is used to get the hardware node.</param>
		public DS1202ProcessingUnitAutomation(Func<IHardwareNode> hwNodeGetter)
			: base(hwNodeGetter)
		{
			// Each information object receives the getter itself rather than a node, so it can
			// fetch the node when it needs it.
			this.software = new DS1202SoftwareInformation(hwNodeGetter);
			this.hardware = new DS1202HardwareInformation(hwNodeGetter);
			this.identification = new DS1202IdentificationInformation(hwNodeGetter);

			// The getter is called once here, after the information objects are built; a null
			// result is stored unchanged.
			this.node = hwNodeGetter();
		}


		/// <summary>
		/// Gets the software information of this processing unit.
		/// </summary>
		/// <value>A <see cref="IPmDS1202SoftwareInformation" /> object, which represents the software properties of the processing unit.</value>
		public IPmDS1202SoftwareInformation Software
		{
			get
			{
				// Throws when the unit is not accessible, so software data is returned only while
				// access is allowed.
				this.ThrowIfNotAccessible();

				return this.software;
			}
		}


		/// <summary>
		/// Gets the hardware information of this processing unit.
		/// </summary>
		/// <value>A <see cref="IPmDS1202HardwareInformation" /> object, which represents the hardware properties of the processing unit.</value>
		public IPmDS1202HardwareInformation BoardHardware
		{
			get
			{
				this.ThrowIfNotAccessible();

				return this.hardware;
			}
		}


		/// <summary>
		/// Gets the identification information of this processing unit.
		/// </summary>
		/// <value>A <see cref="IPmDS1202IdentificationInformation" /> object, which represents the identification properties of the processing unit.</value>
		public IPmDS1202IdentificationInformation Identification
		{
			get
			{
				this.ThrowIfNotAccessible();

				return this.identification;
			}
		}


		/// <summary>
		/// Gets the properties of this platform.
		/// </summary>
		/// <returns>A <see cref="IPmProperties" /> object, which represents the properties of the platform.</returns>
		public IPmProperties Properties
		{
			get
			{
				// Like the other public properties, this read checks accessibility first and
				// wraps the current node in a new collection on every call.
				this.ThrowIfNotAccessible();

				return new HardwareNodeBasedPropertiesCollection(this.hwNodeGetter());	
			}
		}
	}
}
