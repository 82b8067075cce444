/*
 * Keeps a reference count for shared objects and disposes each one when its count drops from one
 * to zero. A new object starts at one, and the static helpers take any object and skip values that
 * are not DisposableBase. Dispose first disposes every IDisposable registered with
 * RegisterDisposeOnDispose. It then raises DisposeEvent, whose handlers may come from
 * RegisterDecrementRefCounterOnDispose and lower other objects' counts. Disposal can therefore
 * cascade through a chain of dependent objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public class DisposableBase : IDisposable, IDebug
    {
        /// <summary>
        /// Reference Counting
        /// </summary>
        /// <param name="oldV"></param>
        /// <param name="newV"></param>
        public static void ReplaceAndReferenceCount<T>(ref T oldV, T newV)
        {
            // Incrementing before decrementing matters when oldV and newV are the same object: a
            // count of 1 goes to 2 and back to 1, instead of reaching 0 and disposing the object
            // being kept.
            IncrementRefCounter(newV);
            DecrementRefCounter(oldV);
            oldV = newV;
        }

        public static void IncrementRefCounter(object obj)
        {
            DisposableBase disp = obj as DisposableBase;
            if (disp != null)
            {
                disp.IncrementRefCounter();
            }
        }

        public static void IncrementRefCounterList(IEnumerator eN)
        {
            if (eN == null) return;
            // Reads the enumerator from its current position to the end, so a partly advanced
            // enumerator only touches the remaining elements.
            while (eN.MoveNext())
            {
                IncrementRefCounter(eN.Current);
            }
        }

        public static void IncrementRefCounterList(IEnumerable eN)
        {
            if (eN == null) return;
            IncrementRefCounterList(eN.GetEnumerator());
        }

        public static void DecrementRefCounter(object obj)
        {
            DisposableBase disp = obj as DisposableBase;
            if (disp != null)
            {
                disp.DecrementRefCounter();
            }
        }

        /// <summary>
        /// Lowers the count but never calls Dispose, even when the count reaches 0, and hands back
        /// the same object so the call can be used inline.
        /// </summary>
        public static T DecrementRefCountNoFree1<T>(T obj)
        {
            DisposableBase disp = obj as DisposableBase;
            if (disp != null)
            {
                disp.DecrementRefCounterNoFree();
            }
            return obj;
        }

        public static void DecrementRefCounterList(IEnumerator eN)
        {
            if (eN == null) return;
            while (eN.MoveNext())
            {
                DecrementRefCounter(eN.Current);
            }
        }

        public static void DecrementRefCounterList(IEnumerable eN)
        {
            if (eN == null) return;
            DecrementRefCounterList(eN.GetEnumerator());
        }

        public DisposableBase()
        {
            // The creator owns the first reference, so a single DecrementRefCounter without a
            // matching increment disposes the object.
            m_RefCounter = 1;
            m_DisposeEvent = new EventWrapper<DisposableBase, EventArgs>();
        }

        /// <summary>
        /// This event is executed when the object is disposed.
        /// </summary>
        public virtual event VoidFunctor<DisposableBase, EventArgs> DisposeEvent
        {
            add { m_DisposeEvent.Event += value; }
            remove { m_DisposeEvent.Event -= value; }
        }

        private readonly Object lockObject = new Object();

        private EventWrapper<DisposableBase, EventArgs> m_DisposeEvent;
        /// <summary>
        /// Created lazily under lockObject; while it is null, no dependents are registered.
        /// </summary>
        private Set<IDisposable> m_DisposeOnDisposeSet;

        public virtual void RegisterDisposeOnDispose(object obj)
        {
            IDisposable disp = obj as IDisposable;
            if (disp != null)
            {
                lock (lockObject)
                {
                    if (m_DisposeOnDisposeSet == null)
                    {
                        m_DisposeOnDisposeSet = new Set<IDisposable>();
                    }
                    m_DisposeOnDisposeSet.Add(disp);
                }
            }
        }

        public virtual void UnregisterDisposeOnDispose(object obj)
        {
            IDisposable disp = obj as IDisposable;
            if (disp != null)
            {
                lock (lockObject)
                {
                    if (m_DisposeOnDisposeSet != null)
                    {
                        m_DisposeOnDisposeSet.Remove(disp);
                    }
                }
            }
        }

        private void DoDisposeOnDispose()
        {
            lock (lockObject)
            {
                // The set is detached before its members are disposed, so a second or re-entrant
                // Dispose finds null and disposes nothing twice.
                Set<IDisposable> copy = m_DisposeOnDisposeSet;
                m_DisposeOnDisposeSet = null;

                if (copy != null)
                {
                    foreach (IDisposable disp in copy)
                    {
                        disp.Dispose();
                    }

                    copy.Dispose();
                }
            }
        }

        /// <summary>
        /// Register this in obj.
        /// Object obj will not be disposed until this is disposed and all references are gone. obj may be null.
        /// </summary>
        /// <param name="obj"></param>
        public virtual void RegisterDecrementRefCounterOnDispose(DisposableBase obj)
        {
            if (obj == null)
            {
                return;
            }

            // The extra count keeps obj alive after its other owners release it. For example, obj
            // goes from 1 to 2, its owner decrements it to 1, and when this object is disposed the
            // handler takes it to 0 and disposes obj.
            obj.IncrementRefCounter();
            m_DisposeEvent.Event += obj.DecrementRefCounterEventHandler;
        }

        /// <summary>
        /// Unregister from obj.
        /// </summary>
        /// <param name="obj"></param>
        public virtual void UnregisterDecrementRefCounterOnDispose(DisposableBase obj)
        {
            if (obj == null)
            {
                return;
            }

            // Undoes both halves of the registration. Calling this without an earlier Register
            // would still decrement obj and could dispose it.
            m_DisposeEvent.Event -= obj.DecrementRefCounterEventHandler;
            obj.DecrementRefCounter();

        }

        public virtual void Dispose()
        {
            // Registered disposables go first and DisposeEvent handlers second; disposing the
            // wrapper afterwards drops all handlers, so a later Dispose raises nothing.
            DoDisposeOnDispose();

            m_DisposeEvent.RaiseEvent(this, null);
            m_DisposeEvent.Dispose();
        }

        private int m_RefCounter;

        /// <summary>
        /// When a reference is added to this, count must be incremented.
        /// </summary>
        public int IncrementRefCounter()
        {
            int res;
            lock (lockObject)
            {
                res = ++m_RefCounter;
            }
            return res;
        }
        /// <summary>
        /// Reference count must be decremented, when a reference goes away.
        /// Once 0 is reached, a Dispose() is done.
        /// </summary>
        public int DecrementRefCounter()
        {
            bool free;
            lock (lockObject)
            {
                m_RefCounter--;
                free = m_RefCounter == 0;
            }
            // Dispose runs after the lock is released, so other threads are not held on lockObject
            // while the dispose chain runs.
            if (free)
            {
                Dispose();
            }

            return m_RefCounter;
        }


        /// <summary>The instance form of DecrementRefCountNoFree1(obj), as 034 calls it.</summary>
        public void DecrementRefCountNoFree1()
        {
            DecrementRefCounterNoFree();
        }

        public int DecrementRefCounterNoFree()
        {
            lock (lockObject)
            {
                // Unlike DecrementRefCounter, reaching 0 here leaves the object undisposed.
                m_RefCounter--;
            }
            return m_RefCounter;
        }

        /// <summary>
        /// Its signature matches DisposeEvent so it can be subscribed to another object's event;
        /// the sender and arguments are ignored.
        /// </summary>
        private void DecrementRefCounterEventHandler(DisposableBase sender, EventArgs e)
        {
            DecrementRefCounter();
        }

        /// <summary>
        /// Set this to true if you want to get stored creation stack traces.
        /// </summary>
        public static bool StoreCreationStackTrace = false;

        /// <summary>
        /// Always null, so this type gives debugging tools no identity, and the DebugTag setter
        /// discards its value.
        /// </summary>
        public object DebugId
        {
            get { return null; }
        }

        public object DebugTag
        {
            get { return null; }
            set { ; }
        }
    }
}
