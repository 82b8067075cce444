/*
 * Guards a region against re-entry. A VerifyLockHandler created while the shared VerifyLock is
 * free sets the flag and clears it on Dispose, while handlers created inside that region leave the
 * flag alone.
 */
using System;

namespace torneTec.PlatformManagement
{
    public class VerifyLock
    {
        private bool lockState;

        public bool State
        {
            get
            {
                return this.lockState;
            }
        }

        public void Lock()
        {
            this.lockState = true;
        }

        public void UnLock()
        {
            this.lockState = false;
        }
    }

    public class VerifyLockHandler : IDisposable
    {
        private readonly bool innerCall;
        private readonly VerifyLock verifyLock;

        public VerifyLockHandler(VerifyLock verifyLock)
        {
            if (!verifyLock.State)
            {
                this.verifyLock = verifyLock;
                verifyLock.Lock();
                this.innerCall = false;
                return;
            }

            // A nested handler keeps no reference to the lock, so its Dispose never clears the
            // flag that the outer handler set.
            this.innerCall = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.innerCall)
            {
                this.verifyLock.UnLock();
            }
        }
    }
}
