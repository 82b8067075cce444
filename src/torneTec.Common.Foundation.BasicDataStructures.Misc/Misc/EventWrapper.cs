using System;
using System.Diagnostics;
using System.Threading;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public static class EventWrapperHelper
    {
        public static bool IgnoreAllEventHandlers;

        #region InvalidEventHandlerCounter
        public static long EventHandlerInvalidCounter = 0;
        public static TimeSpan EventHandlerGatherInvalidTimeSpan = new TimeSpan();
        public static TimeSpan EventHandlerRemoveInvalidTimeSpan = new TimeSpan();

        public static long EventHandlerRemoveInvalidCounter = 0;
        #endregion
    }

    /// <summary>
    /// As a struct this must live in a field and be used in place; a copy gets its own handler list
    /// and connection state.
    /// </summary>
    public struct EventWrapper<Sender, Arg>
    {
        /// <summary>
        /// If this is false, GetInvocationList is not generated.
        /// </summary>
        public static bool DoGetInvocationLists = false;

        #region ConnectFunctors
        /// <summary>
        /// Is called, when the first event handler is added.
        /// 
        /// The property has both set and get accessors.Using the set accessor, you can ensure
        /// that the functor may safely be changed at later times within all of the default Disconnect()... calls.
        /// </summary>
        public VoidFunctor<object> ConnectFunctor
        {
            // Assigning a functor connects at once when handlers already exist.
            get => m_ConnectFunctor;
            set
            {
                m_ConnectFunctor = value;
                EnsureConnected();
            }
        }

        private VoidFunctor<object> m_ConnectFunctor;
        /// <summary>
        /// Created on first use by GetInstanceLock, since a struct field has no initializer.
        /// </summary>
        private object m_LockObject;

        /// <summary>
        /// Is called, when the last event handler is removed.
        /// 
        /// The property has both set and get accessors. Using the set accessor, you can ensure
        /// that the functor may safely be changed at later times within all of the default Disconnect()... calls.
        /// </summary>
        public VoidFunctor<object> UnConnectFunctor { get; set; }

        /// <summary>
        /// Is called, when m_Event is zeroed after removal of an event handler.
        /// When this functor returns true, UnConnectFunctor is invoked
        /// 
        /// (if IsUnConnectNowFunctor is null, UnConnectFunctor is invoked right away)
        /// </summary>
        public Functor<object, bool> IsUnConnectNowFunctor { get; set; }

        public void ClearConnectionFunctors()
        {
            lock (GetInstanceLock())
            {
                // Disconnect runs first so the current UnConnectFunctor is still set when it is
                // called.
                Disconnect();
                m_ConnectFunctor = null;
                UnConnectFunctor = null;
                IsUnConnectNowFunctor = null;
            }
        }

        public void Disconnect()
        {
            lock(GetInstanceLock())
            {
                if (m_IsConnected)
                {
                    m_IsConnected = false;
                    var unconnectFunctor = UnConnectFunctor;
                    unconnectFunctor?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Set connect and unconnect functors at the same time.
        /// </summary>
        /// <param name="connectFunctor"></param>
        /// <param name="unconnectFunctor"></param>
        public void SetConnectFunctors(VoidFunctor<object> connectFunctor, VoidFunctor<object> unconnectFunctor)
        {
            lock (GetInstanceLock())
            {
                // Old functors are disconnected and cleared before the new ones go in, so the old
                // unconnect functor runs exactly once.
                ClearConnectionFunctors();
                m_ConnectFunctor = connectFunctor;
                UnConnectFunctor = unconnectFunctor;
                EnsureConnected();
            }
        }

        /// <summary>
        /// Add additional functors.
        /// </summary>
        /// <param name="connectFunctor"></param>
        /// <param name="unconnectFunctor"></param>
        public void AddConnectFunctors(VoidFunctor<object> connectFunctor, VoidFunctor<object> unconnectFunctor)
        {
            lock (GetInstanceLock())
            {
                // Disconnects with the old combined functors, then reconnects with the combined
                // ones, so added functors see a fresh connect.
                Disconnect();
                if (m_ConnectFunctor == null)
                {
                    m_ConnectFunctor = connectFunctor;
                }
                else
                {
                    m_ConnectFunctor += connectFunctor;
                }
                if (UnConnectFunctor == null)
                {
                    UnConnectFunctor = unconnectFunctor;
                }
                else
                {
                    UnConnectFunctor += unconnectFunctor;
                }
                EnsureConnected();
            }
        }
        #endregion

        #region Connection Debugging
        [Conditional("DEBUG")]
        private void StartConnecting()
        {
        }

        [Conditional("DEBUG")]
        private void StopConnecting()
        {
        }

        [Conditional("DEBUG")]
        private void CheckConnecting()
        {
        }
        #endregion

        private bool m_IsConnected;
        /// <summary>
        /// Is called by add() event handlers and after reconnect with modifyCoonection.
        /// If m_Event is != 0 and m_IsConnect is false, the connectFunctor is called.
        /// </summary>
        public void EnsureConnected()
        {
            lock (GetInstanceLock())
            {
                if (HasEventHandlers)
                {
                    // do connect if m_IsConnected is false
                    if (!m_IsConnected && (this.m_ConnectFunctor != null))
                    {
                        // Marked connected before the call so a re-entrant EnsureConnected on the
                        // same thread does not connect twice; reset if the functor throws.
                        m_IsConnected = true;
                        try
                        {
                            this.m_ConnectFunctor(this);
                            return;
                        }
                        catch
                        {
                            m_IsConnected = false;
                            throw;
                        }
                        finally
                        {
                        }
                    }
                    // With no connect functor the wrapper still counts as connected, so a later
                    // unconnect functor runs when the last handler leaves.
                    m_IsConnected = true;
                }
            }
        }

        /// <summary>
        /// Calls the delegates if the invUpdater is connected.
        /// </summary>
        /// <param name="confirmFunctor"></param>
        /// <param name="modifyFunctor"></param>
        public void ModifyConnection(Functor<bool> confirmFunctor, VoidFunctor modifyFunctor)
        {
            lock (GetInstanceLock())
            {
                // confirmFunctor is always evaluated, even when not connected.
                if (confirmFunctor() && m_IsConnected)
                {
                    modifyFunctor();
                }
            }
        }

        #region Event
        private LinkedList<VoidFunctor<Sender, Arg>> m_Event;

        public bool HasEventHandlers
        {
            get
            {
                // An empty list is represented by null, so the head being null means there are no
                // handlers.
                return m_Event != null;
            }
        }

        /// <summary>
        /// If this is set to true, all events are ignore, no matter what IgnoreEventHandlers is.
        /// </summary>
        public bool IgnoreEventHandlers
        {
            get
            {
                return EventWrapperHelper.IgnoreAllEventHandlers || ignoreEventHandlers;
            }

            set
            {
                ignoreEventHandlers = value;
            }
        }

        /// <summary>
        /// Set this to false, if no more events should be issued. Nothing is added or removed.
        /// </summary>
        private bool ignoreEventHandlers;

        private System.Collections.Generic.List<Delegate> GetInvocationList()
        {
            return null;
        }

        public event VoidFunctor<Sender, Arg> Event
        {
            add
            {
                // While ignoring, add and remove change nothing, so a handler added then may stay
                // subscribed after ignoring ends.
                if (IgnoreEventHandlers)
                {
                    return;
                }
                lock (GetInstanceLock())
                {
                    // New handlers go to the head, so they are raised before earlier ones.
                    m_Event = new LinkedList<VoidFunctor<Sender, Arg>>(value, m_Event);
                    EnsureConnected();
                    GetInvocationList();
                }
            }
            remove
            {
                if (IgnoreEventHandlers)
                {
                    return;
                }
                lock (GetInstanceLock())
                {
                    if (m_Event != null)
                    {
                        if (m_Event != null)
                        {
                            GetInvocationList();
                        }
                        // Removes at most one matching entry, so a handler added twice must be
                        // removed twice.
                        Containers.LinkedListHelper.RemoveFromThisList(ref m_Event,
                            storedHandler => (Delegate)storedHandler == (Delegate)value, 1);
                        if (m_Event != null)
                        {
                            GetInvocationList();
                        }
                        if (m_Event == null)
                        {
                            // no more event handlers
                            if (m_IsConnected)
                            {
                                // connected, so check for unconnect functor
                                if (IsUnConnectNowFunctor == null || IsUnConnectNowFunctor(this))
                                {
                                    // disconnect now
                                    m_IsConnected = false;
                                    if (UnConnectFunctor != null)
                                    {
                                        UnConnectFunctor(this);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compute the hash coode of a delegate. This considers both the delegate.Target hash code
        /// and the delegate.Method hash code. This avoids some hash equality collisions that
        /// result if a solely the object hash code is used 
        /// </summary>
        /// <param name="d">the delegate object</param>
        /// <returns>the delegate's hash code</returns>
        static int ComputeDelegateHashCode(Delegate d)
        {
            // Example: a static handler has no Target, so its hash is -31 plus the delegate's own
            // hash.
            return (d.Target?.GetHashCode() ?? -31) + d.GetHashCode();
        }

        private object GetInstanceLock()
        {
            return LazyInitializer.EnsureInitialized(ref m_LockObject);
        }

        public void RaiseEvent(Sender sender, Arg args)
        {
            LinkedList<VoidFunctor<Sender, Arg>> eventList;
            lock (GetInstanceLock())
            {
                // The list is read under the lock but raised outside it, so handlers may add or
                // remove handlers during a raise.
                eventList = m_Event;
            }
            if (eventList != null)
            {
                #region Release all invalid event handlers after an error
                long eventHandlerInvalidCounterLocal = 0;
                var swatchTestInvalid = new Stopwatch();
                Set<Delegate> invalidHandlers = null;
                foreach (var handler in Containers.LinkedListHelper.GetEnumerable(eventList))
                {
                    try
                    {
                        handler(sender, args);
                        // A handler marks itself invalid by setting this flag; it is reset here so
                        // the next handler starts clear.
                        if (EventHandlerHelper.eventHandlerInvalid)
                        {
                            EventHandlerHelper.eventHandlerInvalid = false;
                            swatchTestInvalid.Start();
                            eventHandlerInvalidCounterLocal++;
                            if (invalidHandlers == null)
                            {
                                var comparer = new FunctorBasedEqualityComparer<Delegate>(
                                    new Functor<Delegate, Delegate, bool>(object.Equals),
                                    new Functor<Delegate, int>(ComputeDelegateHashCode));
                                invalidHandlers = new Set<Delegate>((System.Collections.Generic.IEqualityComparer<Delegate>)comparer);
                            }
                            invalidHandlers.Add(handler);
                            swatchTestInvalid.Stop();
                        }
                    }
                    catch(System.Exception)
                    {
                    }
                }

                if (invalidHandlers != null)
                {
                    EventWrapperHelper.EventHandlerInvalidCounter += eventHandlerInvalidCounterLocal;
                    EventWrapperHelper.EventHandlerGatherInvalidTimeSpan += swatchTestInvalid.Elapsed;
                    EventWrapperHelper.EventHandlerRemoveInvalidCounter++;
                    var swatchRemoveInvalid = new Stopwatch();
                    swatchRemoveInvalid.Start();
                    lock (GetInstanceLock())
                    {
                        // The limit is the number of invalid marks counted, so a handler marked in
                        // this raise is removed at most that many times.
                        Containers.LinkedListHelper.RemoveFromThisList(ref m_Event,
                            storedHandler => invalidHandlers.IsIn(storedHandler), eventHandlerInvalidCounterLocal);
                    }
                    swatchRemoveInvalid.Stop();
                    EventWrapperHelper.EventHandlerRemoveInvalidTimeSpan += swatchRemoveInvalid.Elapsed;
                }
                #endregion
            }
            else
            {
                // connection must be maintained
                if (m_IsConnected && this.IsUnConnectNowFunctor != null)
                {
                    // With no handlers left, the state is marked disconnected and
                    // UnConnectFunctor is called here.
                    if (this.UnConnectFunctor != null
                        && this.IsUnConnectNowFunctor(this))
                    {
                        // unconnect now
                        this.m_IsConnected = false;
                        this.UnConnectFunctor(this);
                    }
                }
            }
        }
        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            ClearConnectionFunctors();
            m_Event = null;
        }

        #endregion
    }
}
