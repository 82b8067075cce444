namespace torneTec.PlatformManagement.Platforms
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using torneTec.Common.Foundation.BasicDataStructureInterfaces;
    using torneTec.Common.Foundation.Misc;
    using torneTec.Common.MessageHandler;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
    using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Foundation.Utils;
    using torneTec.PlatformManagement.PHSPlatforms.Messages;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
    using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;

    #endregion // Using Directives

    /// <summary>
    /// This class provides functionality for downloading real-time applications
    /// to MicroLabBox processing units.
    /// </summary>
    /// <remarks>
    /// The class derives from <see cref="BaseDownloadManagerNG{TResponse}" />.
    /// </remarks>
    public sealed class MPDownloadManager : BaseDownloadManagerNG <object>
    {
        /// <summary>
        /// Holds the <see cref="IFeatureManager" /> object.
        /// </summary>
        private IFeatureManager featureManager;

        /// <summary>
        /// Holds the <see cref="IRealTimeApplication" /> object.
        /// </summary>
        private IRealTimeApplication loadedApplication;

        /// <summary>
        /// Initializes a new instance of the <see cref="MPDownloadManager"/> class for the
        /// multiprocessor platform, which reaches its members' boards itself (no source).
        /// </summary>
        public MPDownloadManager(IPlatformObject platform, MessageWrapper messageWrapper, IFeatureManager featureManager, EventHandler<RtaLoadProgressEventArgs> progressEventHandler)
            : base(null, platform, messageWrapper, progressEventHandler)
        {
            this.featureManager = featureManager;
        }

        /// <summary>
        /// Gets the loaded real-time applications.
        /// </summary>
        /// <returns>
        /// Enumeration of all loaded real-time applications.
        /// </returns>
        public override IEnumerable<IRealTimeApplication> GetLoadedApplications()
        {
            // The list holds at most one application: the one loaded through the system, else
            // (after a stop, or in a later start) the first one that a member holds, or none.
            List <IRealTimeApplication> rtas = new List <IRealTimeApplication>();
            IRealTimeApplication application = loadedApplication ?? (this.OwnerPlatform as MPPlatform).Platforms?.Cast <IRTApplicationSupportingPlatform>().SelectMany(x => x.RTApplications.Cast <IRealTimeApplication>()).FirstOrDefault();
            if (application != null)
            {
                rtas.Add(application);
            }

            return rtas;
        }

        /// <summary>
        /// Determines whether a reset of the platform is needed.
        /// </summary>
        /// <param name="flash">Indicates whether the image is written to flash.</param>
        /// <returns><c>true</c> if a reset of the platform is needed, otherwise <c>false</c>.</returns>
        private bool IsResetNeeded(bool flash)
        {
            bool isResetNeeded = false;
            IPlatformObject firstMember = (this.OwnerPlatform as MPPlatform).Platforms.FirstOrDefault();
            if (firstMember != null)
            {
                // An Mp2Dualcore platform is never reset, and only the first member's type decides
                // this.
                if (firstMember.ProvidedPlatformType != PlatformType.Mp2Dualcore)
                {
                    if (flash)
                    {
                        isResetNeeded = true;
                    }
                    else
                    {
                        // Without flash, a reset is needed only when some member is a multicore
                        // device. The Cast throws if a member does not implement IMCInformation.
                        isResetNeeded = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMCInformation>().FirstOrDefault(x => x.InstanceIsMCDevice()) != null;
                    }   
                }
            }

            return isResetNeeded;
        }

        /// <summary>
        /// Loads the given real-time application file on the platform.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="loadedApplication">Contains the loaded application.</param>
        /// <returns>The result code of the operation.</returns>
        /// <remarks>
        /// It stops the real-time processors of all member platforms. If needed, the platforms
        /// and all peripheral boards are reset.
        /// Afterwards, the given real-time application file is downloaded to all connected platforms.
        /// </remarks>
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication)
        {
            PNGDownloadResult result = PNGDownloadResult.RealTimeApplicationLoadError;
            loadedApplication = null;

            // The clib wrapper is created per call and disposed in finally. A null factory or null
            // wrapper leaves the result as a load error.
            IClibAccessWrapperFactory factory = (((BasePlatformNG) OwnerPlatform).FeatureManager as IObjectFactory).CreateFromQualifiedName <IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory);
            if (factory != null)
            {
                IClibAccessManagement clibManagement = null;
                try
                {
                    ConnectionType conType = (ConnectionType)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                    clibManagement = factory.Create();
                    if (clibManagement != null)
                    {
                        clibManagement.Initialize("MPDM", conType);
                        result = LoadRealTimeApplication(application, steerer, clibManagement, out loadedApplication);
                    }
                }
                finally
                {
                    // The wrapper is disposed only if it implements IDisposable.
                    if (clibManagement is IDisposable)
                    {
                        ((IDisposable)clibManagement).Dispose();
                    }

                    clibManagement = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the given real-time application file on the platform.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="clibManagement">The <see cref="IClibAccessManagement">clib</see>.</param>
        /// <param name="loadedApplication">Contains the loaded application.</param>
        /// <returns>The result code of the operation.</returns>
        /// <remarks>
        /// It stops the real-time processors of all member platforms. If needed, the platforms
        /// and all peripheral boards are reset.
        /// Afterwards, the given real-time application file is downloaded to all connected platforms.
        /// </remarks>
        public PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, IClibAccessManagement clibManagement, out IRealTimeApplication loadedApplication)
        {
            loadedApplication = null;
            PNGDownloadResult result = LoadRealTimeApplication(application, steerer, Guid.Empty, clibManagement);
            // An application reported as already loaded is recorded as the loaded application too.
            if (result == PNGDownloadResult.Success || result == PNGDownloadResult.RTAAlreadyLoaded)
            {
                loadedApplication = new RealTimeApplication(application, Path.GetFileNameWithoutExtension(application), File.GetCreationTime(application));
                this.loadedApplication = loadedApplication;
            }

            return result;
        }

        /// <summary>
        /// Loads a real-time application file to a member of a Multiprocessor Platform.
        /// </summary>
        /// <param name="loadOptions">Loading options.</param>
        /// <param name="platformAccess">The clib access object that contains a valid device handle.</param>
        /// <param name="mappingElement">Key Value Pair containing RtpInformation and the platform to be used.</param>
        /// <returns>Result code of loading the real-time application.</returns>
        private static PNGDownloadResult LoadMemberRTApplication(LoadOption loadOptions, IClibPlatformAccess platformAccess, ref KeyValuePair <IRtpInfo, IPlatformObject> mappingElement)
        {
            PNGDownloadResult result = PNGDownloadResult.RealTimeApplicationLoadError;
            string path = mappingElement.Key.TargetPath;

            IMultiprocessorMember mpMember = mappingElement.Value as IMultiprocessorMember;
            if (mpMember != null)
            {
                // A null return from the member load is mapped to UserCanceled. The caller treats
                // every non-Success result alike.
                if (mpMember.LoadMPApplication(path, loadOptions, platformAccess) == null)
                {
                    result = PNGDownloadResult.UserCanceled;
                }
                else
                {
                    result = PNGDownloadResult.Success;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts the loading process of a real-time application for a member of a Multiprocessor Platform as a task.
        /// </summary>
        /// <param name="loadOptions">Loading options.</param>
        /// <param name="mappingElement">Key Value Pair containing RtpInformation and the platform to be used.</param>
        /// <returns>Result code of the loading process.</returns>
        private static System.Threading.Tasks.Task <PNGDownloadResult> BeginLoadMemberRTApplication(LoadOption loadOptions, ref KeyValuePair <IRtpInfo, IPlatformObject> mappingElement)
        {
            System.Threading.Tasks.Task <PNGDownloadResult> beginDownloadTask = new System.Threading.Tasks.Task <PNGDownloadResult>(
                (obj) =>
            {
                PNGDownloadResult result = PNGDownloadResult.UserCanceled;
                // The state object is a boxed copy of the pair, so the task never sees later
                // changes to the caller's variable.
                KeyValuePair <IRtpInfo, IPlatformObject> parameterObject = (KeyValuePair <IRtpInfo, IPlatformObject>)obj;
                string path = parameterObject.Key.TargetPath;

                INonControllableRTApplicationSupportingPlatform rtPlatform = parameterObject.Value as INonControllableRTApplicationSupportingPlatform;

                if (rtPlatform != null)
                {
                    if (rtPlatform.LoadRTApplication(path, loadOptions) != null)
                    {
                        result = PNGDownloadResult.Success;
                    }
                }

                return result;
            }, mappingElement);

            // The task is started before it is returned, so callers must not call Start again.
            beginDownloadTask.Start();
            return beginDownloadTask;
        }

        /// <summary>
        /// Resets all physical MicroLabBox Processing Units.
        /// </summary>
        /// <param name="loadToFlash">if true, resets will be performed in flash mode</param>
        /// <param name="clibManagement">Contains logic for accessing the driver interface to the real-time processor.</param>
        /// <returns>True if reset was successful, otherwise false.</returns>
        private bool ResetAllPhysicalBoards(bool loadToFlash, IClibAccessManagement clibManagement)
        {
            bool success = true;
            // Each physical board is reset once. A single-core device qualifies directly, while a
            // multicore device qualifies only through its core 0 member.
            IEnumerable <IMCInformation> mpMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMCInformation>().Where(
                x =>
                {
                    bool retVal = false;
                    if (!x.InstanceIsMCDevice())
                    {
                        retVal = true;
                    }
                    else
                    {
                        retVal = x.GetCurrentCoreNumber() == 0;
                    }

                    return retVal;
                });

            // Multicore members whose available core count differs from the total core count must
            // have their processor stopped before the board reset.
            IEnumerable <IMCInformation> secondaryMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMCInformation>().Where(
                x =>
                {
                    if (x.InstanceIsMCDevice() && x.GetNumberOfAvailableCores() != x.GetTotalNumberOfCores())
                    {
                        return true;
                    }

                    return false;
                });

            ConnectionType conType = (ConnectionType)((this.OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
            Dictionary <int, ClibAccessHelper> clibHelperMap = new Dictionary <int, ClibAccessHelper>();
            (this.OwnerPlatform as MPPlatform).Platforms.Cast <IPlatformInformation>().ToList().ForEach(
                mpMember =>
            {
                int portAddress = (int)mpMember.GetPlatformInformation(PlatformInformation.PortAddress);
                // One access helper per port address. A later member with the same port reuses
                // the earlier entry, so each port is opened once and disposed once.
                if (!clibHelperMap.ContainsKey(portAddress))
                {
                    clibHelperMap[portAddress] = new ClibAccessHelper(portAddress, conType, clibManagement);
                }
            });

            try
            {
                List <IMCInformation> secondaryBoards = new List <IMCInformation>();
                if (secondaryMembers.Count() > 0)
                {
                    foreach (var mpMember in secondaryMembers)
                    {
                        if (mpMember is BasePlatformNG)
                        {
                            PhsDownloadManager pd = ((mpMember as BasePlatformNG).DownloadManager as PhsDownloadManager);
                            if (pd != null)
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                bool tmpsuccess = pd.StopRtp(clibHelperMap[portAddress].PlatformAccess);
                                if (tmpsuccess)
                                {
                                    secondaryBoards.Add(mpMember);
                                }
                                else
                                {
                                    this.MessageWrapper.SubmitAndForget(new ErrorStopRtpOnMember((mpMember as BasePlatformNG).PoName));
                                }

                                success &= tmpsuccess;
                            }
                        }
                    }

                    // Gives the stopped secondary cores 500 ms to settle before any board is
                    // reset. This runs only if at least one secondary member exists.
                    System.Threading.Thread.Sleep(500);
                }

                // The reset phase is skipped entirely if any secondary stop failed. Stop failures
                // are already reported per member.
                if (success)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ////reset
                        List <IMultiprocessorMember> resetMembers = new List <IMultiprocessorMember>();
                        // Each reset outcome is tracked per member, so the failure branch below
                        // can restart only the boards that actually reset.
                        mpMembers.Cast <IMultiprocessorMember>().ToList().ForEach(
                            mpMember =>
                        {
                            int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                            bool tmpsuccess = mpMember.ResetRtp(clibHelperMap[portAddress].PlatformAccess);
                            if (tmpsuccess)
                            {
                                resetMembers.Add(mpMember);
                            }
                            else
                            {
                                this.MessageWrapper.SubmitAndForget(new ErrorResetOnMember((mpMember as BasePlatformNG).PoName));
                            }

                            success &= tmpsuccess;
                        });

                        // Short 100 ms pause after the resets before the hardware-check keyword is
                        // written.
                        System.Threading.Thread.Sleep(100);

                        (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMultiprocessorMember>().ToList().ForEach(
                            (mpMember) =>
                        {
                            int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                            mpMember.WriteHWCheckKeyword(clibHelperMap[portAddress].PlatformAccess);
                        });

                        if (success)
                        {
                            mpMembers.Cast <IMultiprocessorMember>().ToList().ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                mpMember.StartHardwareCheckLoop(clibHelperMap[portAddress].PlatformAccess);
                            });

                            (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMultiprocessorMember>().ToList().ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                // Timeout in milliseconds. The message reports it in seconds, here
                                // 15.
                                const int Timeout = 15000;
                                bool tmpsuccess = mpMember.WaitForHardwareCheckLoop(Timeout, clibHelperMap[portAddress].PlatformAccess);
                                if (!tmpsuccess)
                                {
                                    this.MessageWrapper.SubmitAndForget(new ErrorStartHwCheckloopOnMember((mpMember as BasePlatformNG).PoName, Timeout / 1000));
                                }

                                success &= tmpsuccess;
                            });

                            // I/O is reset only through the primary members, once per physical
                            // board.
                            mpMembers.Cast <IMultiprocessorMember>().ToList().ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                mpMember.ResetIO(clibHelperMap[portAddress].PlatformAccess);
                            });
                        }
                        else
                        {
                            // This is the partial failure path. Boards that did reset are still
                            // brought back into the check loop so they are not left halted.
                            // Success stays false whatever happens here.
                            List <IMultiprocessorMember> membersToBeStarted = new List <IMultiprocessorMember>();
                            resetMembers.ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                // Sibling cores of a reset multicore board are affected by that
                                // reset, so they are waited on as well.
                                membersToBeStarted.AddRange(GetMCMembers(mpMember));
                                mpMember.StartHardwareCheckLoop(clibHelperMap[portAddress].PlatformAccess);
                            }
                                );

                            membersToBeStarted.ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                const int Timeout = 15000;
                                bool tmpsuccess = mpMember.WaitForHardwareCheckLoop(Timeout, clibHelperMap[portAddress].PlatformAccess);
                                if (!tmpsuccess)
                                {
                                    this.MessageWrapper.SubmitAndForget(new ErrorStartHwCheckloopOnMember((mpMember as BasePlatformNG).PoName, Timeout / 1000));
                                }
                            }
                                );

                            resetMembers.ForEach(
                                (mpMember) =>
                            {
                                int portAddress = (int)(mpMember as BasePlatformNG).GetPlatformInformation(PlatformInformation.PortAddress);
                                mpMember.ResetIO(clibHelperMap[portAddress].PlatformAccess);
                            });
                        }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            finally
            {
                // All helpers are disposed even when a stop, reset or wait throws.
                foreach (var portAddress in clibHelperMap.Keys)
                {
                    clibHelperMap[portAddress].Dispose();
                }

                clibHelperMap.Clear();
            }

            return success;
        }

        /// <summary>
        /// Gets all member platforms of a Multiprocessor Platform that must be accessed in case
        /// of a reset, because the reset of a member platform effects this platform, too.
        /// </summary>
        /// <param name="member">Given platform member.</param>
        /// <returns>List of members affected by the reset.</returns>
        private IEnumerable <IMultiprocessorMember> GetMCMembers(IMultiprocessorMember member)
        {
            List <IMultiprocessorMember> returnCollection = new List <IMultiprocessorMember>();
            returnCollection.Add(member);

            // Non-multicore members return only themselves.
            IMCInformation source = member as IMCInformation;
            if (source != null && source.InstanceIsMCDevice())
            {
                int portAddress = (int)(source as IPlatformInformation).GetPlatformInformation(PlatformInformation.BoardAddress);
                long sourceCore = source.GetCurrentCoreNumber();
                long num = source.GetNumberOfAvailableCores();
                for (long core = 0; core < num; core++)
                {
                    if (core != sourceCore)
                    {
                        long diffCore = core - sourceCore;
                        // Sibling cores of one board sit 16 board addresses apart, so the offset
                        // is relative to the current core. For example, source core 1 at board
                        // address 48 gives core 0 at 32 and core 2 at 64. A negative difference is
                        // intended.
                        int currentPortAddress = portAddress + 16 * Convert.ToInt32(diffCore);
                        IMultiprocessorMember destination =
                            (this.OwnerPlatform as MPPlatform).Platforms.FirstOrDefault(x => (currentPortAddress == (int)(x as IPlatformInformation).GetPlatformInformation(PlatformInformation.BoardAddress))) as IMultiprocessorMember;
                        if (destination != null)
                        {
                            returnCollection.Add(destination);
                        }
                    }
                }
            }

            return returnCollection;
        }

        /// <summary>
        /// Called whenever the progress of the download changes.
        /// </summary>
        public override event EventHandler <RtaLoadProgressEventArgs> DownloadProgressed;

        /// <summary>
        /// Called in order to inform clients about the start of the download process.
        /// </summary>
        /// <param name="application">FileName of the application.</param>
        private void StartDownloadProgress(string application)
        {
            if (DownloadProgressed != null)
            {
                RtaLoadProgressEventArgs progArgs =
                    new RtaLoadProgressEventArgs(0)
                {
                    Application = application,
                    Message = string.Empty,
                    Status = PNGDownloadStatus.DownloadStarted
                };

                // Exceptions thrown by event handlers are handed to a callback that ignores them,
                // so a faulty listener cannot abort the download.
                DynamicDelegateInvoker.InvokeEvent<RtaLoadProgressEventArgs, Exception>(DownloadProgressed, this, progArgs,                
                    exInfo =>
            {
                return;
            });
            }
        }

        /// <summary>
        /// Called in order to inform clients about the end of the download process.
        /// </summary>
        /// <param name="application">FileName of the application.</param>
        private void StopDownloadProgress(string application)
        {
            if (DownloadProgressed != null)
            {
                RtaLoadProgressEventArgs progArgs = new RtaLoadProgressEventArgs(100)
                {
                    Application = application,
                    Message = string.Empty,
                    Status = PNGDownloadStatus.DownloadCompleted
                };

                DynamicDelegateInvoker.InvokeEvent<RtaLoadProgressEventArgs, Exception>(DownloadProgressed, this, progArgs, 
                    exInfo =>
                {
                    return;
                });
            }
        }

        /// <summary>
        /// Called in order to inform clients about the current download progress.
        /// </summary>
        /// <param name="application">FileName of the application.</param>
        /// <param name="progress">Progress in percent.</param>
        /// <param name="message">Current download progress.</param>
        private void UpdateDownloadProgress(string application, int progress, string message)
        {
            if (DownloadProgressed != null)
            {
                RtaLoadProgressEventArgs progArgs = new RtaLoadProgressEventArgs(progress)
                {
                    Application = application,
                    Message = message,
                    Status = PNGDownloadStatus.DownloadStarted
                };

                DynamicDelegateInvoker.InvokeEvent<RtaLoadProgressEventArgs, Exception>(DownloadProgressed, this, progArgs, 
                    exInfo =>
                {
                    return;
                });
            }
        }

        /// <summary>
        /// Loads the given real-time application file on a platform.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="applicationGuid">
        /// The id of the application to load or <see cref="Guid.Empty" /> if to be
        /// coded by the real-time processor.
        /// </param>
        /// <param name="clibManagement">The <see cref="IClibAccessManagement">clib</see>.</param>
        /// <returns>The result code of the operation.</returns>
        public PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid, IClibAccessManagement clibManagement)
        {
            PerformanceTimerHelper ph = new PerformanceTimerHelper();
            ph.StartPerformanceTimer("LoadRealTimeApplication");
            PNGDownloadResult result = PNGDownloadResult.RealTimeApplicationLoadError;

            ISdfParser2 sps = featureManager.GetFeature("SdfParserProvider") as ISdfParser2;
            if (sps != null)
            {
                // Only multicore system descriptions are accepted. Any other type reports an error
                // and leaves the result as a load error.
                ISdfParseResult2 sdfResult = sps.ParseCompleteFile(application);
                if (sdfResult.SystemType == SystemType.MultiProcessor)
                {
                    IEnumerable <IMultiprocessorMember> mpMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMultiprocessorMember>();

                    Dictionary <IRtpInfo, IPlatformObject> mapping = new Dictionary <IRtpInfo, IPlatformObject>();
                    bool daemonMode = false;
                    // Parts are processed in ServiceId order, and each processor name is matched
                    // case-insensitively to a member.
                    foreach (IRtpInfo rtInfo in sdfResult.RtpInfos.OrderBy(x => x.ServiceId))
                    {
                        if (rtInfo.Enabled)
                        {
                            string processorName = rtInfo.Name;
                            IMultiprocessorMember platformObject = mpMembers.FirstOrDefault(x => string.Equals(x.ProcessorName, processorName, StringComparison.CurrentCultureIgnoreCase));
                            if (platformObject == null)
                            {
                                // An unmatched enabled part still gets a null entry in the
                                // mapping, so the check below aborts the load.
                                this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorNoProcessorName(processorName, processorName), OwnerPlatform.PoName));
                            }

                            mapping[rtInfo] = platformObject as IPlatformObject;
                        }
                        else
                        {
                            daemonMode = true;
                            mapping[rtInfo] = null;
                        }
                    }

                    // The load is aborted before any hardware is touched if an enabled part has no
                    // member.
                    if (mapping.Any(x => (x.Key.Enabled && x.Value == null)))
                    {
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorUnsufficientMembers(), OwnerPlatform.PoName));
                        return result;
                    }

                    IEnumerable <IRTApplicationSupportingPlatform> allMPMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IRTApplicationSupportingPlatform>();
                    Dictionary <int, ClibAccessHelper> clibHelperMap = new Dictionary <int, ClibAccessHelper>();

                    try
                    {
                        // 1. notify UI to show progress indicator
                        StartDownloadProgress(application);

                        // 2. reset platform
                        bool writingToFlash = IsDownloadTargetFlash(steerer, application, OwnerPlatform.PoName);
                        // The reset outcome does not stop the load. Stopping and loading follow
                        // regardless.
                        if (IsResetNeeded(writingToFlash))
                        {
                            this.UpdateDownloadProgress(application, 1, "Resetting processor boards...");
                            this.ResetAllPhysicalBoards(writingToFlash, clibManagement);
                        }

                        // A fresh set of helpers is created after the reset, because the reset
                        // opens and disposes its own set.
                        ConnectionType conType = (ConnectionType)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                        (this.OwnerPlatform as MPPlatform).Platforms.Cast <IPlatformInformation>().ToList().ForEach(
                            mpMember =>
                        {
                            int portAddress = (int)mpMember.GetPlatformInformation(PlatformInformation.PortAddress);
                            if (!clibHelperMap.ContainsKey(portAddress))
                            {
                                clibHelperMap[portAddress] = new ClibAccessHelper(portAddress, conType, clibManagement);
                            }
                        }
                            );

                        // stop RTPs
                        this.UpdateDownloadProgress(application, 20, "Stopping real-time processors...");
                        // Every member is stopped before any part is loaded, including members
                        // that receive no part.
                        foreach (IRTApplicationSupportingPlatform rtp in allMPMembers)
                        {
                            int portAddress = (int)(rtp as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress);
                            (((rtp as BasePlatformNG).DownloadManager) as PhsDownloadManager).StopRtp(clibHelperMap[portAddress].PlatformAccess);
                        }

                        if (daemonMode)
                        {
                            // Daemon mode applies when at least one part is disabled. Every mapped
                            // member then receives the same CPU array, so each knows which slots
                            // are occupied.
                            List <int> optionalCPUArray = new List <int>();
                            foreach (IRtpInfo info in mapping.Keys)
                            {
                                // Disabled parts and unmapped entries contribute 0. The array gets
                                // exactly one slot per mapping key, in key enumeration order.
                                int cpu = 0;
                                if (info.Enabled)
                                {
                                    IPlatformInformation pi = mapping[info] as IPlatformInformation;
                                    if (pi != null)
                                    {
                                        // The information value is boxed as uint. Unboxing it
                                        // straight to int would throw InvalidCastException, so it
                                        // is unboxed to uint first and then converted.
                                        cpu = (int)(uint)pi.GetPlatformInformation(PlatformInformation.ProcessorId);
                                    }
                                }

                                optionalCPUArray.Add(cpu);
                            }

                            foreach (IMultiprocessorMember mpMember in mapping.Values.Where(x => x != null).Cast <IMultiprocessorMember>())
                            {
                                int portAddress = (int)(mpMember as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress);
                                mpMember.WriteOptionalCPUArray(optionalCPUArray, clibHelperMap[portAddress].PlatformAccess);
                            }
                        }
                        else
                        {
                            // Without disabled parts, any CPU array left from an earlier
                            // daemon-mode load is cleared on every mapped member.
                            foreach (IMultiprocessorMember mpMember in mapping.Values.Where(x => x != null).Cast <IMultiprocessorMember>())
                            {
                                int portAddress = (int)(mpMember as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress);
                                mpMember.ClearOptionalCPUArray(clibHelperMap[portAddress].PlatformAccess);
                            }
                        }

                        // ExperimentState is always requested, Flash is added when the target
                        // is flash memory, and LoadAndStart when the steerer starts the application.
                        LoadOption loadOptions = LoadOption.ExperimentState;
                        if (writingToFlash)
                        {
                            loadOptions = loadOptions | LoadOption.Flash;
                        }

                        if (Convert.ToBoolean(steerer?.Query("AutoStart", application) ?? true))
                        {
                            loadOptions = loadOptions | LoadOption.LoadAndStart;
                        }

                        int coreNumber = mapping.Values.Where(x => x != null).Count();
                        if (coreNumber > 0)
                        {
                            // The remaining 60 percent is split evenly across the loaded members.
                            // Three members get 20 each, giving 40 → 60 → 80 → 100. Seven members
                            // get 8 each by integer division and end at 96, not 100. With zero
                            // members the value stays 0.
                            coreNumber = 60 / coreNumber;
                        }

                        int lastProgress = 40;

                        // Success is assumed until a member fails. With no mapped parts the result
                        // stays Success.
                        result = PNGDownloadResult.Success;
                        foreach (IRtpInfo e in sdfResult.RtpInfos)
                        {
                            KeyValuePair <IRtpInfo, IPlatformObject> localobj = new KeyValuePair <IRtpInfo, IPlatformObject>(e, mapping[e]);

                            // Disabled parts are skipped, but they still keep their slot in the
                            // CPU array.
                            if (localobj.Value != null)
                            {
                                string appName = new FileInfo(localobj.Key.TargetPath).Name;
                                string platformName = ((BasePlatform)(BasePlatformNG)localobj.Value).PlatformName;
                                int portAddress = (int)(localobj.Value as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress);

                                this.UpdateDownloadProgress(application, lastProgress, "Loading real-time application " + appName + " on " + platformName);
                                PNGDownloadResult tmpresult = LoadMemberRTApplication(loadOptions, clibHelperMap[portAddress].PlatformAccess, ref localobj);

                                if (tmpresult != PNGDownloadResult.Success)
                                {
                                    result = PNGDownloadResult.RealTimeApplicationLoadError;
                                    // The first failing member ends the loop. Later members keep
                                    // their stopped state and are not loaded.
                                    break;
                                }                                

                                lastProgress += coreNumber;

                                this.UpdateDownloadProgress(application, lastProgress, "Loading real-time application " + appName + " on " + platformName);
                            }
                        }
                    }
                    finally
                    {
                        // Helpers are disposed and the completion event is raised even after a
                        // failure or an exception.
                        foreach (int port in clibHelperMap.Keys)
                        {
                            clibHelperMap[port].Dispose();
                        }

                        clibHelperMap.Clear();
                        this.StopDownloadProgress(application);
                    }
                }
                else
                {
                    this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorWrongSystemType(), OwnerPlatform.PoName));
                }
            }

            ph.StopPerformanceTimer("LoadRealTimeApplication");
            return result;
        }

        /// <summary>
        /// Loads the given real-time application file on a platform.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="applicationGuid">
        /// The id of the application to load or Guid.Empty if to be
        /// coded by the real-time processor.
        /// </param>
        /// <returns>The result code of the operation.</returns>
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid)
        {
            PNGDownloadResult result = PNGDownloadResult.RealTimeApplicationLoadError;

            IClibAccessWrapperFactory factory = (((BasePlatformNG) OwnerPlatform).FeatureManager as IObjectFactory).CreateFromQualifiedName <IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory);
            if (factory != null)
            {
                IClibAccessManagement clibManagement = null;
                try
                {
                    ConnectionType conType = (ConnectionType)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                    clibManagement = factory.Create();
                    if (clibManagement != null)
                    {
                        clibManagement.Initialize("MPDM", conType);
                        result = LoadRealTimeApplication(application, steerer, applicationGuid, clibManagement);
                    }
                }
                finally
                {
                    if (clibManagement is IDisposable)
                    {
                        ((IDisposable)clibManagement).Dispose();
                    }

                    clibManagement = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the member real-time application needs a reload,
        /// because it is out of date.
        /// </summary>
        /// <param name="item">Name and platform of the real-time application.</param>
        /// <param name="rtPlatform">The platform.</param>
        /// <returns>If <c>true</c> the real-time application needs a reload otherwise <c>false</c>.</returns>
        private static bool MemberNeedsReload(KeyValuePair <IRtpInfo, IPlatformObject> item, INonControllableRTApplicationSupportingPlatform rtPlatform)
        {
            bool result = true;

            DateTime fileDateTime = File.GetLastWriteTime(item.Key.TargetPath);

            // The file time is shifted by one hour when the file's DST state differs from the
            // current one. For example, a file written in summer and checked in winter is moved
            // back 1 h. The processor's time carries no DST information to compare against.
            if (fileDateTime.IsDaylightSavingTime() != TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
            {
                // Adjust time for 1 hour (daylight saving time) because it can not be queried from real-time processor
                if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                {
                    fileDateTime = fileDateTime.AddHours(1);
                }
                else
                {
                    fileDateTime = fileDateTime.AddHours(-1);
                }
            }

            // 10,000,000 ticks of 100 ns is one second. A build time within one second of the
            // file's write time, plus an equal file name, counts as up to date. Only the first
            // entry of RTApplications is compared.
            if ((Math.Abs(rtPlatform.RTApplications[0].BuildDateTime.Subtract(fileDateTime).Ticks) < 10000000) &&
                (string.Equals(Path.GetFileName(rtPlatform.RTApplications[0].FullPath), Path.GetFileName(item.Key.TargetPath), StringComparison.InvariantCultureIgnoreCase)))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Determines whether any member application is terminated.
        /// </summary>
        /// <param name="clibManagement">The <see cref="IClibAccessManagement">clib</see>.</param>
        /// <returns>
        /// If <c>true</c> at least on member application ist terminated otherwise <c>false</c>.
        /// </returns>
        internal bool IsAnyMemberApplicationTerminated(IClibAccessManagement clibManagement)
        {
            bool terminatedApplicationExist = false;

            IEnumerable <IMultiprocessorMember> mpMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMultiprocessorMember>();
            ConnectionType conType = (ConnectionType)((this.OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));

            foreach (IMultiprocessorMember itemMPMember in mpMembers)
            {
                using (ClibAccessHelper accessHelper = new ClibAccessHelper((int)(itemMPMember as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress), conType, clibManagement))
                {                    
                    if (itemMPMember.IsMemberApplicationTerminated(accessHelper.PlatformAccess))
                    {
                        terminatedApplicationExist = true;
                        break;
                    }
                }
            }

            return terminatedApplicationExist;
        }

        /// <summary>
        /// Stops the application that is currently loaded.
        /// </summary>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="clibManagement">The <see cref="IClibAccessManagement">clib</see>.</param>
        /// <returns>The result code of the operation.</returns>
        /// <remarks>
        /// Depending on the processor state of the platform members, this method asks the
        /// steerer whether to stop the application or not.
        /// If the steerer does not allow to stop the application,
        /// <see cref="PNGDownloadResult.UserCanceled"/> is being returned.
        /// Otherwise, all physical boards are reset if needed, or the real-time
        /// processors of the primary cores are stopped.
        /// The stored loaded application is reset.
        /// </remarks>
        public PNGDownloadResult StopRtp(ISteerer steerer, IClibAccessManagement clibManagement)
        {
            PerformanceTimerHelper performanceTimerHelper = new PerformanceTimerHelper();
            performanceTimerHelper.StartPerformanceTimer("StopRtp");

            PNGDownloadResult result = PNGDownloadResult.Success;
            IEnumerable <IPlatformInformation> platformMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IPlatformInformation>();
            // The user is asked only when some member is Stopped or in Error. The query result
            // must be a boxed bool.
            if (platformMembers.Any(x =>
            {
                ProcessorState state = (ProcessorState)x.GetPlatformInformation(PlatformInformation.ProcessorState);
                return state == ProcessorState.Stopped || state == ProcessorState.Error;
            }) && !(bool)steerer.Query("StopMPRtp"))
            {
                result = PNGDownloadResult.UserCanceled;
            }

            if (result == PNGDownloadResult.Success)
            {
                // With a reset, all boards are reset instead of stopped. The reset result decides
                // success.
                if (IsResetNeeded(false))
                {
                    if (!this.ResetAllPhysicalBoards(false, clibManagement))
                    {
                        result = PNGDownloadResult.RealTimeApplicationLoadError;
                    }
                }
                else
                {
                    ConnectionType conType = (ConnectionType)((this.OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                    // Without a reset, only primary cores are stopped. Secondary cores are
                    // expected to follow their primary.
                    foreach (IRTApplicationSupportingPlatform rtp in platformMembers.Where(x => (bool)x.GetPlatformInformation(PlatformInformation.IsPrimaryCore)).Cast <IRTApplicationSupportingPlatform>())
                    {
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            PhsDownloadManager manager = ((rtp as BasePlatformNG).DownloadManager) as PhsDownloadManager;
                            using (ClibAccessHelper accessHelper = new ClibAccessHelper((int)(rtp as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress), conType, clibManagement))
                            {                                
                                if (!manager.StopRtp(accessHelper.PlatformAccess))
                                {
                                    result = PNGDownloadResult.RealTimeApplicationLoadError;
                                }
                            }
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }

                // The tracked application is cleared whenever stopping was attempted, even if a
                // stop failed.
                this.loadedApplication = null;
            }

            performanceTimerHelper.StopPerformanceTimer("StopRtp");
            return result;
        }

        /// <summary>
        /// Determines whether the application referred to by the full name specified
        /// by <paramref name="application" /> is already loaded.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="applicationID">The id of the application as string.</param>
        /// <param name="loadedApplication">Contains the loaded application.</param>
        /// <returns>
        /// The result code of the operation.
        /// </returns>
        public override bool AlreadyLoaded(string application, ISteerer steerer, string applicationID, out IRealTimeApplication loadedApplication)
        {
            bool result = false;
            loadedApplication = null;

            IClibAccessWrapperFactory factory = (((BasePlatformNG) OwnerPlatform).FeatureManager as IObjectFactory).CreateFromQualifiedName <IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory);
            if (factory != null)
            {
                IClibAccessManagement clibManagement = null;
                try
                {
                    ConnectionType conType = (ConnectionType)((OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                    clibManagement = factory.Create();
                    if (clibManagement != null)
                    {
                        clibManagement.Initialize("MPDM", conType);
                        result = AlreadyLoaded(application, steerer, applicationID, clibManagement, out loadedApplication);
                    }
                }
                finally
                {
                    if (clibManagement is IDisposable)
                    {
                        ((IDisposable)clibManagement).Dispose();
                    }

                    clibManagement = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the application referred to by the full name specified
        /// by <paramref name="application" /> is already loaded.
        /// </summary>
        /// <param name="application">The real-time application name.</param>
        /// <param name="steerer">Steerer for user inputs.</param>
        /// <param name="applicationID">The id of the application as string.</param>
        /// <param name="clibManagement">The <see cref="IClibAccessManagement">clib</see>.</param>
        /// <param name="loadedApplication">The IRealTimeApplication of the loaded application.</param>
        /// <returns>The result code of the operation.</returns>
        /// <remarks>
        /// This method checks for each member whether the application part
        /// assigned to it is already loaded on that member.
        /// </remarks>
        public bool AlreadyLoaded(string application, ISteerer steerer, string applicationID, IClibAccessManagement clibManagement, out IRealTimeApplication loadedApplication)
        {
            loadedApplication = null;

            ISdfParser2 sps = featureManager.GetFeature("SdfParserProvider") as ISdfParser2;
            if (sps != null)
            {
                ISdfParseResult2 sdfResult = sps.ParseCompleteFile(application);
                if (sdfResult.SystemType == SystemType.MultiProcessor)
                {
                    // A description without any enabled part never counts as loaded.
                    if (!sdfResult.RtpInfos.Any(x => x.Enabled))
                    {
                        return false;
                    }

                    // The platform type of the first member is compared only with that of the
                    // first part.
                    PlatformType appType = (((IPlatformObjectBase)((this.OwnerPlatform as MPPlatform).Platforms.First())).ProvidedPlatformType);
                    int sdfType = sdfResult.RtpInfos.First().PlatformType;
                    if (appType != (PlatformType)sdfType)
                    {
                        return false;
                    }

                    IEnumerable <IMultiprocessorMember> mpMembers = (this.OwnerPlatform as MPPlatform).Platforms.Cast <IMultiprocessorMember>();

                    Dictionary <IRtpInfo, IPlatformObject> mapping = new Dictionary <IRtpInfo, IPlatformObject>();
                    foreach (IRtpInfo rtInfo in sdfResult.RtpInfos.OrderBy(x => x.ServiceId))
                    {
                        if (rtInfo.Enabled)
                        {
                            string processorName = rtInfo.Name;

                            IMultiprocessorMember platformObject = mpMembers.FirstOrDefault(x => string.Equals(x.ProcessorName, processorName, StringComparison.CurrentCultureIgnoreCase));
                            if (platformObject == null)
                            {
                                // Any part without a matching member means the application is not
                                // loaded as described.
                                return false;
                            }

                            mapping[rtInfo] = platformObject as IPlatformObject;
                        }
                        else
                        {
                            mapping[rtInfo] = null;
                        }
                    }

                    ConnectionType conType = (ConnectionType)((this.OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType));
                    foreach (KeyValuePair <IRtpInfo, IPlatformObject> localobj in mapping)
                    {
                        IRealTimeApplication localAppobj = null;
                        if (localobj.Value != null)
                        {
                            using (ClibAccessHelper accessHelper = new ClibAccessHelper((int)(localobj.Value as IPlatformInformation).GetPlatformInformation(PlatformInformation.PortAddress), conType, clibManagement))
                            {
                                // An empty application ID becomes Guid.Empty. A malformed
                                // non-empty ID makes the Guid constructor throw FormatException.
                                Guid guidTarget = string.IsNullOrEmpty(localobj.Key.ApplicationID) ? Guid.Empty : new Guid(localobj.Key.ApplicationID);
                                PhsDownloadManager manager = ((localobj.Value as BasePlatformNG).DownloadManager) as PhsDownloadManager;
                                // Every mapped member must report its own part as loaded, and the
                                // first mismatch returns false.
                                if (manager == null || !manager.AlreadyLoaded(localobj.Key.TargetPath, steerer, guidTarget.ToString(), accessHelper.PlatformAccess, out localAppobj))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // An already tracked application object is reused. Otherwise a new one is created from
            // the file and tracked.
            loadedApplication = GetLoadedRealTimeApplication(application);
            if (loadedApplication == null)
            {
                loadedApplication = new RealTimeApplication(application, Path.GetFileNameWithoutExtension(application), File.GetCreationTime(application));
                this.loadedApplication = loadedApplication;
            }

            return true;
        }

        /// <summary>
        /// Creates the application object for the file specified by <paramref name="appPath"/>.
        /// </summary>
        /// <param name="appPath">App file path.</param>
        /// <returns>New instance of <see cref="IRealTimeApplication"/>.</returns>
        internal IRealTimeApplication CreateApplicationObjectForFile(string appPath)
        {
            // This replaces whichever application was tracked before.
            loadedApplication = new RealTimeApplication(appPath, Path.GetFileNameWithoutExtension(appPath), File.GetCreationTime(appPath));
            return loadedApplication;
        }
    }
}
