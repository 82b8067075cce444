/*
 * Drives the real-time processor of a PHS-based platform through restart, hardware check loop, I/O
 * board reset and application download, on top of PhsDownloadManager. Most board operations follow
 * one pattern: open a LockBoardHelper scope, try SafeLockBoard, make the call, and turn a
 * ClibAccessException or a nonzero lock error code into a ClibError message submitted through
 * MessageWrapper under the owner platform's name. Restarts first bind the shared Loader to the
 * platform's ClibAccess with InitLoader, then poll the boot state and configuration section in 100
 * ms steps. Downloads attach a progress handler to the loader, lock the board and load. On success
 * they register the application as the DSP application and refresh platform messages.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PHSPlatforms;
using torneTec.PlatformManagement.FwUpdateManager;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Implements the class <see cref="DS1006DownloadManager"/>.
    /// </summary>
    public sealed class DS1006DownloadManager : PhsDownloadManager
    {
        /// <summary>
        /// Constructs the class <see cref="DS1006DownloadManager"/>.
        /// </summary>
        /// <param name="source">Loader.</param>
        /// <param name="platform">Platform.</param>
        /// <param name="msgWrapper">Message wrapper.</param>
        /// <param name="progressEventHandler">Event handler for downlaod progress.</param>
        public DS1006DownloadManager(IPNGLoader source, IPlatformObject platform, Common.MessageHandler.MessageWrapper.MessageWrapper msgWrapper,
            EventHandler<RtaLoadProgressEventArgs> progressEventHandler, IClibPlatformAccess platformAccess) :
            base(source, platform, msgWrapper, progressEventHandler, platformAccess)
        {
        }

        /// <inheritdoc />
        public override bool StopRtp(IClibPlatformAccess platformAccess)
        {
            bool rslt = false;
            // A processor that is not running counts as stopped and the board is left untouched.
            // Otherwise the I/O boards are reset only after a successful soft restart, so a failed
            // restart leaves them as they are and returns false.
            if (IsRunning(platformAccess))
            {
                rslt = SoftRestartRtp(platformAccess);
                if (rslt)
                {
                    ResetIOBoards(platformAccess);
                }
            }
            else
            {
                rslt = true;
            }

            return rslt;
        }

        /// <summary>
        /// Sets ResetDSPs on each sub item of the platform access whose GetType() value matches one
        /// of the two board-type constants below. With a null platform access or null SubItems
        /// nothing happens. Exceptions from SetProperty are not caught here, so callers that need
        /// to handle a ClibAccessException, such as ResetIO and StartHWCheckLoop, wrap this call
        /// themselves.
        /// </summary>
        private void ResetIOBoards(IClibPlatformAccess platformAccess)
        {
            int PHS_BT_DS2302 = 21;
            int PHS_BT_DS2301 = 10;
            if ((platformAccess != null) && (platformAccess.SubItems != null))
            {
                // The comparison is against GetType() on the sub item, checked against the plain
                // integers 21 and 10 held in the locals above; any sub item matching neither is
                // skipped.
                var ioBoards = platformAccess.SubItems.Where(x => x.GetType() == PHS_BT_DS2302 || x.GetType() == PHS_BT_DS2301);
                foreach (var ioBoard in ioBoards)
                {
                    // reset resetable boards
                    ioBoard.SetProperty("ResetDSPs", true);
                }
            }
        }

        /// <summary>
        /// Restarts in three stages: UnlockProgram, then re-registering the current DSP
        /// application, then starting the hardware check loop through the loader. The first two
        /// stages each open their own LockBoardHelper scope, and a failure in either returns false
        /// before the next stage runs. If InitLoader fails, nothing is locked and false is
        /// returned.
        /// </summary>
        private bool SoftRestartRtp(IClibPlatformAccess platformAccess)
        {
            bool b = false;

            // The resetting notice is submitted before the loader is initialized, so it appears
            // even when the restart later fails.
            MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoResetting(OwnerPlatform.PoName), OwnerPlatform.PoName));

            // The loader receives a delegate rather than the ClibAccess object, so
            // platformAccess.ClibAccess is read only when that delegate is invoked.
            bool isLoaderInitialized = Loader.InitLoader(() => platformAccess.ClibAccess);
            if (isLoaderInitialized)
            {
                using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
                {
                    int errorCode;
                    // isLoaderInitialized is reused as this stage's success flag. A failed lock
                    // with error code 0 submits no message but still leaves the flag false, so the
                    // method aborts at the check below.
                    isLoaderInitialized = lockboard.SafeLockBoard(out errorCode);
                    if (isLoaderInitialized)
                    {
                        try
                        {
                            platformAccess.ClibAccess.UnlockProgram();
                        }
                        catch (ClibAccessException ex)
                        {
                            isLoaderInitialized = false;
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                        }
                    }
                    else if (errorCode != 0)
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(errorCode), OwnerPlatform.PoName));
                    }
                }

                // Returning here skips the remaining stages; the first lock scope has already been
                // disposed at this point.
                if (!isLoaderInitialized)
                {
                    return false;
                }

                // A new helper is created for the second stage after the first one has been
                // disposed, so the two stages do not share one lock scope.
                using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
                {
                    int errorCode;
                    isLoaderInitialized = lockboard.SafeLockBoard(out errorCode);
                    if (isLoaderInitialized)
                    {
                        try
                        {
                            string path;
                            // Reads the currently registered DSP application file and its path,
                            // and writes the same pair back through SetDSPApp.
                            string dspFile = platformAccess.ClibAccess.GetDspApp(out path);
                            platformAccess.ClibAccess.SetDSPApp(dspFile, path);
                        }
                        catch (ClibAccessException ex)
                        {
                            isLoaderInitialized = false;
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                        }
                    }
                    else if (errorCode != 0)
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(errorCode), OwnerPlatform.PoName));
                    }
                }

                if (!isLoaderInitialized)
                {
                    return false;
                }

                // Passing the Loader selects the loader path of StartHardwareCheckLoop. That path
                // then waits up to 2000 ms, 20 polls of 100 ms, for the boot state to reach 10.
                b = StartHardwareCheckLoop(Loader, platformAccess, 2000);
                // The config-section wait also gets 2000 ms, but its outcome does not change the
                // returned value; only the hardware check loop result held in b does.
                WaitForCfgSectionValid(platformAccess, 2000);
            }
            return b;
        }

        /// <summary>
        /// Pulls the reset line of the DSP to reset all IO for Legacy changed in ES-906-2D drivers.
        /// </summary>
        /// <param name="platformAccess">DS1006 platform access.</param>
        /// <returns>Returns true if the download was successful; otherwise, False.</returns>
        public bool PullResetLine(IClibPlatformAccess platformAccess)
        {
            // A null platform access skips the reset and still returns true. The method returns
            // false only when ResetDSP throws a ClibAccessException.
            if (platformAccess != null)
            {
                using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
                {
                    int errorCode = 0;
                    // If the lock cannot be taken, ResetDSP is not called. A nonzero error code is
                    // reported, yet the method still reaches the final return true.
                    if (lockboard.SafeLockBoard(out errorCode))
                    {
                        try
                        {
                            // the DSP is restarted in a safe way
                            platformAccess.ResetDSP(true);
                        }
                        catch (ClibAccessException exception)
                        {
                            MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(exception.DspErrorCode), OwnerPlatform.PoName));
                            return false;
                        }
                    }
                    else if (errorCode != 0)
                    {
                        MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(errorCode), OwnerPlatform.PoName));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Write hardware check loop start keyword to DSP.
        /// </summary>
        /// <param name="platformAccess">DS1006 platform access.</param>
        /// <returns></returns>
        public bool WriteHWCheckLoopKeyword(IClibPlatformAccess platformAccess)
        {
            // No board lock is taken here; the keyword is written directly, and a
            // ClibAccessException becomes a ClibError message and a false result.
            bool result = true;
            try
            {
                platformAccess.WriteHWCheckLoopKeyword();
            }
            catch (ClibAccessException exception)
            {
                MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(exception.DspErrorCode), OwnerPlatform.PoName));
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Starts the hardware check loop.
        /// </summary>
        /// <returns><c>true</c> if the restart sequence started successfully, <c>false</c> otherwise.</returns>
        public bool StartHWCheckLoop(int timeout, IClibPlatformAccess platformAccess)
        {
            // This public entry returns false for a null platform access. Otherwise it forwards to
            // the private overload, with the arguments swapped into (platformAccess, timeout)
            // order.
            var result = false;
            if (platformAccess != null)
            {
                result = StartHWCheckLoop(platformAccess, timeout);
            }
            return result;
        }

        /// <summary>
        /// Initializes the loader, takes the board lock, and restarts the DSP directly by passing a
        /// null loader to StartHardwareCheckLoop. The I/O boards are reset only when the restart
        /// and the boot-state wait that follows both succeed. A failed InitLoader or a failed lock
        /// returns false.
        /// </summary>
        private bool StartHWCheckLoop(IClibPlatformAccess platformAccess, int timeout)
        {
            var result = false;

            // reset all DSP driver instances before starting
            MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoResetting(OwnerPlatform.PoName), OwnerPlatform.PoName));

            // InitLoader is still called even though the restart below bypasses the loader, so a
            // failing InitLoader stops the restart before any lock is taken.
            var isLoaderInitialized = Loader.InitLoader(() => platformAccess.ClibAccess);
            if (isLoaderInitialized)
            {
                // This outer lock scope stays open while StartHardwareCheckLoop creates its own
                // LockBoardHelper for the same platform access, so the lock is requested twice in
                // nested form.
                using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
                {
                    int errorCode;
                    isLoaderInitialized = lockboard.SafeLockBoard(out errorCode);
                    if (isLoaderInitialized)
                    {
                        try
                        {
                            // A null loader selects the RestartDSP path; the I/O boards are reset
                            // only when it succeeds.
                            result = StartHardwareCheckLoop(null, platformAccess, timeout);
                            if (result == true)
                            {
                                ResetIOBoards(platformAccess);
                            }
                        }
                        catch (ClibAccessException ex)
                        {
                            // This catch covers both the restart and ResetIOBoards. When
                            // ResetIOBoards throws after result became true, the message is
                            // submitted but true is still returned.
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                        }
                    }
                    else if (errorCode != 0)
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(errorCode), OwnerPlatform.PoName));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts the hardware check loop inside its own lock scope, either through the given
        /// loader or, when loader is null, through RestartDSP with the given timeout. The lock
        /// scope is disposed before the optional boot-state wait, which opens a lock of its own.
        /// With a loader the result is the loader's return value; RestartDSP failures are reported
        /// and yield false.
        /// </summary>
        private bool StartHardwareCheckLoop(IPNGLoader loader, IClibPlatformAccess platformAccess, int timeout)
        {
            var result = false;

            using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
            {
                int errorCode;
                if (lockboard.SafeLockBoard(out errorCode))
                {
                    // With a loader the result is whatever the loader returns. Without one, the
                    // result is true when RestartDSP succeeds.
                    if (loader != null)
                    {
                        // start hardware check loop via loader
                        result = loader.StartHardwareCheckLoop();
                    }
                    else
                    {
                        // start hardware check loop via ClibAccess
                        try
                        {
                            platformAccess.RestartDSP(timeout);
                            result = true;
                        }
                        catch (ClibAccessException ex)
                        {
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                        }
                    }
                }
                else if (errorCode != 0)
                {
                    this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(errorCode), OwnerPlatform.PoName));
                }
            }

            // With timeout 2000 and a successful start, WaitForHardwareCheckLoopInternal polls up
            // to 20 more times. A timeout of 0 or less skips the wait and returns the start result
            // unchanged.
            if (result && timeout > 0)
            {
                result = WaitForHardwareCheckLoopInternal(platformAccess, timeout);
            }

            return result;
        }

        /// <summary>
        /// Waits for the result of the start of the hardware check loop.
        /// </summary>
        /// <param name="timeout">Timeout value in milliseconds.</param>
        /// <returns><c>true</c> if hardware check loop has finished successfully, <c>false</c> otherwise.</returns>
        public bool WaitForHardwareCheckLoop(IClibPlatformAccess clibPlatformAccess, int timeout)
        {
            // Waits first for the boot state and then for a valid config section. The &&
            // short-circuits, so a failed boot wait skips the second poll. Each wait gets the full
            // timeout, so the total can reach about twice the given value.
            var result = WaitForHardwareCheckLoopInternal(clibPlatformAccess, timeout);

            // The config-section wait runs against the instance's PlatformAccess member, not the
            // clibPlatformAccess argument.
            return result && WaitForCfgSectionValid(PlatformAccess, timeout);
        }

        /// <summary>
        /// Polls IsConfigSectionValid every 100 ms under one lock scope, until it reports true or
        /// the timeout budget runs out. A failed lock returns false, and its error code is neither
        /// checked nor reported.
        /// </summary>
        private bool WaitForCfgSectionValid(IClibPlatformAccess iClibPlatformAccess, int timeout)
        {
            bool result = false;
            using (LockBoardHelper lockboard = new LockBoardHelper(iClibPlatformAccess))
            {
                if (lockboard.SafeLockBoard(out int errorCode))
                {
                    var cfgSectionValid = false;
                    // Integer division turns the timeout into a count of 100 ms sleeps. For
                    // example, 2000 gives 20 sleeps and 21 checks, 250 gives 2 sleeps, and
                    // anything below 100 gives a single check with no sleep.
                    var tempTimeout = timeout / 100;
                    cfgSectionValid = iClibPlatformAccess.IsConfigSectionValid();
                    while (!cfgSectionValid && tempTimeout > 0)
                    {
                        Thread.Sleep(100);
                        --tempTimeout;
                        cfgSectionValid = iClibPlatformAccess.IsConfigSectionValid();
                    }
                    result = cfgSectionValid;
                }
            }

            return result;
        }

        /// <summary>
        /// Polls GetBootState every 100 ms under the board lock until it equals 10 or the budget
        /// runs out; only an exact 10 counts as success. A failed lock returns false without
        /// submitting its error code.
        /// </summary>
        private bool WaitForHardwareCheckLoopInternal(IClibPlatformAccess platformAccess, int timeout)
        {
            var result = false;
            using (LockBoardHelper lockboard = new LockBoardHelper(platformAccess))
            {
                int errorCode;
                if (lockboard.SafeLockBoard(out errorCode))
                {
                    var bootState = 0U;
                    // The budget works as in WaitForCfgSectionValid, timeout / 100 sleeps; 2000 ms
                    // allows 20 sleeps of 100 ms after the first read.
                    var tempTimeout = timeout / 100;
                    bootState = platformAccess.GetBootState();
                    while (bootState != 10 && tempTimeout > 0)
                    {
                        Thread.Sleep(100);
                        --tempTimeout;
                        bootState = platformAccess.GetBootState();
                    }
                    result = (bootState == 10);

                    // A final boot state below 10 is reported as InfoCurrentBootState with module
                    // name "Platform Management". A state above 10 also fails but submits no
                    // message.
                    if (bootState < 10)
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoCurrentBootState(OwnerPlatform.PoName, bootState.ToString()), "Platform Management"));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if member application is terminated
        /// </summary>
        /// <param name="platformAccess"></param>
        /// <returns>true if the application state is bigger than 1 => loaded or terminated</returns>
        public bool IsMemberApplicationTerminated(IClibPlatformAccess platformAccess)
        {
            // A non-null access that cannot be queried ends as false, because the caught exception
            // leaves this initial value in place.
            bool memAppTerminated = false;
            if (platformAccess != null)
            {
                try
                {
                    // States 0 and 1 give false and any greater value gives true; a null
                    // platformAccess also gives false.
                    if (platformAccess.GetLoadedApplicationState() > 1)
                    {
                        memAppTerminated = true;
                    }
                    else
                    {
                        memAppTerminated = false;
                    }
                }
                catch (ClibAccessException)
                {
                    //This exception could be thrown because our app doesn't exist on DSP
                }
            }
            return memAppTerminated;
        }

        /// <inheritdoc />
        protected override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, IClibPlatformAccess platformAccess)
        {
            // Loads the application through the shared Loader with a progress handler attached. On
            // success it registers the application as the DSP application and refreshes the
            // platform's messages and processor board nodes. The result stays Error when Loader or
            // the access is null, when InitLoader fails, or when a ClibAccessException is caught;
            // other exceptions leave the method after the finally block has run.
            PNGDownloadResult success = PNGDownloadResult.Error;

            // The conditions are evaluated left to right, so InitLoader is called only when both
            // Loader and platformAccess are present.
            if (Loader != null && platformAccess != null && Loader.InitLoader(() => platformAccess.ClibAccess))
            {
                // start loader progress handler
                var progressedLoader = Loader as IPNGLoaderProgress;
                Int32 currentSteps = 0;
                // Maps loader events onto one overall percentage: ELR_RTAPACTIVITY fills 0–50 and
                // ELR_SLRMANACTIVITY fills 50–100. With Progress 30 and TotalSteps 60, (30*100)/60
                // = 50, halved to 25 for ELR_RTAPACTIVITY, or 50 + 25 = 75 for ELR_SLRMANACTIVITY.
                // Any other reason reports the previous value again, with the new description.
                EventHandler<PNGLoaderEventArgs> loaderProgressHandler = (sender, e) =>
                {
                    switch (e.Reason)
                    {
                        case LoaderReason.ELR_SLRMANACTIVITY:
                            // Each step uses integer arithmetic and rounds down; for example,
                            // Progress 1 of TotalSteps 3 gives 33, halved to 16, plus 50 is 66.
                            currentSteps = 50 + ((e.Progress * 100) / e.TotalSteps) / 2;
                            break;
                        case LoaderReason.ELR_RTAPACTIVITY:
                            currentSteps = (e.Progress * 100) / e.TotalSteps / 2;
                            break;
                    }
                    var progressEventArgs = new RtaLoadProgressEventArgs(currentSteps) { Application = application,
                        Message = e.Description, Status = PNGDownloadStatus.Updating };
                    FireDownloadProgressed(progressEventArgs, this);
                };
                // The handler is attached before the try block and detached in finally, so loader
                // events stop reaching this manager once the load ends, whether it succeeded or
                // threw.
                progressedLoader.Progressed += loaderProgressHandler;
                StartDownloadProgress(application);

                // --- lock board for modification
                try
                {
                    // The wait cursor is set before locking, and the finally block restores the
                    // default cursor even if LockBoard or the load throws.
                    Cursor.Current = Cursors.WaitCursor;
                    // Here the board is locked through ClibAccess directly, not through
                    // LockBoardHelper. UnlockBoard in finally runs even when LockBoard itself
                    // threw.
                    platformAccess.ClibAccess.LockBoard();

                    // --- load application
                    bool isTargetFlash = IsDownloadTargetFlash(steerer, application, OwnerPlatform.PoName);
                    // AutoStart falls back to true when the steerer is null or its query returns
                    // null. Any other value goes through Convert.ToBoolean, so the string "False",
                    // for example, disables the start after load.
                    Loader.StartAfterLoad = Convert.ToBoolean(steerer?.Query("AutoStart", application) ?? true);
                    success = Loader.LoadApplication(application, isTargetFlash) ? PNGDownloadResult.Success : PNGDownloadResult.Error;
                }
                catch (ClibAccessException ex)
                {
                    this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode, ex.Message), OwnerPlatform.PoName));
                }
                finally
                {
                    platformAccess.ClibAccess.UnlockBoard();

                    // stop loader progress handler
                    progressedLoader.Progressed -= loaderProgressHandler;
                    StopDownloadProgress(application);
                    Cursor.Current = Cursors.Default;
                }

                // These post-load steps run only after the board has been unlocked and the
                // progress handler removed.
                if (success == PNGDownloadResult.Success)
                {
                    // set name of new rta-application in order to restart platform
                    SetDSPApp(application, platformAccess);
                    // The message counter is reset before CollectMessages runs at the end of this
                    // block.
                    PhsBasePlatformNG.ResetMessageCounter(this.OwnerPlatform);
                    var pmSettings = (OwnerPlatform as PhsBasePlatformNG).FeatureManager.GetFeature(PlatformManagementConstants.PlatformManagementSettingsProvider) as IPlatformManagementSettingsInternal;
                    if (pmSettings != null)
                    {
                        var displaySetting = pmSettings.DisplayPlatformMessageDialogs;
                    }
                    // The owner platform is treated as an IHardwareTree. Real-time applications
                    // are refreshed only when at least one node has HardwareType "ProcessorBoard".
                    var processorBoardNodes = (OwnerPlatform as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
                    if (processorBoardNodes != null && processorBoardNodes.Count() > 0)
                    {
                        (OwnerPlatform as PhsBasePlatformNG).RefreshRealTimeApplications(processorBoardNodes);
                    }
                    PhsBasePlatformNG.CollectMessages(this.OwnerPlatform, platformAccess);
                }
            }
            return success;
        }

        /// <inheritdoc />
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer)
        {
            // Opens a ClibAccessHelper for this board's index and connection type and runs the
            // protected overload with its platform access. The helper is disposed when that call
            // returns or throws.
            PNGDownloadResult success = PNGDownloadResult.Error;

            using (ClibAccessHelper clibHelper = new ClibAccessHelper(BoardIndex, ConnectionType, ObjectFactory))
            {
                success = LoadRealTimeApplication(application, steerer, clibHelper.PlatformAccess);
            }

            return success;
        }

        /// <inheritdoc />
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid)
        {
            // This variant takes an application GUID. The steerer decides whether to load, the
            // processor is stopped first, and the target flash flag is read from the steerer.
            // Unlike the other overload, it does not set StartAfterLoad and does not refresh
            // processor board nodes after success.
            PNGDownloadResult result = PNGDownloadResult.Error;

            using (ClibAccessHelper clibHelper = new ClibAccessHelper(BoardIndex, ConnectionType, ObjectFactory))
            {
                if (Loader != null && clibHelper.PlatformAccess != null && Loader.InitLoader(() => clibHelper.PlatformAccess.ClibAccess))
                {
                    // GetLoadBehaviorFromSteerer receives result by reference. When it returns
                    // false, nothing is loaded and the method returns whatever value it left
                    // there.
                    if (GetLoadBehaviorFromSteerer(application, applicationGuid, steerer, clibHelper, ref result))
                    {
                        // start loader progress handler
                        var progressedLoader = Loader as IPNGLoaderProgress;
                        // Uses the same progress mapping as the protected overload:
                        // ELR_RTAPACTIVITY covers 0–50 and ELR_SLRMANACTIVITY covers 50–100.
                        Int32 currentSteps = 0;
                        EventHandler<PNGLoaderEventArgs> loaderProgressHandler = (sender, e) =>
                        {
                            switch (e.Reason)
                            {
                                case LoaderReason.ELR_SLRMANACTIVITY:
                                    currentSteps = 50 + ((e.Progress * 100) / e.TotalSteps) / 2;
                                    break;
                                case LoaderReason.ELR_RTAPACTIVITY:
                                    currentSteps = (e.Progress * 100) / e.TotalSteps / 2;
                                    break;
                            }
                            var progressEventArgs = new RtaLoadProgressEventArgs(currentSteps)
                            {
                                Application = application,
                                Message = e.Description,
                                Status = PNGDownloadStatus.Updating
                            };
                            FireDownloadProgressed(progressEventArgs, this);
                        };
                        progressedLoader.Progressed += loaderProgressHandler;
                        StartDownloadProgress(application);

                        // restart processor before download
                        StopRtp(clibHelper.PlatformAccess);

                        // --- lock board for modification
                        try
                        {
                            // StopRtp above runs outside this try and its result is not checked,
                            // so the load proceeds even when the soft restart failed.
                            Cursor.Current = Cursors.WaitCursor;
                            clibHelper.PlatformAccess.ClibAccess.LockBoard();

                            // --- load application
                            bool isTargetFlash = (bool)steerer.Query("ApplicationTargetFlash");
                            // The flash flag comes from a direct (bool) cast just above, so
                            // steerer must be non-null and ApplicationTargetFlash must yield a
                            // boxed bool.
                            result = Loader.LoadApplication(application, isTargetFlash) ? PNGDownloadResult.Success : PNGDownloadResult.Error;
                        }
                        catch (ClibAccessException ex)
                        {
                            this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                        }
                        finally
                        {
                            clibHelper.PlatformAccess.ClibAccess.UnlockBoard();

                            // stop loader progress handler
                            progressedLoader.Progressed -= loaderProgressHandler;
                            StopDownloadProgress(application);
                            Cursor.Current = Cursors.Default;
                        }

                        // On success the application is registered as the DSP application, the
                        // message counter is reset and messages are collected, in that order.
                        if (result == PNGDownloadResult.Success)
                        {
                            // set name of new rta-application in order to restart platform
                            SetDSPApp(application, clibHelper.PlatformAccess);
                            PhsBasePlatformNG.ResetMessageCounter(this.OwnerPlatform);
                            var pmSettings = (OwnerPlatform as PhsBasePlatformNG).FeatureManager.GetFeature(PlatformManagementConstants.PlatformManagementSettingsProvider) as IPlatformManagementSettingsInternal;
                            if (pmSettings != null)
                            {
                                var displaySetting = pmSettings.DisplayPlatformMessageDialogs;
                            }

                            PhsBasePlatformNG.CollectMessages(this.OwnerPlatform, clibHelper.PlatformAccess);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resets IO boards.
        /// </summary>
        /// <param name="platformAccess">DS1006 platform access.</param>
        public void ResetIO(IClibPlatformAccess platformAccess)
        {
            // A null access is ignored. A ClibAccessException from setting ResetDSPs is reported
            // as a ClibError instead of escaping, but boards later in the loop are not reset once
            // one has thrown.
            if (platformAccess != null)
            {
                try
                {
                    this.ResetIOBoards(platformAccess);
                }
                catch (ClibAccessException ex)
                {
                    this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), OwnerPlatform.PoName));
                }
            }
        }
    }
}
