namespace torneTec.PlatformManagement.Automation
{
	using System;
	using System.Threading;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	using torneTec.PlatformManagement.Automation.COMEvents;

	/// <summary>
	/// Exposes the events of the IPmPlatformManagementEvents connection point of a COM source object
	/// as managed events.
	/// </summary>
	internal sealed class IPmPlatformManagementEvents_EventProvider : IPmPlatformManagementEvents, IDisposable
	{
		/// <summary>
		/// One sink helper per subscription, shared by all fourteen events; null until the first
		/// subscription and again after the last one is removed.
		/// </summary>
		private ArrayList eventSinkHelpers;
		/// <summary>
		/// Found lazily by Init on the first subscription; while it is non-null, eventSinkHelpers
		/// is non-null too.
		/// </summary>
		private IConnectionPoint connectionPoint;
		private IConnectionPointContainer connectionPointContainer;


        /// <summary>
        /// The finalizer runs Cleanup so that sinks still advised when the object is collected are
        /// unadvised from the source.
        /// </summary>
        ~IPmPlatformManagementEvents_EventProvider()
		{
			Cleanup();
		}

		/// <summary>
		/// The cast throws InvalidCastException if src does not implement
		/// IConnectionPointContainer. No connection point is looked up here; that waits for the
		/// first subscription.
		/// </summary>
		public IPmPlatformManagementEvents_EventProvider(object src)
		{
			connectionPointContainer = (IConnectionPointContainer)src;
		}

		/// <summary>
		/// Unadvises all sinks and releases the connection point now. After that the finalizer has
		/// nothing left to do, so it is suppressed.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Shared by Dispose and the finalizer. Every remaining sink is unadvised by its cookie
		/// before the connection point is released, because Unadvise needs a live connection point.
		/// </summary>
		public void Cleanup()
		{
            // Uses the same lock as the event accessors, so no subscription can be added or
            // removed while the sinks are being unadvised.
            Monitor.Enter(this);
			// Any exception from Unadvise or ReleaseComObject is swallowed. One failure stops the
			// remaining unadvises, but it never escapes from Dispose or the finalizer.
			try
			{
				if (connectionPoint != null)
				{
					// A non-null connection point implies the list exists, because Init sets both
					// and the remove accessors clear both together.
					int eventSinkCount = eventSinkHelpers.Count;

					// first release all the sinks
					for (int i = 0; i < eventSinkCount; i++)
					{
						IPmPlatformManagementEvents_SinkHelper sinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

						// unadvise from the source
						connectionPoint.Unadvise(sinkHelper.Cookie);
					}

					// release the connection point...
					Marshal.ReleaseComObject(connectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{                
                Monitor.Exit(this);				
			}
		}

		/// <summary>
		/// Called only under the lock and only while connectionPoint is null. It asks the source
		/// for the outgoing interface identified by the GUID of IPmPlatformManagementEvents. If the
		/// source does not support it, the call throws, and the add that called it registers
		/// nothing.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp = null;

			// Get IConnectionPoint for our events
			Guid IID_Riid = typeof(COMEvents.IPmPlatformManagementEvents).GUID;
			// The out value arrives as an IConnectionPoint already, so the cast below does not
			// change its type.
			connectionPointContainer.FindConnectionPoint(ref IID_Riid, out tmp);
			connectionPoint = (IConnectionPoint)tmp;

			// each subscriber gets its own IPmPlatformManagementEvents_SinkHelper
			// that wraps the managed delegate.
			eventSinkHelpers = new ArrayList();
		}


		#region IPmPlatformManagementEvents Members

		/// <summary>
		/// Every add creates its own Advise connection, so n subscribers mean n separate callbacks
		/// from the COM source. Each helper carries only the delegate for this event.
		/// </summary>
		public event IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler InterfaceConnectionRefreshed
		{
			add
			{
                // Locks on this instance. The other accessors, Cleanup and any outside code that
                // locks this object all contend for the same monitor.
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

                    // create a new sink for this event subscriber
                    IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					// Advise comes before the delegate and the list entry are stored. If Advise
					// throws, nothing is recorded and the list stays as it was.
					connectionPoint.Advise(eventSinkHelper, out cookie);
					// The cookie is the only handle Unadvise accepts, so it must be kept with the
					// helper for the later remove.
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.InterfaceConnectionRefreshedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);
				}
			}

			// Removes at most one subscription per call, the first sink whose delegate for this
			// event equals value. A handler added twice needs two removes. Removing a handler that
			// was never added, or removing after the last subscriber is gone, does nothing.
			remove
			{
                Monitor.Enter(this);
				try
				{
					// Null when nothing is subscribed to any event, so there is nothing to
					// unadvise.
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						// The loop leaves right after a RemoveAt, so the count taken before the
						// removal never indexes past the shortened list.
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.InterfaceConnectionRefreshedDelegate != null &&
								eventSinkHelper.InterfaceConnectionRefreshedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								// The helper leaves the list before Unadvise. If Unadvise throws,
								// the entry is already gone and the exception reaches the caller.
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									// The count covers the sinks of all events. It equals 1 only
									// when this was the last subscription of any kind. After the
									// release, the next add runs Init again and finds a new
									// connection point. Example: two subscribers to PlatformAdded
									// and one to PlatformConnected give a count of 3, so removing
									// one keeps the connection point.
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same add and remove pattern as InterfaceConnectionRefreshed. Only the delegate slot set
		/// on the helper differs.
		/// </summary>
		public event IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler InterfaceConnectionRefreshing
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					// The delegate is stored only after Advise succeeds.
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.InterfaceConnectionRefreshingDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);		
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.InterfaceConnectionRefreshingDelegate != null &&
								eventSinkHelper.InterfaceConnectionRefreshingDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);			
				}
			}
		}
		
		/// <summary>
		/// Same pattern. Each subscriber gets its own advised sink, found again on removal by
		/// delegate equality.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformAdded_EventHandler PlatformAdded
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformAddedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformAddedDelegate != null &&
								eventSinkHelper.PlatformAddedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern. The last removal across all events releases the connection point.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformConnected_EventHandler PlatformConnected
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformConnectedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformConnectedDelegate != null &&
								eventSinkHelper.PlatformConnectedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);			
				}
			}
		}
		
		/// <summary>
		/// Same pattern. Matching uses Delegate.Equals, so an equal delegate built for the same
		/// target and method removes the subscription.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformDisconnected_EventHandler PlatformDisconnected
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformDisconnectedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformDisconnectedDelegate != null &&
								eventSinkHelper.PlatformDisconnectedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformPlugged_EventHandler PlatformPlugged
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformPluggedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformPluggedDelegate != null &&
								eventSinkHelper.PlatformPluggedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformRemoving_EventHandler PlatformRemoving
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformRemovingDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformRemovingDelegate != null &&
								eventSinkHelper.PlatformRemovingDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);		
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler PlatformSearchFinished
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformSearchFinishedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformSearchFinishedDelegate != null &&
								eventSinkHelper.PlatformSearchFinishedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_PlatformUnplugged_EventHandler PlatformUnplugged
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.PlatformUnpluggedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.PlatformUnpluggedDelegate != null &&
								eventSinkHelper.PlatformUnpluggedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler RealTimeApplicationLoaded
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.RealTimeApplicationLoadedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.RealTimeApplicationLoadedDelegate != null &&
								eventSinkHelper.RealTimeApplicationLoadedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);			
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler RealTimeApplicationPaused
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.RealTimeApplicationPausedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.RealTimeApplicationPausedDelegate != null &&
								eventSinkHelper.RealTimeApplicationPausedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);						
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler RealTimeApplicationStarted
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.RealTimeApplicationStartedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.RealTimeApplicationStartedDelegate != null &&
								eventSinkHelper.RealTimeApplicationStartedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);				
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler RealTimeApplicationStopped
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.RealTimeApplicationStoppedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);						
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.RealTimeApplicationStoppedDelegate != null &&
								eventSinkHelper.RealTimeApplicationStoppedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other events.
		/// </summary>
		public event IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler RealTimeApplicationUnloaded
		{
			add
			{
                Monitor.Enter(this);
				try
				{
					// initialize event support variables
					if (connectionPoint == null)
						Init();

					// create a new sink for this event subscriber
					IPmPlatformManagementEvents_SinkHelper eventSinkHelper = new IPmPlatformManagementEvents_SinkHelper();

					// register the wrapper sink with the connection point
					int cookie = 0;
					connectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.Cookie = cookie;
					eventSinkHelper.RealTimeApplicationUnloadedDelegate = value;
					eventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}

			remove
			{
                Monitor.Enter(this);
				try
				{
					if (eventSinkHelpers != null)
					{
						// search the list for sinks listening to this event
						int eventSinkCount = eventSinkHelpers.Count;
						for (int i = 0; i < eventSinkCount; i++)
						{
							IPmPlatformManagementEvents_SinkHelper eventSinkHelper = (IPmPlatformManagementEvents_SinkHelper)eventSinkHelpers[i];

							// find the sink with matching delegate
							if (eventSinkHelper.RealTimeApplicationUnloadedDelegate != null &&
								eventSinkHelper.RealTimeApplicationUnloadedDelegate.Equals(value))
							{
								// remove this sink from our connection point
								eventSinkHelpers.RemoveAt(i);
								connectionPoint.Unadvise(eventSinkHelper.Cookie);

								// release and zero connection point (if last listener) 
								if (eventSinkCount == 1)
								{
									Marshal.ReleaseComObject(connectionPoint);
									connectionPoint = null;
									eventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
                    Monitor.Exit(this);					
				}
			}
		}

		#endregion
    }
}
