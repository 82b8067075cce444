/*
 * Base class for the PHS board download managers, which load an application onto a board through
 * an IPNGLoader and report progress. Each public load overload opens a ClibAccessHelper from the
 * board's port address, connection type and object factory, and disposes it when the load returns.
 * Some overloads first ask the steerer whether an application that is already loaded should be
 * loaded again. The core protected load runs in a fixed order: init the loader, stop the board
 * through the subclass's StopRtp, subscribe to progress, fire Started, lock the board, load to
 * flash or RAM, then unlock, unsubscribe and fire Finished. A successful load also resets the
 * platform's message counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Messages;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    /// <summary>
    /// The base of the download managers of the PHS boards: loads an application through the
    /// board's loader (to RAM or flash, as the steerer says), reports the loader's progress and
    /// stops the board's application; each board type says how it stops.
    /// </summary>
    public abstract class PhsDownloadManager : BaseDownloadManagerNG<IPNGLoader>
    {
        protected PhsDownloadManager(IPNGLoader source, IPlatformObject platform, MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler, IClibPlatformAccess platformAccess)
            : base(source, platform, msgWrapper, progressEventHandler)
        {
            PlatformAccess = platformAccess;
        }

        protected IPNGLoader Loader => Source;

        /// <summary>The platform's own handle of its board.</summary>
        protected IClibPlatformAccess PlatformAccess { get; }

        /// <summary>
        /// Reads the port address from the platform information, and falls back to 0 when the owner
        /// is not an IPlatformInformation or returns null.
        /// </summary>
        protected int BoardIndex => Convert.ToInt32((OwnerPlatform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.PortAddress) ?? 0);

        /// <summary>
        /// Unlike BoardIndex, this casts directly, so the owner must implement IPlatformInformation
        /// and return an InterfaceConnectionType. Net maps to Network, and every other value maps
        /// to Bus.
        /// </summary>
        protected ConnectionType ConnectionType => (InterfaceConnectionType)((IPlatformInformation)OwnerPlatform).GetPlatformInformation(PlatformInformation.InterfaceConnectionType) == InterfaceConnectionType.Net ? ConnectionType.Network : ConnectionType.Bus;

        /// <summary>
        /// This is null when the owner is not a BasePlatform or its feature manager is not an
        /// IObjectFactory.
        /// </summary>
        protected IObjectFactory ObjectFactory => (OwnerPlatform as BasePlatform)?.FeatureManager as IObjectFactory;

        /// <summary>Stops the board's application; true where it is stopped (or was not running).</summary>
        public abstract bool StopRtp(IClibPlatformAccess platformAccess);

        /// <summary>True where the board's application runs.</summary>
        protected bool IsRunning(IClibPlatformAccess platformAccess)
        {
            try
            {
                // A nonzero Clib answer means running, and a null access counts as not running.
                return platformAccess != null && platformAccess.ClibAccess.IsRunning() != 0;
            }
            catch (ClibAccessException)
            {
                // An access error is reported as not running instead of being thrown to the
                // caller.
                return false;
            }
        }

        /// <summary>The board runs the loaded application where the load starts it.</summary>
        protected void SetDSPApp(string application, IClibPlatformAccess platformAccess)
        {
            // StartAfterLoad is set from the steerer's "AutoStart" answer during the load, so this
            // call follows what that load chose. A path such as "dir\app.x" is passed as the file
            // name "app.x" and the directory "dir".
            if (Loader.StartAfterLoad)
            {
                platformAccess.ClibAccess.SetDSPApp(Path.GetFileName(application), Path.GetDirectoryName(application));
            }
        }

        protected void StartDownloadProgress(string application)
        {
            // The 0% Started event and the 100% Finished event bracket the loader's Updating
            // events.
            FireDownloadProgressed(new RtaLoadProgressEventArgs(0) { Application = application, Status = PNGDownloadStatus.Started }, this);
        }

        protected void StopDownloadProgress(string application)
        {
            FireDownloadProgressed(new RtaLoadProgressEventArgs(100) { Application = application, Status = PNGDownloadStatus.Finished }, this);
        }

        /// <summary>
        /// Whether to load: false with the result where the application is loaded already and the
        /// steerer does not want it again.
        /// </summary>
        protected bool GetLoadBehaviorFromSteerer(string application, Guid applicationGuid, ISteerer steerer, ClibAccessHelper clibHelper, ref PNGDownloadResult result)
        {
            // The load is skipped only when the application is found and the steerer answers
            // "LoadAgain" as false. A null steerer or a null answer becomes true, so the load goes
            // ahead.
            if (AlreadyLoaded(application, steerer, applicationGuid.ToString(), clibHelper.PlatformAccess, out IRealTimeApplication loaded)
                && !Convert.ToBoolean(steerer?.Query("LoadAgain", application) ?? true))
            {
                // Only this branch writes result, so on the load path the caller's initial value
                // stays unchanged.
                result = PNGDownloadResult.Success;
                return false;
            }
            return true;
        }

        /// <summary>True where the board holds the application (same file name) already.</summary>
        public virtual bool AlreadyLoaded(string application, ISteerer steerer, string applicationId, IClibPlatformAccess platformAccess, out IRealTimeApplication loadedApplication)
        {
            // Only file names are compared, case-insensitively, and the first match wins. For
            // example, "X:\a\Model.x" matches a loaded "Y:\b\model.X".
            loadedApplication = GetLoadedApplications().FirstOrDefault(app => string.Equals(Path.GetFileName(app.FullPath), Path.GetFileName(application), StringComparison.OrdinalIgnoreCase));
            return loadedApplication != null;
        }

        public bool AlreadyLoaded(string application, ISteerer steerer, string applicationId, ClibAccessHelper clibAccessHelper, ref IRealTimeApplication loadedApplication)
        {
            var loaded = AlreadyLoaded(application, steerer, applicationId, clibAccessHelper?.PlatformAccess, out IRealTimeApplication found);
            // When nothing is found, the caller's earlier value is kept instead of being
            // overwritten with null.
            loadedApplication = found ?? loadedApplication;
            return loaded;
        }

        public override bool AlreadyLoaded(string application, ISteerer steerer, string applicationId, out IRealTimeApplication loadedApplication)
        {
            return AlreadyLoaded(application, steerer, applicationId, PlatformAccess, out loadedApplication);
        }

        public override IEnumerable<IRealTimeApplication> GetLoadedApplications()
        {
            // Returns a snapshot list, or an empty list when the platform does not support
            // real-time applications.
            return (OwnerPlatform as IRTApplicationSupportingPlatform)?.RTApplications.Cast<IRealTimeApplication>().ToList() ?? new List<IRealTimeApplication>();
        }

        /// <summary>Loads the application onto the board over its own Clib connection.</summary>
        public virtual PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer)
        {
            // The helper's connection lives only for this load and is disposed when the load
            // returns or throws.
            using (var clibHelper = new ClibAccessHelper(BoardIndex, ConnectionType, ObjectFactory))
            {
                return LoadRealTimeApplication(application, steerer, clibHelper.PlatformAccess);
            }
        }

        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid)
        {
            using (var clibHelper = new ClibAccessHelper(BoardIndex, ConnectionType, ObjectFactory))
            {
                // Error is only a placeholder here, because GetLoadBehaviorFromSteerer sets
                // Success when it returns false.
                var result = PNGDownloadResult.Error;
                return GetLoadBehaviorFromSteerer(application, applicationGuid, steerer, clibHelper, ref result)
                    ? LoadRealTimeApplication(application, steerer, clibHelper.PlatformAccess)
                    : result;
            }
        }

        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication)
        {
            var result = LoadRealTimeApplication(application, steerer);
            // After a successful load this takes the first application the platform lists, and
            // gives null on failure.
            loadedApplication = result == PNGDownloadResult.Success ? GetLoadedApplications().FirstOrDefault() : null;
            return result;
        }

        /// <summary>Loads the application of a multiprocessor member over the given board access.</summary>
        public PNGDownloadResult LoadMemberApplication(string application, ISteerer steerer, IClibPlatformAccess platformAccess)
        {
            return LoadRealTimeApplication(application, steerer, platformAccess);
        }

        /// <summary>
        /// Stops the board's application, loads the application through the loader (to flash where
        /// the steerer says so; started where it says so) and reports the loader's progress.
        /// </summary>
        protected virtual PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, IClibPlatformAccess platformAccess)
        {
            var result = PNGDownloadResult.Error;
            // The method returns Error without stopping the board or firing events when the loader
            // is missing, the access is null or InitLoader fails. The loader receives a delegate,
            // so it reads ClibAccess only when it needs it.
            if (Loader == null || platformAccess == null || !Loader.InitLoader(() => platformAccess.ClibAccess))
            {
                return result;
            }

            // The result of StopRtp is ignored, and the load goes ahead either way.
            StopRtp(platformAccess);
            var progressedLoader = Loader as IPNGLoaderProgress;
            EventHandler<PNGLoaderEventArgs> progressHandler = (sender, e) =>
                FireDownloadProgressed(new RtaLoadProgressEventArgs(e.TotalSteps == 0 ? 0 : e.Progress * 100 / e.TotalSteps) { Application = application, Message = e.Description, Status = PNGDownloadStatus.Updating }, this);
            if (progressedLoader != null)
            {
                // The handler is removed in finally, so repeated loads never stack handlers on the
                // same loader.
                progressedLoader.Progressed += progressHandler;
            }
            StartDownloadProgress(application);
            try
            {
                // LockBoard sits inside the try, so UnlockBoard in finally runs even when locking
                // throws.
                platformAccess.ClibAccess.LockBoard();
                // With no steerer or no answer, the application starts after the load.
                Loader.StartAfterLoad = Convert.ToBoolean(steerer?.Query("AutoStart", application) ?? true);
                // The base class's IsDownloadTargetFlash chooses flash or RAM for this application
                // on this platform.
                result = Loader.LoadApplication(application, IsDownloadTargetFlash(steerer, application, OwnerPlatform.PoName)) ? PNGDownloadResult.Success : PNGDownloadResult.Error;
            }
            catch (ClibAccessException ex)
            {
                // A Clib error becomes a platform message and result stays Error. Other exceptions
                // propagate after finally has run.
                MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode, ex.Message), OwnerPlatform.PoName));
            }
            finally
            {
                platformAccess.ClibAccess.UnlockBoard();
                if (progressedLoader != null)
                {
                    progressedLoader.Progressed -= progressHandler;
                }
                // Finished at 100% is reported on failure as well.
                StopDownloadProgress(application);
            }

            if (result == PNGDownloadResult.Success)
            {
                // The message counter is reset only after a successful load.
                PhsBasePlatformNG.ResetMessageCounter(OwnerPlatform);
            }
            return result;
        }
    }
}
