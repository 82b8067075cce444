/*
 * Thread-safe list of captures guarded by capturesLock. It offers lookup by name, bulk removal
 * with disposal, and replacement by name. ExecuteActions snapshots matching captures and acts on
 * them outside the lock. ExecuteSycAction runs an action while holding every capture's
 * MeasurementLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using torneTec.Common.XILAPIInterfaces.Base;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    public class SynchronizedCaptureCollection
    {
        private readonly List<Capture> captures = new List<Capture>();
        private readonly CriticalSection capturesLock = new CriticalSection();

        public void Add(Capture capture)
        {
            using (new LockHandler(this.capturesLock))
            {
                this.captures.Add(capture);
            }
        }

        public void ExecuteActions(Action<Capture> action, Predicate<Capture> predicate)
        {
            IList<Capture> filteredCaptures;

            using (new LockHandler(this.capturesLock))
            {
                // The filtered copy is taken under the lock, but the actions run after it is
                // released. A long action therefore does not block Add or Get, and captures added
                // meanwhile are not visited.
                filteredCaptures = this.captures.FindAll(predicate).ToList();
            }

            foreach (Capture capture in filteredCaptures)
            {
                action(capture);
            }
        }

        public void ExecuteSycAction(Action action)
        {
            IList<Capture> capturesCopy;

            using (new LockHandler(this.capturesLock))
            {
                capturesCopy = this.captures.ToList();
            }

            // Each capture's MeasurementLock is taken in list order and held until the action
            // ends. If taking one throws, the finally block still releases those already acquired.
            IList<LockHandler> lockHandlers = new List<LockHandler>();
            try
            {
                foreach (Capture capture in capturesCopy)
                {
                    lockHandlers.Add(new LockHandler(capture.MeasurementLock));
                }

                action();
            }
            finally
            {
                foreach (LockHandler lockHandler in lockHandlers)
                {
                    lockHandler.Dispose();
                }
            }
        }

        public Capture Get(string name)
        {
            Capture capture = null;
            using (new LockHandler(this.capturesLock))
            {
                capture = this.captures.Find(captureArg => captureArg.Name == name);
            }

            return capture;
        }

        public void RemoveAll(Predicate<Capture> predicate)
        {
            using (new LockHandler(this.capturesLock))
            {
                // Matching captures are disposed before they are removed from the list, all under
                // one hold of the lock.
                List<Capture> filteredCaptures = this.captures.FindAll(predicate);
                foreach (Capture capture in filteredCaptures)
                {
                    capture.Dispose();
                }

                this.captures.RemoveAll(predicate);
            }
        }

        public void Replace(Capture capture)
        {
            using (new LockHandler(this.capturesLock))
            {
                // Removal and add happen under the same lock hold, so no other thread sees the
                // name missing in between. The old capture with that name is disposed by
                // RemoveAll.
                this.RemoveAll(captureArg => captureArg.Name == capture.Name);
                this.captures.Add(capture);
            }
        }
    }
}
