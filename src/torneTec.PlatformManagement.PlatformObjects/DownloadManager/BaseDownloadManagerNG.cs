/*
 * Defines the result and status values of a platform download, the data of its progress event, the
 * download manager interface and an abstract base manager over a source of type T. The base keeps
 * the source, owning platform and message wrapper given at construction, and subscribes any
 * progress handler passed in. Subclasses supply the list of loaded applications and both load
 * overloads. The base's loaded-application lookup and flash check build on those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    /// <summary>
    /// Several names are aliases that share a value with another member: Failure and
    /// RealTimeApplicationLoadError equal Error. A switch therefore cannot list an alias and its
    /// target as separate cases.
    /// </summary>
    public enum PNGDownloadResult
    {
        Success,
        NoSuccess,
        Error,
        UserCancelled,
        Cancelled,
        AlreadyLoaded,
        RTAAlreadyLoaded = AlreadyLoaded,
        Failure = Error,
        RealTimeApplicationLoadError = Error,
        Aborted = UserCancelled,
        UserCanceled = UserCancelled
    }

    /// <summary>The state of a download that its progress reports.</summary>
    public enum PNGDownloadStatus
    {
        Started,
        Updating,
        Finished,
        /// <summary>
        /// DownloadStarted and DownloadCompleted are the same values as Started and Finished.
        /// </summary>
        DownloadStarted = Started,
        DownloadCompleted = Finished
    }

    public class RtaLoadProgressEventArgs : EventArgs
    {
        public RtaLoadProgressEventArgs()
        {
        }

        public RtaLoadProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; set; }

        public string Application { get; set; }

        public string Message { get; set; }

        public PNGDownloadStatus Status { get; set; }
    }

    /// <summary>
    /// Loads applications onto a platform.
    /// </summary>
    public interface IPNGDownloadManager
    {
        IEnumerable<IRealTimeApplication> GetLoadedApplications();

        PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid);

        PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication);
    }

    /// <summary>
    /// The base of a platform's download manager over its source (the platform's access).
    /// </summary>
    public abstract class BaseDownloadManagerNG<T> : IPNGDownloadManager
    {
        protected BaseDownloadManagerNG(T source, IPlatformObject platform, MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler)
        {
            Source = source;
            OwnerPlatform = platform;
            MessageWrapper = msgWrapper;
            // A null handler is skipped. A handler given here already receives the progress of the
            // first load.
            if (progressEventHandler != null)
            {
                DownloadProgressed += progressEventHandler;
            }
        }

        public virtual event EventHandler<RtaLoadProgressEventArgs> DownloadProgressed;

        protected T Source { get; private set; }

        protected IPlatformObject OwnerPlatform { get; private set; }

        protected MessageWrapper MessageWrapper { get; private set; }

        protected void OnDownloadProgressed(int progress)
        {
            // Only Progress is set, so Application and Message stay null and Status is Started,
            // the enum's first value.
            DownloadProgressed?.Invoke(this, new RtaLoadProgressEventArgs { Progress = progress });
        }

        protected void FireDownloadProgressed(RtaLoadProgressEventArgs e, object sender)
        {
            // Lets a caller pass on ready-made event args under a sender other than this manager.
            DownloadProgressed?.Invoke(sender, e);
        }

        public abstract IEnumerable<IRealTimeApplication> GetLoadedApplications();

        public abstract PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid);

        public abstract PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication);

        /// <summary>True where the application is loaded on the platform already (then its object).</summary>
        public virtual bool AlreadyLoaded(string application, ISteerer steerer, string applicationID, out IRealTimeApplication loadedApplication)
        {
            // The base matches only by path, ignoring the steerer and id, so a path loaded under
            // another id still counts as loaded.
            loadedApplication = GetLoadedRealTimeApplication(application);
            return loadedApplication != null;
        }

        /// <summary>True where the steerer wants the application in flash.</summary>
        protected bool IsDownloadTargetFlash(ISteerer steerer, string application, string platformName)
        {
            // A null steerer means no flash. AutomationDownloadSteerer answers this question with
            // its LoadToFlash value, and a null answer converts to false.
            return steerer != null && Convert.ToBoolean(steerer.Query("LoadToFlash", application, platformName));
        }

        /// <summary>The loaded application of the path, or null.</summary>
        protected IRealTimeApplication GetLoadedRealTimeApplication(string application)
        {
            // Reads the loaded list anew on each call and takes the first match. The comparison
            // ignores case but not form, so "C:\App\a.rta" matches "c:\app\A.RTA" while a relative
            // path does not.
            return GetLoadedApplications().FirstOrDefault(a => string.Equals(a.FullPath, application, StringComparison.OrdinalIgnoreCase));
        }
    }
}
