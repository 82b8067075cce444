/*
 * Scopes a board lock taken through an IClibPlatformAccess: SafeLockBoard locks the board at most
 * once and reports a failed attempt's DSP error code, and disposal unlocks it if the lock is held.
 */
using System;

using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    internal class LockBoardHelper : DisposableClass
    {
        private IClibPlatformAccess platformAccess;
        private Boolean isLocked = false;

        public LockBoardHelper(IClibPlatformAccess platformAccess)
        {
            this.platformAccess = platformAccess;
        }

        /// <summary>
        /// Returns whether the lock is held, not whether this call took it: after a success later
        /// calls return true without locking again, and after disposal nothing is attempted. Only
        /// ClibAccessException is caught, leaving error at its DspErrorCode and the result false;
        /// other exceptions reach the caller.
        /// </summary>
        public Boolean SafeLockBoard(out int error)
        {
            error = 0;

            if (this.isLocked == false && base.Disposed == false)
            {
                try
                {
                    this.platformAccess.ClibAccess.LockBoard();
                    this.isLocked = true;
                }
                catch (ClibAccessException ex)
                {
                    error = ex.DspErrorCode;
                }
            }

            return this.isLocked;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.isLocked == true)
            {
                try
                {
                    this.platformAccess.ClibAccess.UnlockBoard();
                    this.isLocked = false;
                }
                catch (ClibAccessException)
                {
                    this.platformAccess = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
