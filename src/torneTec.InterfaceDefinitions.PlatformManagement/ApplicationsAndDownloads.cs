using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The outcome of a steered download.
    /// </summary>
    public enum DownloadResult
    {
        Success,
        ResultUnknown,
        Downloaded,
        AlreadyDownloaded,
        AlreadyDownloadedAndStarted,
        DownloadAborted,
        DownloadFailed,
        InappropriateModel,
        Cancel,
        AlreadyLoaded = AlreadyDownloaded,
        Aborted = DownloadAborted,
        Failure = DownloadFailed,
        Error = DownloadFailed
    }

    /// <summary>
    /// A part of a real-time application, run by one processing unit.
    /// </summary>
    public interface IRealTimeApplicationPart
    {
        string Name { get; }

        string FullPath { get; }

        ulong ID { get; }

        string GUID { get; }

        string IPAddress { get; }

        ApplicationState ApplicationState { get; }
    }

    /// <summary>
    /// An application that can also be paused, stepped and unloaded.
    /// </summary>
    public interface IControllableRealTimeApplication2 : IControllableRealTimeApplication
    {
        bool Pause();

        bool SingleStep();

        bool Unload();

        ApplicationState State { get; }

        string Name { get; }

        /// <summary>The application's parts, one per processing unit.</summary>
        System.Collections.Generic.IEnumerable<IRealTimeApplicationPart> ApplicationParts { get; }
    }

    /// <summary>
    /// A platform that is assigned to a configuration of the host.
    /// </summary>
    public interface IAssignedPlatform
    {
        object AssociatedExtension { get; }
    }

    /// <summary>
    /// An offline simulation application (VEOS) and its parts.
    /// </summary>
    public interface IOfflineSimulationApplication
    {
        IEnumerable<IRealTimeApplicationPart> ApplicationParts { get; }

        DateTime BuildDateTime { get; }
    }

    /// <summary>
    /// The simulation time options of an offline simulator, as texts.
    /// </summary>
    public interface ISimulationSettingsAccess
    {
        string PauseTime { get; set; }

        string StepTime { get; set; }

        string StopTime { get; set; }

        string RealTimeAccelerationFactor { get; set; }

        event EventHandler<SimulationSettingsAccessEventArgs> SimulationSettingChanged;
    }

    public class SimulationSettingsAccessEventArgs : EventArgs
    {
        public string SimulationSetting { get; set; }
    }

    /// <summary>
    /// Reads SDF files (the feature "SdfParserProvider").
    /// </summary>
    public interface ISdfParser
    {
        int GetPlatformType(string sdfPath);

        string GetTargetPath(string sdfPath);
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.ComAccess
{
    public interface IComAccessibleApplicationParts
    {
    }

    public interface IComAccessibleProcessingUnit
    {
        IComAccessibleApplicationParts ApplicationParts { get; }
    }

    public interface IComAccessibleProcessingUnits
    {
        IComAccessibleProcessingUnit Item(int index);
    }

    public interface IComAccessibleProcessingUnitOwningPlatform
    {
        IComAccessibleProcessingUnits ProcessingUnits { get; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// The host's property grid (feature "XGridProvider").
    /// </summary>
    public interface IXGridProvider
    {
        void BringToFront();
    }

    /// <summary>
    /// The host's property pages (feature FeatureProviderPropertyPages).
    /// </summary>
    public interface IPropertyPagesProvider
    {
        string dialogTitle { get; set; }

        void ShowModalPropertyPages(object platform, string nodeName);
    }
}
