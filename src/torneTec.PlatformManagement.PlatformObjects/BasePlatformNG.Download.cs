using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The steered download of a platform (<see cref="ISteeredDownloadSupportingPlatform"/>), its
    /// download manager and verification helper, its connection and plug state and the events of
    /// its real-time applications.
    /// </summary>
    public abstract partial class BasePlatformNG : ISteeredDownloadSupportingPlatform
    {
        private IPNGDownloadManager downloadManager;
        private PlatformVerificationHelper verificationHelper;

        public event EventHandler<RTPEventArgs> RealTimeApplicationUnloadAttemptUpcoming;
        public event EventHandler<RTPEventArgs> RealTimeApplicationPaused;
        public event EventHandler<RTPEventArgs> RealTimeApplicationTerminated;

        /// <summary>Which menu commands the platform's nodes show.</summary>
        protected MenuCommandSupport menuCommandSupport = MenuCommandSupport.DefaultOnly;

        /// <summary>The command ids the platform supports beside the default ones.</summary>
        protected virtual IEnumerable<int> SupportedMenuCommandsInternal => new int[0];

        /// <summary>The register info the platform was registered with (creation-info key "RegisterInfo").</summary>
        protected IPlatformRegisterInfo RegisterInfo => RegistrationInfo as IPlatformRegisterInfo;

        public PlatformType PlatformType => PlatformTypeInternal;

        IEnumerable<IHardwareNode> IHardwareTree.FindNodes(Predicate<IHardwareNode> match) => FindNodes(new Func<IHardwareNode, bool>(match));

        public bool Plugged => PlugStateInternal == PlugState.Plugged;

        protected ConnectionState HardwareConnectionStateInternal { get; set; } = ConnectionState.Connected;

        protected PlugState PlugStateInternal { get; set; } = PlugState.Plugged;

        protected IPlatformCreationInfo PlatformCreationInfoInternal => PlatformCreationInfo;

        /// <summary>True while an automation client's call runs: nothing may be asked then.</summary>
        protected bool AutomationCallRunning => AutomationFlag.IsAutomated;

        protected internal IPNGDownloadManager DownloadManager => downloadManager ?? (downloadManager = NewDownloadManager());

        protected internal PlatformVerificationHelper VerificationHelper => verificationHelper ?? (verificationHelper = CreatePlatformVerificationHelper());

        /// <summary>
        /// Loads the application as the steerer decides; Success (0) where it is (or already was) loaded.
        /// </summary>
        public DownloadResult LoadRealTimeApplication(string applicationFullPath, IDownloadSteerer downloadSteerer, out IRealTimeApplication application)
        {
            DownloadResult result;
            using (var helper = new TransactionHelperAdvanced(FeatureManager as ITransactionState, TransactionType.DownloadApplication, MessageWrapperIfAny))
            {
                string fullPath = GetFullApplicationPath(applicationFullPath);
                // An SDF file is read first: a platform loads the applications that it names.
                var sdfParseResult = string.Equals(Path.GetExtension(fullPath ?? string.Empty), ".sdf", StringComparison.OrdinalIgnoreCase) && File.Exists(fullPath)
                    ? (FeatureManager?.GetFeature("SdfParserProvider") as ISdfParser2)?.ParseCompleteFile(fullPath)
                    : null;
                result = LoadRealTimeApplicationInternal(fullPath, sdfParseResult, downloadSteerer, helper.RequestTransaction, helper.StartTransaction, helper.FinishTransaction, helper.CancelTransaction, out application);
            }

            return result == DownloadResult.Downloaded || result == DownloadResult.AlreadyDownloaded || result == DownloadResult.AlreadyDownloadedAndStarted ? DownloadResult.Success : result;
        }

        /// <summary>
        /// The steered download of a platform; one that has none throws NotImplementedException,
        /// and its callers load through <see cref="IRTApplicationSupportingPlatform.LoadRTApplication"/>.
        /// </summary>
        protected virtual DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
        {
            throw new NotImplementedException("The platform " + PoName + " has no steered download.");
        }

        /// <summary>The loaded application of the path, or null.</summary>
        protected virtual IRealTimeApplication GetLoadedRTApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult) => null;

        protected virtual IPNGDownloadManager NewDownloadManager() => null;

        /// <summary>The verification found the hardware gone.</summary>
        internal void DisconnectFromLostHardware()
        {
            if (!Disposed && HardwareConnectionStateInternal == ConnectionState.Connected)
            {
                DisconnectFromHardware();
            }
        }

        protected virtual PlatformVerificationHelper CreatePlatformVerificationHelper() => null;

        /// <summary>The full path of an application file (null stays null).</summary>
        public static string GetFullApplicationPath(string applicationFullPath)
        {
            return string.IsNullOrEmpty(applicationFullPath) ? applicationFullPath : Path.GetFullPath(applicationFullPath);
        }

        /// <summary>True where the path names an existing file of the platform's application extension.</summary>
        protected bool CheckApplicationPath(string applicationFullPath)
        {
            return !string.IsNullOrEmpty(applicationFullPath) && File.Exists(applicationFullPath)
                && (string.IsNullOrEmpty(RTApplicationExtension) || string.Equals(Path.GetExtension(applicationFullPath), "." + RTApplicationExtension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>True where the application that an SDF file names exists.</summary>
        protected virtual bool CheckRtpInfos(ISdfParseResult2 sdfParseResult, bool reportErrors = true)
        {
            return sdfParseResult != null && CheckApplicationPath(sdfParseResult.TargetPath);
        }

        /// <summary>The download manager reports the progress of a load.</summary>
        protected void DownloadManager_DownloadProgressed(object sender, RtaLoadProgressEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(PoName + ": loading " + e.Progress + " %");
        }

        protected void OnRealTimeApplicationUnloadAttemptUpcoming(RTPEventArgs e) => RealTimeApplicationUnloadAttemptUpcoming?.Invoke(this, e);

        protected void OnRealTimeApplicationPaused(RTPEventArgs e) => RealTimeApplicationPaused?.Invoke(this, e);

        protected void OnRealTimeApplicationTerminated(RTPEventArgs e) => RealTimeApplicationTerminated?.Invoke(this, e);
    }
}
