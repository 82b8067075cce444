/*
 * Collects platform messages from DS1401-family boards through Clib access. It keeps one shared
 * access object for bus platforms and one for network platforms. Each is created on the first poll
 * that has platforms of that kind. It is disposed when the timer is cleaned up, after a full
 * collection, or once no subscribed platforms remain. Subscribing builds a MessageModuleHelper per
 * platform that does the reading, and adaptor state changes, suspend and resume only switch its
 * Enabled flag. A separate path serves one suspended platform on demand, while _clibSync
 * serializes creation, use and disposal of the two shared objects.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using torneTec.Common.Foundation.BasicDataStructureInterfaces.TypeFactories;
using torneTec.Common.ClibAccessWrapper;


namespace torneTec.PlatformManagement.MessageHandling
{
  [MessageAdaptorDecoratorAttribute(MessagePlatformInfo.ClibPlatformInfo)]
  public class ClibMessageAdaptor : MessageAdaptorBase, IObjectFactory, IClibMessageAdaptor
	{
		/// <summary>
		/// Builds the bus and network access objects; the constructor falls back to
		/// DsCClibAccessWrapperFactory when given null.
		/// </summary>
		private IClibAccessWrapperFactory _clibAccessFactory;

		/// <summary>
		/// Shared access for platforms whose InterfaceTypeInfo is "bus"; null until a poll needs it
		/// and again after DestroyClibAccess, always read and written under _clibSync.
		/// </summary>
		private IClibAccessManagement _clibAccessBus;

		/// <summary>
		/// Shared access for "net" platforms, with the same lifetime and locking as _clibAccessBus.
		/// </summary>
		private IClibAccessManagement _clibAccessNet;

		/// <summary>
		/// Passed to Initialize of each shared access object and to each temporary
		/// ClibAccessHelper.
		/// </summary>
		private string _applicationName = "";

		private object _clibSync = new object();

		/// <summary>
		/// Gets the platform family:
		/// - DS1401
		/// - SCALEXIO
		/// - VEOS
		/// - UNKOWN
		/// </summary>
		public override PlatformFamily Family
		{
			get
			{
				return PlatformFamily.DS1401;
			}
		}


		public ClibMessageAdaptor() : this(null)
		{
		}

		public ClibMessageAdaptor(IClibAccessWrapperFactory clibAccessFactory)
		{
			if (clibAccessFactory == null)
			{
				_clibAccessFactory = new DsCClibAccessWrapperFactory();
			}
			else
			{
				_clibAccessFactory = clibAccessFactory;
			}
			Name = "Clib Message Adaptor";
			// this interval is deprecated - use the polling interval of the MAC instead
			Configuration.PollingInterval = 2500;

			// The D4 format pads the process id to at least four digits: id 42 gives "0042MSG",
			// while 123456 gives "123456MSG" untruncated.
			_applicationName = $"{Process.GetCurrentProcess().Id:D4}MSG";
			// The handler keeps every observed helper's Enabled flag in step with the adaptor
			// state.
			StateChanged += ClibMessageAdaptor_StateChanged;
		}

		private void ClibMessageAdaptor_StateChanged(object sender, AdaptorStateEventArgs e)
		{
			// Entering Undefined or Initial disables all observed helpers, and only a move from
			// Undefined or Initial to Running enables them again; any other transition leaves the
			// flags as they are.
			if (e.NewState == MessageAdaptorState.Undefined 
				|| e.NewState == MessageAdaptorState.Initial)
			{
        lock (this._observedPlatforms)
        {
          this._observedPlatforms.ForEach(x => (x.Item2.Item2 as MessageModuleHelper).Enabled = false);
        }
      }
			else if ((e.OldState == MessageAdaptorState.Undefined
				  || e.OldState == MessageAdaptorState.Initial)
				&& e.NewState == MessageAdaptorState.Running)
			{
        lock (this._observedPlatforms)
        {
          this._observedPlatforms.ForEach(x => (x.Item2.Item2 as MessageModuleHelper).Enabled = true);
        }
      }
    }

		/// <summary>
		/// Returns null if the factory returns null. A ClibAccessException from Create or
		/// Initialize is rethrown as MessageDispatcherException carrying the DSP error code.
		/// </summary>
		private IClibAccessManagement CreateClibAccessManagement(ConnectionType connectionType)
		{
			IClibAccessManagement result = null;
			try
			{
				result = _clibAccessFactory.Create();
				if (result != null)
				{
					try
					{
						result.Initialize(_applicationName, connectionType);
					}
					catch (ClibAccessException ex)
					{
						// The object that failed Initialize is disposed before it is dropped, so
						// its Clib resources are not left held.
						if (result is IDisposable disposable)
						{
							disposable.Dispose();
						}
						result = null;
						var msg = $"Clib error {ex.DspErrorCode} occured in module {nameof(ClibMessageAdaptor)} while initializing ClibAccessManagement wrapper";
						throw new MessageDispatcherException(msg, ex);
					}
				}
			}
			catch (ClibAccessException ex)
			{
				var msg = $"Clib error {ex.DspErrorCode} occured in module {nameof(ClibMessageAdaptor)} while creating ClibAccessManagement wrapper";
				throw new MessageDispatcherException(msg, ex);
			}
			return result;
		}

    /// <summary>
    /// Stopping the polling timer also releases both shared access objects.
    /// </summary>
    protected override void CleanUpTimer(Task timerTask)
    {
      base.CleanUpTimer(timerTask);
			DestroyClibAccess();
    }

		private void DestroyClibAccess()
		{
      lock (this._clibSync)
      {
				// Both fields are nulled under the lock before disposing, so the next poll sees
				// null and creates fresh objects instead of reusing disposed ones.
				var clibBusDisposable = this._clibAccessBus as IDisposable;
				this._clibAccessBus=null;
        var clibNetDisposable = this._clibAccessNet as IDisposable;
        this._clibAccessNet = null;
        if (clibBusDisposable != null)
				{
					clibBusDisposable.Dispose();
				}
				if (clibNetDisposable != null)
				{
					clibNetDisposable.Dispose();
				}
			}
    }


		/// <summary>
		/// Once a full collection has run, the handles are released, so the next poll recreates
		/// them.
		/// </summary>
		public override void CollectMessages(ref IList<IPlatformMessage> messageBuffer)
		{
			base.CollectMessages(ref messageBuffer);

			// clean up all handles
			DestroyClibAccess();
		}

		/// <summary>
		/// Bus and net run in separate try blocks, so a failure for one kind becomes a single
		/// errorBuffer entry and the other kind is still polled. Platforms whose InterfaceTypeInfo
		/// is neither "bus" nor "net" are not polled here.
		/// </summary>
		protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer)
		{
      IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> platforms = GetSubscribedPlatforms();

			#region Bus handling
			try
			{
				// Copying into a list runs the filter once, so Any and the loop see the same
				// snapshot.
				IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> busPlatforms = new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>(platforms.Where(x => string.Equals(x.Item2.Item1.InterfaceTypeInfo, "bus", StringComparison.CurrentCultureIgnoreCase)));
				lock (_clibSync)
				{
					// Access is created only if none exists and at least one bus platform is
					// subscribed; with no bus platforms the loop below has nothing to visit.
					bool isCreate = _clibAccessBus == null && busPlatforms.Any();
					if (isCreate)
					{
						_clibAccessBus = CreateClibAccessManagement(ConnectionType.Bus);
					}
					// The access passed on may still be null when the factory returned null.
					CheckError(ref messageBuffer, ref errorBuffer, busPlatforms, _clibAccessBus);
				}
			}
			catch (Exception ex)
			{
				errorBuffer.Add(ex.Message);
			}
			#endregion

			#region Net handling
			try
			{
				IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> netPlatforms = new List<Pair<Guid, Pair<IMessagePlatformInfo, object>>>(platforms.Where(x => string.Equals(x.Item2.Item1.InterfaceTypeInfo, "net", StringComparison.CurrentCultureIgnoreCase)));
				lock (_clibSync)
				{
					bool isCreate = _clibAccessNet == null && netPlatforms.Any();
					if (isCreate)
					{
						_clibAccessNet = CreateClibAccessManagement(ConnectionType.Network);
					}
					CheckError(ref messageBuffer, ref errorBuffer, netPlatforms, _clibAccessNet);
				}
			}
			catch (Exception ex)
			{
				errorBuffer.Add(ex.Message);
			}
			#endregion
    }


    /// <summary>
    /// find the suitable message helper instance to be checked for messages
    /// </summary>
    private void CheckError(ref IList<IPlatformMessage> messageBuffer,
												ref IList<object> errorBuffer,
												IEnumerable<Pair<Guid, Pair<IMessagePlatformInfo, object>>> platforms,
												IClibAccessManagement clibAccess)
    {
			// Entries whose platform-specific object is not a MessageModuleHelper are skipped.
			foreach (var p in platforms)
			{
        MessageModuleHelper helper = p.Item2.Item2 as MessageModuleHelper;
        if (helper != null)
        {
					helper.CheckError(clibAccess,
            ref messageBuffer,
            ref errorBuffer);
				}
			}
		}



    /// <summary>
    /// Checks one suspended platform by id. It reuses the stored helper if there is one, otherwise
    /// it builds a temporary helper that is disposed right after the check. It does nothing if the
    /// id is not suspended or ConnectionInfo is not an integer.
    /// </summary>
    private void CheckError2(ref IList<IPlatformMessage> messageBuffer,
                            ref IList<object> errorBuffer,
                            Guid platformId,
                            IClibPlatformAccess platformAccess)
    {
      var found = GetSuspendedPlatforms().FirstOrDefault(x=>Equals(x.Item1,platformId));
      if (found!=null)
      {
        // Any value other than "net" (case-insensitive) counts as bus here, while subscribing
        // accepts only "bus" or "net".
        bool isPci = ! string.Equals(found.Item2.Item1.InterfaceTypeInfo, "net", StringComparison.InvariantCultureIgnoreCase);
        int boardIndex;
        if (int.TryParse(found.Item2.Item1.ConnectionInfo, out boardIndex))
        {
          var helper = found.Item2.Item2 as MessageModuleHelper;
          if (helper != null)
          {
              helper.CheckError2(ref platformAccess,
              ref messageBuffer,
              ref errorBuffer);
          }
          else
          {
            using (helper = new MessageModuleHelper(boardIndex, isPci ? ConnectionType.Bus : ConnectionType.Network, found.Item2.Item1))
            {
              helper.CheckError2(ref platformAccess,
              ref messageBuffer,
              ref errorBuffer);
            }
          }

        }
      }
    }

    protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer, Guid platformId, params object[] additionalInformation)
    {
      var externalInfo = additionalInformation != null ? new List<object>(additionalInformation) : new List<object>();
            
      var found = GetSuspendedPlatforms().FirstOrDefault(x => Equals(x.Item1, platformId));
      if (found != null)
      {
        IClibPlatformAccess platformAccess = null;
        if (externalInfo.Count > 0)
        {
          // Takes the first element that implements IClibPlatformAccess; other elements are
          // ignored.
          platformAccess = additionalInformation.FirstOrDefault(x => x is IClibPlatformAccess) as IClibPlatformAccess;
        }

        if (platformAccess != null)
        {
          this.CheckError2(ref messageBuffer, ref errorBuffer, platformId, platformAccess);
        }
        else
        {
          bool isPci = !string.Equals(found.Item2.Item1.InterfaceTypeInfo, "net", StringComparison.InvariantCultureIgnoreCase);
          int boardIndex;
          if (int.TryParse(found.Item2.Item1.ConnectionInfo, out boardIndex))
          {
            // With no caller-supplied access, a temporary ClibAccessHelper opens this board using
            // the adaptor as object factory and is disposed after the check.
            using (var platform = new ClibAccessHelper(boardIndex, isPci ? ConnectionType.Bus : ConnectionType.Network, this, this._applicationName))
            {
              this.CheckError2(ref messageBuffer, ref errorBuffer, platformId, platform.PlatformAccess);
            }
          }
        }
      }
      else /* not found - should not happen */
      {
        // This path serves only suspended platforms, so any other id throws.
        throw new UnknownPlatformException();
      }

    }

    /// <summary>
    /// Returns null unless ConnectionInfo parses as an int and InterfaceTypeInfo is "bus" or "net"
    /// in any case. For example, "0", "Net" and PlatformType "MABX" give a
    /// DS1401MessageModuleHelper for board 0 over Network.
    /// </summary>
    protected override object SubscribePlatformInternal(IMessagePlatformInfo info)
    {
      MessageModuleHelper result = null;

      int boardIndex;
      if (int.TryParse(info.ConnectionInfo, out boardIndex)
        && !string.IsNullOrEmpty(info.InterfaceTypeInfo))
      {
        if (info.InterfaceTypeInfo.ToLower().Equals("bus")
          || info.InterfaceTypeInfo.ToLower().Equals("net"))
        {
          ConnectionType conType = info.InterfaceTypeInfo.ToLower().Equals("bus") ? 
            ConnectionType.Bus : ConnectionType.Network;
          if (string.Equals(info.PlatformType,"ds1401",StringComparison.CurrentCultureIgnoreCase)
            || string.Equals(info.PlatformType,"mabx",StringComparison.CurrentCultureIgnoreCase))
          {
            // New helpers start disabled only while the adaptor state is Undefined.
            result = new DS1401MessageModuleHelper(boardIndex, conType, info)
            {
              Enabled = State == MessageAdaptorState.Undefined ? false : true
            };
          }
          else
          {
            result = new MessageModuleHelper(boardIndex, conType, info)
            {
              Enabled = State == MessageAdaptorState.Undefined ? false : true
            };
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Disposes the platform's helper, and once no subscribed platforms remain it releases the
    /// shared access objects too.
    /// </summary>
    protected override void UnsubscribePlatformInternal(object specificPlatformInfo)
    {
      var disposable = specificPlatformInfo as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }

      if (GetSubscribedPlatforms(true).Count()==0)
      {
        DestroyClibAccess();
      }
    }


    /// <summary>
    /// Suspending only disables the helper; false means the stored object was not a
    /// MessageModuleHelper.
    /// </summary>
    protected override bool SuspendPlatformInternal(Pair<Guid, Pair<IMessagePlatformInfo, object>> platform)
    {
      MessageModuleHelper helper = platform.Item2.Item2 as MessageModuleHelper;
      if (helper != null)
      {
        helper.Enabled = false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Resuming only re-enables the helper, with the same false result for non-helpers.
    /// </summary>
    protected override bool ResumePlatformInternal(Pair<Guid, Pair<IMessagePlatformInfo, object>> platform)
    {
      MessageModuleHelper helper = platform.Item2.Item2 as MessageModuleHelper;
      if (helper != null)
      {
        helper.Enabled = true;
        return true;
      }
      return false;
    }

    #region IObjectFactory

    public T Create<T>(string typeName, string assemblyName, bool throwOnError, params object[] ctorParams)
    {
      return Factory.CreateObjectFromAssembly<T>(typeName, assemblyName, throwOnError, ctorParams);
    }

    public T CreateFromQualifiedName<T>(string qualifiedName, bool throwOnError, params object[] ctorParams)
    {
      return Factory.CreateObjectQualified<T>(qualifiedName, throwOnError, ctorParams);
    }

    #endregion


    /// <summary>
    /// Searches observed platforms first, then suspended ones, locking each list separately; an
    /// unknown id does nothing.
    /// </summary>
    public void ResetMessageCounter(Guid platformId)
    {
      Pair<Guid, Pair<IMessagePlatformInfo, object>> tuple = null;
      lock (this._observedPlatforms)
      {
        tuple = this._observedPlatforms.FirstOrDefault(x => Equals(x.Item1, platformId));
      }
      if (tuple == null)
      {
        lock (this._suspendedPlatforms)
        {
          tuple = this._suspendedPlatforms.FirstOrDefault(x => Equals(x.Item1, platformId));
        }
      }

      if (tuple!=null)
      {
        MessageModuleHelper helper = tuple.Item2.Item2 as MessageModuleHelper;
        if (helper != null)
        {
          // Waits on polling through the base class, with 10000 as its argument, before raising
          // the flag that CheckError2 uses to zero ExceptionOffset.
          this.WaitUntilPollingIsFinished(10000);
          helper.ResetCounter = true;
        }
      }
    }
  }
}
