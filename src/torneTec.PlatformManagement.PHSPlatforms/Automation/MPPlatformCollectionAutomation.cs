using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
	/// <summary>
	/// Automation class for an MP Platform Collection.
	/// </summary>
	[ComVisible(true)]
	[ComDefaultInterface(typeof(IPmPlatforms))]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class MPPlatformCollectionAutomation :
		TypedAutomationCollection<IPlatformObject, object>,
		IPmPlatforms
	{

		#region construction & destruction

		/// <summary>
		/// Initializes a new <see cref="MPPlatformCollectionAutomation"/> instance representing 
		/// an MP platform collection with the specified owner MP platform. 
		/// </summary>
		/// <param name="ownerPlatform">Platform owning this collection</param>
		public MPPlatformCollectionAutomation(IPlatformObject ownerPlatform)
			: base()
		{
			// ownerPlatform must implement IMPConfiguration; any other object leaves config null
			// and the next line throws a NullReferenceException.
			IMPConfiguration config = ownerPlatform as IMPConfiguration;
			// The predicate accepts every entry, so all platforms of the owner configuration are
			// added, once, when this object is constructed.
			base.AddRange(config.Platforms.FindAll(delegate (IPlatformObject x) { return true; }));

			// The CurrentObjectGetter delegate is asked to get a concrete object for 
			// a given IPlatformObject. This means that the user is able to safely 
			// invoke all methods of the concrete platform object using this IPlatformObject.
			this.CurrentObjectGetter =
				delegate (IPlatformObject currentObj)
				{
					// Entries that do not implement IFacadeFactory produce null instead of a
					// facade object.
					IFacadeFactory platformObject = currentObj as IFacadeFactory;
					if (platformObject != null)
					{
						return platformObject.NewFacade(null);
					}
					return null;
				};

			// The MatchSpecificCriteria delegate is used when a search is performed in this collection.
			// This delegate checks if the given IPlatformObject should be included in the collection of 
			// results using the specified criteria (eg: string comparison).
			this.MatchSpecificCriteria =
				delegate (IPlatformObject currentObj, object criteria)
				{
					// our criteria is a string. Check both platform identifier and name if it "equals" 
					// the specified criteria.
					if (criteria.GetType() == typeof(string))
					{
						// A string criteria matches if it equals either the platform identifier or
						// the PoName, ignoring case under the invariant culture. Criteria of any
						// other exact type never match, and a null criteria throws at GetType.
						IPlatformInformation platformInformation = currentObj as IPlatformInformation;
						if (platformInformation != null)
						{
							// The identifier is checked first. Platforms that do not implement
							// IPlatformInformation can still match through the PoName test below.
							if (((string)platformInformation.GetPlatformInformation(PlatformInformation.Identifier)).Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase) == true)
							{
								return true;
							}
						}

						if (currentObj.PoName.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase) == true)
						{
							return true;
						}
					}

					// default: no match
					return false;
				};
		}

		#endregion

		#region public interface

		/// <summary>
		/// Each member of IPmPlatforms follows one pattern. If m_STAInvoker reports that a thread
		/// switch is needed, the same member is called again through the invoker and its result is
		/// returned. Otherwise the work runs inside an AutomationFlag scope, which the using block
		/// disposes even when an exception is thrown.
		/// </summary>
		int IPmPlatforms.Count
		{
			get {
				if (m_STAInvoker.InvokeRequired)
				{
					// The lambda reads this same property again, this time on the invoker's
					// thread.
					STAInvoker.STACallWrapper<int> staMethod = new STAInvoker.STACallWrapper<int>(() => ((IPmPlatforms)this).Count);
					return m_STAInvoker.Call(staMethod);
				}
				using (new AutomationFlag(true))
				{
					return base.Count;
				}
			}
		}

		/// <summary>
		/// The enumerator is created inside the flag scope, but the caller steps through it after
		/// the scope has been disposed.
		/// </summary>
		System.Collections.IEnumerator IPmPlatforms.GetEnumerator()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<System.Collections.IEnumerator> staMethod = new STAInvoker.STACallWrapper<System.Collections.IEnumerator>(((IPmPlatforms)this).GetEnumerator);
				return m_STAInvoker.Call(staMethod);
			}
			using (new AutomationFlag(true))
			{
				return base.GetEnumerator();
			}
		}

		/// <summary>
		/// Remove and Rename return nothing, so the local work sits in an else branch. This keeps
		/// it from running a second time after the marshalled call returns.
		/// </summary>
		void IPmPlatforms.Remove(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<object> staMethod = new STAInvoker.STACallWrapperVoid<object>(((IPmPlatforms)this).Remove);
				m_STAInvoker.Call(staMethod, Index);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					// This collection's methods are in principle not allowed to be called from within
					// a project's TargetConfigure procedure. Usually this is checked within some 
					// member of an PlatformCollection class. However, since MP platforms don't have such a class
					// the test must be done here in the automation object itself.
					object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
					// The AppDomain entry blocks the call only when it is a two-element array
					// whose first item is false and whose second item is a string, for example {
					// false, "text" }. That string becomes the message of the
					// InvalidOperationException. A missing entry, a different shape, true, or a
					// non-string message all let the call continue.
					if (result != null)
					{
						if ((result.Length == 2) && (result[0] is bool))
						{
							if (((bool)result[0]) == false)
							{
								string errorMessage = result[1] as string;
								if (errorMessage != null)
								{
									throw new System.InvalidOperationException(errorMessage);
								}
							}
						}
					}
					// This calls the public Remove below, which always throws
					// NotSupportedException. The check above therefore only decides which
					// exception a caller sees.
					Remove(Index);
				}
			}
		}

		/// <summary>
		/// Unlike Remove, this member returns a value, so the early return already keeps the local
		/// work from running twice.
		/// </summary>
		bool IPmPlatforms.RemoveAll()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<bool> staMethod = new STAInvoker.STACallWrapper<bool>(((IPmPlatforms)this).RemoveAll);
				return m_STAInvoker.Call(staMethod);
			}
			using (new AutomationFlag(true))
			{
				{
					// This collection's methods are in principle not allowed to be called from within
					// a project's TargetConfigure procedure. Usually this is checked within some 
					// member of an PlatformCollection class. However, since MP platforms don't have such a class
					// the test must be done here in the automation object itself.
					object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
					if (result != null)
					{
						if ((result.Length == 2) && (result[0] is bool))
						{
							if (((bool)result[0]) == false)
							{
								string errorMessage = result[1] as string;
								if (errorMessage != null)
								{
									throw new System.InvalidOperationException(errorMessage);
								}
							}
						}
					}
				}
				// Calls the public RemoveAll, which always throws NotSupportedException.
				return RemoveAll();
			}
		}

		/// <summary>
		/// The same configuration check is repeated here. Each modifying member tests the AppDomain
		/// entry itself before calling its unsupported public counterpart.
		/// </summary>
		object IPmPlatforms.Add(PlatformType PlatformType)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<object, PlatformType> staMethod = new STAInvoker.STACallWrapper<object, PlatformType>(((IPmPlatforms)this).Add);
				return m_STAInvoker.Call(staMethod, PlatformType);
			}
			using (new AutomationFlag(true))
			{
				// This collection's methods are in principle not allowed to be called from within
				// a project's TargetConfigure procedure. Usually this is checked within some 
				// member of an PlatformCollection class. However, since MP platforms don't have such a class
				// the test must be done here in the automation object itself.
				object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
				if (result != null)
				{
					if ((result.Length == 2) && (result[0] is bool))
					{
						if (((bool)result[0]) == false)
						{
							string errorMessage = result[1] as string;
							if (errorMessage != null)
							{
								throw new System.InvalidOperationException(errorMessage);
							}
						}
					}
				}
				// Calls the public Add, which always throws NotSupportedException.
				return Add(PlatformType);
			}
		}

		object IPmPlatforms.AddWithCustomName(PlatformType PlatformType, string PlatformName)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<object, PlatformType, string> staMethod = new STAInvoker.STACallWrapper<object, PlatformType, string>(((IPmPlatforms)this).AddWithCustomName);
				return m_STAInvoker.Call(staMethod, PlatformType, PlatformName);
			}
			using (new AutomationFlag(true))
			{
				// This collection's methods are in principle not allowed to be called from within
				// a project's TargetConfigure procedure. Usually this is checked within some 
				// member of an PlatformCollection class. However, since MP platforms don't have such a class
				// the test must be done here in the automation object itself.
				object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
				if (result != null)
				{
					if ((result.Length == 2) && (result[0] is bool))
					{
						if (((bool)result[0]) == false)
						{
							string errorMessage = result[1] as string;
							if (errorMessage != null)
							{
								throw new System.InvalidOperationException(errorMessage);
							}
						}
					}
				}
				return AddWithCustomName(PlatformType, PlatformName);
			}
		}

		/// <summary>
		/// Read-only members such as Item, Contains and Count skip the configuration check and go
		/// straight to the base collection.
		/// </summary>
		object IPmPlatforms.Item(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<object, object> staMethod = new STAInvoker.STACallWrapper<object, object>(((IPmPlatforms)this).Item);
				return m_STAInvoker.Call(staMethod, Index);
			}
			using (new AutomationFlag(true))
			{
				return base.Item(Index);
			}
		}

		bool IPmPlatforms.Contains(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<bool, object> staMethod = new STAInvoker.STACallWrapper<bool, object>(((IPmPlatforms)this).Contains);
				return m_STAInvoker.Call(staMethod, Index);
			}
			using (new AutomationFlag(true))
			{
				return base.Contains(Index);
			}
		}

		/// <summary>
		/// As with the other adding members, a permitted call still ends in NotSupportedException.
		/// </summary>
		bool IPmPlatforms.AddProjectPlatform(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<bool, object> staMethod = new STAInvoker.STACallWrapper<bool, object>(((IPmPlatforms)this).AddProjectPlatform);
				return m_STAInvoker.Call(staMethod, Index);
			}
			using (new AutomationFlag(true))
			{
				// This collection's methods are in principle not allowed to be called from within
				// a project's TargetConfigure procedure. Usually this is checked within some 
				// member of an PlatformCollection class. However, since MP platforms don't have such a class
				// the test must be done here in the automation object itself.
				object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
				if (result != null)
				{
					if ((result.Length == 2) && (result[0] is bool))
					{
						if (((bool)result[0]) == false)
						{
							string errorMessage = result[1] as string;
							if (errorMessage != null)
							{
								throw new System.InvalidOperationException(errorMessage);
							}
						}
					}
				}
				return AddProjectPlatform(Index);
			}
		}

		bool IPmPlatforms.AddExistingPlatform(object Index)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<bool, object> staMethod = new STAInvoker.STACallWrapper<bool, object>(((IPmPlatforms)this).AddExistingPlatform);
				return m_STAInvoker.Call(staMethod, Index);
			}
			using (new AutomationFlag(true))
			{
				// This collection's methods are in principle not allowed to be called from within
				// a project's TargetConfigure procedure. Usually this is checked within some 
				// member of an PlatformCollection class. However, since MP platforms don't have such a class
				// the test must be done here in the automation object itself.
				object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
				if (result != null)
				{
					if ((result.Length == 2) && (result[0] is bool))
					{
						if (((bool)result[0]) == false)
						{
							string errorMessage = result[1] as string;
							if (errorMessage != null)
							{
								throw new System.InvalidOperationException(errorMessage);
							}
						}
					}
				}
				return AddExistingPlatform(Index);
			}
		}

		bool IPmPlatforms.AddExistingWithCustomName(object Index, string PlatformName)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<bool, object, string> staMethod = new STAInvoker.STACallWrapper<bool, object, string>(((IPmPlatforms)this).AddExistingWithCustomName);
				return m_STAInvoker.Call(staMethod, Index, PlatformName);
			}
			using (new AutomationFlag(true))
			{
				// This collection's methods are in principle not allowed to be called from within
				// a project's TargetConfigure procedure. Usually this is checked within some 
				// member of an PlatformCollection class. However, since MP platforms don't have such a class
				// the test must be done here in the automation object itself.
				object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
				if (result != null)
				{
					if ((result.Length == 2) && (result[0] is bool))
					{
						if (((bool)result[0]) == false)
						{
							string errorMessage = result[1] as string;
							if (errorMessage != null)
							{
								throw new System.InvalidOperationException(errorMessage);
							}
						}
					}
				}
				return AddExistingWithCustomName(Index, PlatformName);
			}
		}

		/// <summary>
		/// The local work sits in an else branch for the same reason as in Remove.
		/// </summary>
		void IPmPlatforms.Rename(object Index, string NewPlatformName)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<object, string> staMethod = new STAInvoker.STACallWrapperVoid<object, string>(((IPmPlatforms)this).Rename);
				m_STAInvoker.Call(staMethod, Index, NewPlatformName);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					// This collection's methods are in principle not allowed to be called from within
					// a project's TargetConfigure procedure. Usually this is checked within some 
					// member of an PlatformCollection class. However, since MP platforms don't have such a class
					// the test must be done here in the automation object itself.
					object[] result = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
					if (result != null)
					{
						if ((result.Length == 2) && (result[0] is bool))
						{
							if (((bool)result[0]) == false)
							{
								string errorMessage = result[1] as string;
								if (errorMessage != null)
								{
									throw new System.InvalidOperationException(errorMessage);
								}
							}
						}
					}
					Rename(Index, NewPlatformName);
				}
			}
		}

		#endregion

		#region unsupported operations

		/// <summary>
		/// Adding platforms is not supported for MP platform collections.
		/// </summary>
		public object Add(PlatformType PlatformType)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Adding existing platforms is not supported for MP platform collections.
		/// </summary>
		public bool AddExistingPlatform(object Index)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Adding existing platforms is not supported for MP platform collections.
		/// </summary>
		public bool AddExistingWithCustomName(object Index, string PlatformName)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Adding project platforms is not supported for MP platform collections.
		/// </summary>
		public bool AddProjectPlatform(object Index)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Adding platforms is not supported for MP platform collections.
		/// </summary>
		public object AddWithCustomName(PlatformType PlatformType, string PlatformName)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Removing platforms is not supported for MP platform collections.
		/// </summary>
		public void Remove(object Index)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Removing platforms is not supported for MP platform collections.
		/// </summary>
		public bool RemoveAll()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Renaming platforms is not supported for MP platform collections.
		/// </summary>
		public void Rename(object Index, string NewPlatformName)
		{
			throw new System.NotSupportedException();
		}

		#endregion

		#region private members

		/// <summary>
		/// Each collection instance owns its own invoker. Every member of IPmPlatforms asks it
		/// whether the call must be marshalled to another thread.
		/// </summary>
		STAInvoker m_STAInvoker = new STAInvoker();

		#endregion
	}
}
