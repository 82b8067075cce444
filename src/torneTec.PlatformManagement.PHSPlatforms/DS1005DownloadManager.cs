/*
 * Stops a program on a DS1005 board by resetting its DSP and bringing the board to a running boot
 * state through the loader's hardware check loop, and reports whether a loaded application has
 * ended. StopRtp drives the sequence in two locked phases: first it unlocks the program and resets
 * the DSP, then it reads boot and processor state, starts the hardware check loop when needed,
 * polls with WaitForHardwareCheckLoop and, on success, flags I/O sub-items with ResetDSPs. Clib
 * errors are posted through the message wrapper and make the result false. Each LockBoard call is
 * paired with UnlockBoard in a finally block.
 */
namespace torneTec.PlatformManagement.Platforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.PlatformObjects.Messages;
    using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
    using torneTec.PlatformManagement.PHSPlatforms;
    using torneTec.PlatformManagement.FwUpdateManager;


    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.Common.MessageHandler;




    public sealed class DS1005DownloadManager : PhsDownloadManager
    {
        /// <summary>
        /// Passes every argument straight to the base class and keeps no extra state.
        /// </summary>
        public DS1005DownloadManager(IPNGLoader source, IPlatformObject platform, MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler,  IClibPlatformAccess platformAccess)
            : base(source, platform, msgWrapper, progressEventHandler, platformAccess)
        {

        }

        private void ResetIOBoards(IClibPlatformAccess platformAccess)
        {
            int PHS_BT_DS2302 = 21;
            int PHS_BT_DS2301 = 10;
            if (platformAccess != null &&
                platformAccess.SubItems != null)
            {
                // Keeps sub-items whose GetType() result equals either of the two codes above;
                // with no matches the loop below does nothing.
                IEnumerable<IClibSubItemInfo> filtered = platformAccess.SubItems.Where(x => (x.GetType() == PHS_BT_DS2302) || (x.GetType() == PHS_BT_DS2301));
                foreach(IClibSubItemInfo item in filtered)
                {
                    // Sets ResetDSPs on each matching sub-item without checking any result.
                    item.SetProperty("ResetDSPs", true);                    
                }

            }
        }

        public override bool StopRtp(IClibPlatformAccess platformAccess)
        {
            bool success = false;

            // A processor already in PHS_PS_RESETTED skips the whole sequence and counts as
            // stopped.
            if (platformAccess.GetProcessorState() != (int)torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState.PHS_PS_RESETTED)
            {
                this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoResetting(this.OwnerPlatform.PoName), this.OwnerPlatform.PoName));
                // If loader initialisation fails, no reset is tried and the method returns false.
                bool loaderInitSucc = this.Loader.InitLoader(() => { return platformAccess.ClibAccess; });
                if (loaderInitSucc)
                {
                    try
                    {
                        // The board stays locked while the program is unlocked and the DSP is
                        // reset, and the finally releases it whether or not a Clib call throws.
                        platformAccess.ClibAccess.LockBoard();
                        platformAccess.ClibAccess.UnlockProgram();
                        platformAccess.ResetDSP(true);
                    }
                    catch (ClibAccessException ex1)
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex1.DspErrorCode), this.OwnerPlatform.PoName));
                        // Clearing this flag skips the second phase, so a failed reset returns
                        // false.
                        loaderInitSucc = false;
                    }
                    finally 
                    {
                        platformAccess.ClibAccess.UnlockBoard();
                    }
                    if (loaderInitSucc)
                    {
                        try
                        {
                            // A second lock covers the state reads and the loop start, and
                            // WaitForHardwareCheckLoop takes its own lock through LockBoardHelper
                            // while this one is still held.
                            platformAccess.ClibAccess.LockBoard();
                            uint bootState = platformAccess.GetBootState();
                            int processorState = platformAccess.GetProcessorState();
                            //if not ready, start hardware local program loop and loop until boot state is ready
                            if (bootState != (int)BootState.PHS_BOOT_RUNNING || processorState == (int)torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState.PHS_PS_IN_HARDWARD_LOOP)
                            {
                                loaderInitSucc = this.Loader.StartHardwareCheckLoop();
                                if (loaderInitSucc)
                                {
                                    // Waits up to 2000 ms, and the I/O boards are flagged only
                                    // after the boot state reaches running.
                                    success = WaitForHardwareCheckLoop(platformAccess, 2000);
                                    if (success) {
                                        ResetIOBoards(platformAccess);
                                    }
                                }
                            }
                            else
                            {
                                success = true;
                            }
                        }
                        catch (ClibAccessException ex1)
                        {
                            // The error is posted, and success stays false unless it was set
                            // before the exception was thrown.
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex1.DspErrorCode), this.OwnerPlatform.PoName));
                        }
                        finally
                        {
                            platformAccess.ClibAccess.UnlockBoard();
                        }
                    }
                }
            }
            else
            {
                success = true;
            }

            return success;
        }

        public bool WaitForHardwareCheckLoop(IClibPlatformAccess platformAccess, int timeout)
        {
            bool success = false;

            using (LockBoardHelper lockBoardHelper = new LockBoardHelper(platformAccess))
            {

                int lockCounter;
                // If the board cannot be locked, no polling happens and false is returned.
                if (lockBoardHelper.SafeLockBoard(out lockCounter))
                {
                    // Polls every 50 ms, so a timeout of 2000 gives 40 waits, while a timeout
                    // under 50 leaves the counter at 0 and the state is read only once.
                    int counter = timeout / 50;
                    uint bootstate = platformAccess.GetBootState();
                    while (bootstate != (int)BootState.PHS_BOOT_RUNNING && counter > 0)
                    {
                        counter--;
                        Thread.Sleep(50);
                        bootstate = platformAccess.GetBootState();

                    }
                    // The result comes from the last read, so a board that reaches running on the
                    // final poll still counts.
                    success = bootstate == (int)BootState.PHS_BOOT_RUNNING;

                }
            }

            return success;
        }


        /// <summary>
        /// Is member application terminated?
        /// </summary>
        /// <param name="platformAccess">Clib platformAccess</param>
        /// <returns>Boolean</returns>
        public bool IsMemberApplicationTerminated(IClibPlatformAccess platformAccess)
        {
            bool success = false;
            if (platformAccess != null)
            {
                try
                {
                    // A state above 1 counts as terminated, while 1 or below, or a null access
                    // object, gives false.
                    if (platformAccess.GetLoadedApplicationState() > 1) //1 = LOADED
                        success = true;
                    else
                        success = false;
                    
                }
                catch (ClibAccessException ex1)
                {
                }
            }

            // A ClibAccessException is swallowed, so the result stays false.
            return success;

        }





    }
}
