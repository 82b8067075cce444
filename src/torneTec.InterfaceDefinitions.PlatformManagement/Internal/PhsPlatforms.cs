using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The processor states of the PHS boards, as their Clib access reports them (one enum for the
    /// board types; a file that also sees the automation's ProcessorState names this one by an alias).
    /// </summary>
    public enum ProcessorState
    {
        Unknown = 0,
        Running = 1,
        Stopped = 2,
        Ready = 3,
        Error = 4,
        FrozenErrorCurrent = 5,
        FrozenErrorTrapped = 6,
        FreezeFirstStart = 7,
        ApplicationBuildingLoading = 8,
        PHS_PS_RESETTED = 9,
        PHS_PS_IN_HARDWARD_LOOP = 10,
        RUNNING = Running,
        IDLE = Stopped,
        HALT = 11,
        NOT_LOADED = 12,
        Turbo = Running,
        Stop = Stopped,
        Sleep = 13,
        Shutdown = 14,
        ERunning = Running,
        ELoaded = Stopped,
        ELoading = ApplicationBuildingLoading,
        ECrashed = Error,
        EOffline = 15
    }

    /// <summary>
    /// The extension (an experiment's adapter) assigned to a platform: it may answer the
    /// platform's information items in its place.
    /// </summary>
    public interface IAssociatedExtension : IPlatformObject, IPlatformInformation
    {
    }

    /// <summary>
    /// The state that a platform shows in the host's platform list.
    /// </summary>
    public enum PlatformState
    {
        Disconnected,
        Running,
        Stopped,
        Defective,
        Nonfunctional
    }

    /// <summary>
    /// The model states that the DS1401 gives for its icons.
    /// </summary>
    public enum ModelStates
    {
        Default,
        DefaultOk,
        DefaultError,
        Blank,
        Application,
        ApplicationStop,
        ApplicationError,
        Prohibited
    }

    /// <summary>
    /// What the verification of a board found (DS1104).
    /// </summary>
    public enum VerificationState
    {
        READY,
        ACCESS_RESET_DETECTED,
        PLATFORM_NON_FUNCTIONAL
    }

    /// <summary>
    /// The running states of a board's detection: 0 undefined, 1 running, 2 not running.
    /// </summary>
    public static class RunningState
    {
        public const int UNDEFINED = 0;
        public const int RUNNING = 1;
        public const int NO_RUNNING = 2;
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// The application states of a PHS board (DS1104), as its platform gives them; the board's
    /// file names them ApplicationState by an alias.
    /// </summary>
    public enum PhsApplicationState
    {
        NOT_AVAILABLE,
        NO_APPL_LOADED,
        APPL_LOADED,
        APPL_RUNNING,
        ERROR_ARITHMETICAL_EXCEPTION
    }

    /// <summary>
    /// The command ids of a platform node's menu.
    /// </summary>
    public enum PlatformNodeCommand
    {
        DownloadFile = 1,
        ShowDetails = 3,
        ClearFlash = 11,
        UpdateFirmware = 13,
        FlightRecorder = 14,
        SystemTime = 31
    }

    /// <summary>The host's flash management (feature "FlashManagementProvider").</summary>
    public interface IFlashManagementProvider
    {
        void ClearFlash(IPlatformObject platform);
    }

    /// <summary>The host's firmware update (feature UpdateFirmwareProvider2).</summary>
    public interface IUpdateFirmwareProvider
    {
        void UpdateFirmware(IPlatformObject platform);

        void UpdateFirmware(IPlatformObject platform, IEnumerable<IPlatformObjectBase> members);
    }

    /// <summary>The firmware update with its archive and its progress (the firmware manager GUI's view of it).</summary>
    public interface IUpdateFirmwareProvider2 : IUpdateFirmwareProvider
    {
        /// <summary>The archive the updates take; empty: the archive of the installed release.</summary>
        string CurrentArchiveName { get; }

        event EventHandler CurrentArchiveChanged;

        /// <summary>The view of the update (a control of the host); null without one.</summary>
        object Control { get; }

        event EventHandler FirmwareOperationStarted;

        event EventHandler<FirmwareProgressedEventArgs> FirmwareOperationProgressed;

        event EventHandler FirmwareOperationFinished;
    }

    public interface IUpdateFirmwareProvider3 : IUpdateFirmwareProvider2
    {
        void SetCurrentArchive(string archiveName);
    }

    /// <summary>The progress of a firmware update: all of it and of the current component, in percent.</summary>
    public class FirmwareProgressedEventArgs : EventArgs
    {
        public FirmwareProgressedEventArgs(int totalProgress, int subProgress, string description)
        {
            TotalProgress = totalProgress;
            SubProgress = subProgress;
            Description = description;
        }

        public int TotalProgress { get; }

        public int SubProgress { get; }

        public string Description { get; }
    }

    /// <summary>The host's USB flight recorder view (feature FlightRecorderProvider).</summary>
    public interface IUsbFlightRecorderProvider
    {
        void ExploreToUSBFlightRecorder(IPlatformObject platform, string path);
    }

    /// <summary>The host's MicroAutoBox system time dialog (feature MABXSystemTimeProvider).</summary>
    public interface IMABXSystemTimeProvider
    {
        void ShowMABXSystemTimeDialog(IClibPlatformAccess platformAccess);
    }

    /// <summary>The host's platform management settings (feature PlatformManagementSettingsProvider).</summary>
    public interface IPlatformManagementSettingsInternal
    {
        bool DisplayPlatformMessageDialogs { get; }
    }

    /// <summary>The host's context menu of a platform node.</summary>
    public interface IContextMenuCallback
    {
        void ShowContextMenu(object source);

        object InvokeMenuCommand(object source, int commandId);

        bool GetMenuItemVisible(object source, int commandId);
    }

    public interface IContextMenuCallback2 : IContextMenuCallback
    {
        void ShowContextMenu(object source, object parameter);

        object InvokeMenuCommand(object source, int commandId, object data);
    }
}
