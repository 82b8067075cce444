using System;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// Looks for DS230x I/O boards among a platform's I/O boards (their DSPs need the board's
    /// firmware to be reset after a load); what it finds goes to the trace.
    /// </summary>
    public sealed class DS230xDetection : IDisposable
    {
        public DS230xDetection(torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper messageWrapper, IFeatureManager featureManager, object parameter)
        {
        }

        public void DetectDs230xBoards(IPlatformObject platform)
        {
            foreach (var board in ((platform as InterfaceDefinitions.PlatformManagement.Internal.IIOBoardSupportingPlatform)?.IOBoards ?? Enumerable.Empty<InterfaceDefinitions.PlatformManagement.Internal.IIOBoard>())
                .Where(b => (b.BoardType ?? string.Empty).StartsWith("ds230", StringComparison.OrdinalIgnoreCase)))
            {
                System.Diagnostics.Trace.WriteLine(platform.PoName + ": DS230x board " + board.Name);
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Verifies a PHS board now and then: opens it, finds whether it answers and its firmware
    /// runs, and raises DriverResetDetected where that changed, Verified after each check.
    /// </summary>
    public class PhsPlatformVerificationHelper : PlatformObjects.PlatformVerificationHelper
    {
        private IClibAccessManagement clibAccess;

        public PhsPlatformVerificationHelper(IPlatformObject owner, IObjectFactory typeFactory)
            : base(owner)
        {
            TypeFactory = typeFactory;
        }

        public event EventHandler<PlatformVerificationEventArgs> DriverResetDetected;

        protected IObjectFactory TypeFactory { get; }

        protected bool Initialized { get; private set; }

        /// <summary>Whether the board's changing properties are read after each check.</summary>
        public bool VerificationDynamicPropertiesEnabled { get; set; }

        protected int BoardIndex => Convert.ToInt32((Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.PortAddress) ?? 0);

        protected ConnectionType ConnectionType => (Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.InterfaceConnectionType) is var type && (type is InterfaceConnectionType value ? value == InterfaceConnectionType.Net : Convert.ToString(type) == "Net") ? ConnectionType.Network : ConnectionType.Bus;

        public override void Initialize()
        {
            base.Initialize();
            Initialized = true;
        }

        /// <summary>Takes the platform's Clib connection for its checks.</summary>
        public virtual void Initialize(IClibAccessManagement clibAccess)
        {
            this.clibAccess = clibAccess;
            Initialize();
        }

        /// <summary>Opens the board and checks it.</summary>
        public override DetectionInfo DetectBoard()
        {
            using (var helper = clibAccess != null ? new ClibAccessHelper(BoardIndex, ConnectionType, clibAccess) : new ClibAccessHelper(BoardIndex, ConnectionType, TypeFactory))
            {
                return DetectBoard(helper) ?? LastDetectionInfo;
            }
        }

        /// <summary>Whether the board answers, whether its firmware runs, a factory FPGA.</summary>
        public virtual DetectionInfo DetectBoard(ClibAccessHelper clibAccessHelper)
        {
            var info = new DetectionInfo();
            try
            {
                var access = clibAccessHelper.PlatformAccess;
                info.Detected = access != null && access.GetPlugState();
                if (info.Detected)
                {
                    info.RunningState = access.GetBootState() == (uint)BootState.PHS_BOOT_RUNNING && !string.Equals(access.GetBoardProperty("Functional") as string, "false", StringComparison.OrdinalIgnoreCase) ? 1 : 2;
                    info.FactoryFPGADetected = string.Equals(access.GetBoardProperty("FactoryFPGA") as string, "true", StringComparison.OrdinalIgnoreCase);
                    info.ApplicationState = access.GetLoadedApplicationState();
                }
            }
            catch (ClibAccessException)
            {
                info.Detected = false;
            }
            return info;
        }

        /// <summary>Checks the board through the Clib connection, unless cancelled.</summary>
        public virtual void Verify(IClibAccessManagement clibAccess, Func<bool> isCanceledGetter)
        {
            if (VerificationEnabled && !isCanceledGetter())
            {
                using (var helper = new ClibAccessHelper(BoardIndex, ConnectionType, clibAccess))
                {
                    Evaluate(DetectBoard(helper));
                }
                OnVerified();
            }
        }

        /// <summary>A change against the last check is reported.</summary>
        protected override void Evaluate(DetectionInfo info)
        {
            var lastInfo = lastDetectionInfo ?? info;
            base.Evaluate(info);
            if (info.Detected != lastInfo.Detected || info.RunningState != lastInfo.RunningState || info.RebootDetected)
            {
                OnPlatformStateChanged(this, new PlatformVerificationEventArgs { OldDetectionInfo = lastInfo, DetectionInfo = info });
            }
        }

        protected void OnPlatformStateChanged(object sender, PlatformVerificationEventArgs e)
        {
            DriverResetDetected?.Invoke(sender, e);
        }

        /// <summary>Whether the board rebooted since the last check; none is found here.</summary>
        public virtual void CheckRebootFlag(ClibAccessHelper clibAccessHelper, out bool rebooted)
        {
            rebooted = false;
        }
    }
}
