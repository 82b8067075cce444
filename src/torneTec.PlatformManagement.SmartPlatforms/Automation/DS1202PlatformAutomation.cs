/*
 * Exposes a DS1202 platform to COM automation through explicit IPmRegisteredDS1202Platform
 * members. Each member first asks the per-instance STAInvoker whether InvokeRequired is true; if
 * so, it wraps a delegate that re-enters the same interface member and hands it to the invoker's
 * Call. Otherwise it does the work inside an AutomationFlag(true) scope, delegating to a base
 * member or to this class's public Properties and ProcessingUnits. The constructor fixes the
 * processing-units collection and the hardware node that later Properties reads wrap.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
	using torneTec.Common.Automation;
	using torneTec.InterfaceDefinitions.PlatformManagement;
	using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
	using torneTec.PlatformManagement.Automation;
	using torneTec.PlatformManagement.PlatformObjects;
	using torneTec.PlatformManagement.PlatformObjects.Automation;
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Represents a DS1202 platform.
	/// </summary>
	[ComVisible(true)]
	[ComDefaultInterface(typeof(IPmRegisteredDS1202Platform))]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DS1202PlatformAutomation : HybridPlatformBaseAutomation, IPmRegisteredDS1202Platform
	{
		/// <summary>
		/// First hardware node of type "ProcessorBoard" found at construction. It stays null when
		/// FindNodes returns null or no such node exists.
		/// </summary>
		IHardwareNode node;
		/// <summary>
		/// Each instance owns its invoker, and every interface member consults this same object.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();

		string IPmRegisteredDS1202Platform.DisplayName
		{
			get
			{
				// InvokeRequired picks one of two paths: delegate to the invoker, or compute the
				// value here under the automation flag.
				if (this.m_STAInvoker.InvokeRequired)
				{
					// The lambda casts to the interface, so the invoker re-enters this explicit
					// implementation and not the base DisplayName. The same check then runs again
					// inside it.
					STAInvoker.STACallWrapper<System.String> method = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredDS1202Platform)this).DisplayName);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					// The using block disposes the flag when the return leaves the block,
					// including when an exception is thrown.
					using (new AutomationFlag(true))
					{
						return base.DisplayName;
					}
				}
			}
		}

		IPmIOPlatforms IPmRegisteredDS1202Platform.IOPlatforms
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmIOPlatforms> method = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmRegisteredDS1202Platform)this).IOPlatforms);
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

		bool IPmRegisteredDS1202Platform.IsAssignable
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<bool> method = new STAInvoker.STACallWrapper<bool>(() => ((IPmRegisteredDS1202Platform)this).IsAssignable);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.IsAssignable;
					}
				}
			}
		}

		IPmPlatformsCollection IPmRegisteredDS1202Platform.ProcessingUnits
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmPlatformsCollection> method = new STAInvoker.STACallWrapper<IPmPlatformsCollection>(() => ((IPmRegisteredDS1202Platform)this).ProcessingUnits);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						// this.ProcessingUnits resolves to the public auto-property set in the
						// constructor, not to the explicit interface member, so this call does not
						// recurse.
						return this.ProcessingUnits;
					}
				}
			}
		}

		IPmProperties IPmRegisteredDS1202Platform.Properties
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmProperties> method = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmRegisteredDS1202Platform)this).Properties);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						// Uses the public Properties getter below, so each read returns a fresh
						// collection built around the stored node.
						return this.Properties;
					}
				}
			}
		}

		IPmRealTimeApplications IPmRegisteredDS1202Platform.RealTimeApplications
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmRealTimeApplications> method = new STAInvoker.STACallWrapper<IPmRealTimeApplications>(() => ((IPmRegisteredDS1202Platform)this).RealTimeApplications);
					return this.m_STAInvoker.Call(method);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.RealTimeApplications;
					}
				}
			}
		}

		PlatformType IPmRegisteredDS1202Platform.Type
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> method = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmRegisteredDS1202Platform)this).Type);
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

		string IPmRegisteredDS1202Platform.UniqueName
		{
			get
			{
				if (this.m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> method = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredDS1202Platform)this).UniqueName);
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

		void IPmRegisteredDS1202Platform.ClearCompleteFlash()
		{
			if (this.m_STAInvoker.InvokeRequired)
			{
				// A method-group delegate of the interface method goes to the invoker. No value
				// comes back, so Call is used only for its side effect.
				STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IPmRegisteredDS1202Platform)this).ClearCompleteFlash);
				this.m_STAInvoker.Call(method);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					// An explicit interface implementation cannot be called by its simple name, so
					// this binds to the ClearCompleteFlash member available on the class and its
					// base.
					this.ClearCompleteFlash();
				}
			}
		}

		void IPmRegisteredDS1202Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
		{
			if (this.m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<string> method = new STAInvoker.STACallWrapperVoid<string>(((IPmRegisteredDS1202Platform)this).LoadRealTimeApplicationToFlash);
				// The path is passed to Call separately rather than captured, and the invoker
				// supplies it to the re-entered method.
				this.m_STAInvoker.Call(method, ApplicationFullPath);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					this.LoadRealTimeApplicationToFlash(ApplicationFullPath);
				}
			}
		}

		void IPmRegisteredDS1202Platform.LoadRealtimeApplication(string ApplicationFullPath)
		{
			if (this.m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<string> method = new STAInvoker.STACallWrapperVoid<string>(((IPmRegisteredDS1202Platform)this).LoadRealtimeApplication);
				this.m_STAInvoker.Call(method, ApplicationFullPath);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					this.LoadRealtimeApplication(ApplicationFullPath);
				}
			}
		}

		void IPmRegisteredDS1202Platform.LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
		{
			if (this.m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior> method = new STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior>(((IPmRegisteredDS1202Platform)this).LoadRealtimeApplicationControlled);
				// The four arguments go to Call in the same order as the delegate's type
				// parameters: string, bool, bool, ReducedCompatibilityBehavior.
				this.m_STAInvoker.Call(method, ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					// Forwards every flag unchanged to the class-level overload, which decides how
					// conflicts, starting and compatibility are handled.
					this.LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
				}
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DS1202PlatformAutomation"/> class.
		/// </summary>
		/// <param name="platformObject">The platform object.</param>
		public DS1202PlatformAutomation(IPlatformObject platformObject)
			: base(platformObject)
		{
			// The collection is created once from the platform object and never replaced, because
			// its setter is private.
			this.ProcessingUnits = new DS1202ProcessingUnitsCollection(platformObject);

			// The predicate compares HardwareType to "ProcessorBoard" with ordinary,
			// case-sensitive string equality.
			var nodes = (platformObject as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");

			if (nodes != null)
			{
				// The loop body runs at most once: it takes the first matching node and breaks, so
				// any later boards are ignored. With no matches, node is left unassigned.
				foreach (var node in nodes)
				{
					this.node = node;

					//only the first processor board is used
					break;
				}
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
				// Each read allocates a new collection around the node captured at construction.
				// Later changes to the hardware tree never switch it to another node.
				return new HardwareNodeBasedPropertiesCollection(this.node);
			}
		}


		/// <summary>
		/// Gets a PROCESSINGUNITS collection, which contains all processing units of the platform.
		/// </summary>
		/// <value>A <see cref="IPmPlatformsCollection"/> object, which represents the processing units of the platform.</value>
		public IPmPlatformsCollection ProcessingUnits { get; private set; }
	}
}
