using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// An object of the platform tree: a platform or one of its parts.
    /// </summary>
    public interface IPlatformObjectBase : IDisposable
    {
        /// <summary>
        /// Sets the platform up, after the platform management created it by its class name,
        /// with the feature manager and the settings of its platform type; false where it can't
        /// be used.
        /// </summary>
        bool Create(object featureManager, object configuration);

        /// <summary>The unique name of the object.</summary>
        string PoName { get; }

        string PoDisplayName { get; }

        PlatformType ProvidedPlatformType { get; }
    }

    /// <summary>
    /// A platform that the platform management keeps.
    /// </summary>
    public interface IPlatformObject : IPlatformObjectBase
    {
    }

    /// <summary>
    /// A registered platform, as the platform management hands it to its users.
    /// </summary>
    public interface ICommonPlatform : IPlatformObject
    {
    }

    /// <summary>
    /// The information items that a platform may give.
    /// </summary>
    public enum PlatformInformation
    {
        Name,
        PlatformName,
        PlatformType,
        PhysicalPlatformType,
        SerialNumber,
        BoardName,
        InterfaceConnectionType,
        ClibConnectionType,
        IPAddressOrHostname,
        NetClient,
        Port,
        State,
        Plugin_State,
        IsPluggedIn,
        InFunctionalMode,
        ParentPlatformGuidString,
        PhsBusAddress,
        PiPlatformApplicationState,
        PiDs1006NodeNumber,
        PiDs1006RemoteHostAccessPortIndex,
        PiDs1006RemoteHostRhPort,
        DS1006_DSFPGA_Code_Active,
        Description,
        ImageIndex,
        EnableFForSimulate,
        PlatformTypeDescription,
        SuppressPluggedMessages,
        DisplayName,
        DSNumber,
        FullCode,
        FullPlatformName,
        OperatingSystem,
        PlatformSubType,
        PlatformTypeString,
        TaskRatePossible,
        GetPlatformState,
        GetPlatformType,
        ProcessorName,
        ProcessorState,
        PlatformIconIndex,
        McSystemNumber,
        GigalinkNeighbors,
        GigalinkTopology,
        PiProvidedPlatformTypeDisplayName,
        IsMpMember,
        IsPrimaryCore,
        FactoryFPGADetected,
        VerificationState,
        ApplicationState,
        ConfigurationState,
        DisplayType,
        BoardRevision,
        PortAddress,
        CldBoardnr,
        Core,
        Module,
        ModuleName,
        CanCreateIndexBasedProperties,
        IsRTAEraseSupported,
        EditingProcessorNames,
        Icon,
        StackIcon,
        EnableAutomation,
        GigalinkNeighbours = GigalinkNeighbors,
        SerialNo = SerialNumber,
        IsPlugged = Plugin_State,
        IPAddress = IPAddressOrHostname,
        IpAddress = IPAddressOrHostname,
        Plugged = Plugin_State,
        Online = Plugin_State,
        PlugState = Plugin_State,
        ConnectionState = State,
        HardwareConnectionState = State,
        DsNumber = DSNumber,
        // The names under which the multiprocessor system and its members ask for the same items.
        ConnectionType = ClibConnectionType,
        ProvidedConnection = ClibConnectionType,
        GetGigalinkConnection = GigalinkNeighbors,
        GetIsMpMember = IsMpMember,
        PiGigalinkTopology = GigalinkTopology,
        PiPlatformName = PlatformName,
        ProcessorId = SerialNumber,
        BoardAddress = PortAddress,
        AvailableDeviceName = CldBoardnr,
        Identifier = Name,
        InterfaceConnection = InterfaceConnectionType,
        IsConnected = Plugin_State,
        PO_INFO_IMAGE_ID = Icon,
        PO_INFO_STACK_ID = StackIcon,
        PO_INFO_TYPENAME = PlatformTypeString,
        PO_INFO_ENABLE_AUTOMATION = EnableAutomation
    }

    public interface IPlatformInformation
    {
        bool HasPlatformInformation(PlatformInformation poInformation);

        object GetPlatformInformation(PlatformInformation poInformation);
    }

    /// <summary>
    /// How a real-time application is loaded.
    /// </summary>
    [Flags]
    public enum LoadOption
    {
        None = 0,
        DownloadIfChanged = 1,
        LoadToFlash = 2,
        LoadAndStart = 4,
        DecideIfAlwaysPromptingOrNot = DownloadIfChanged,
        InitializeTask = LoadAndStart,
        StartAfterLoading = LoadAndStart,
        StartApp = 8,
        ForceLoad = 16,
        Unknown = 32,
        KeepInitialization = 64,
        StopCurrentlyRunningApplication = 128,
        IgnoreIncompletelyConfiguredIO = 256,
        IgnoreIncompatibleIOSettings = 512,
        DontResetProcessingUnits = 1024,
        HardReset = 2048,
        Silent = 4096,
        ExperimentState = 8192,
        NoReset = 16384,
        KeepWriteableVariables = 32768,
        ConsiderReducedCompatibilityBehaviorV1 = 65536,
        DontStart = 131072,
        OptimizeImages = 262144,
        IgnoreModel = 524288,
        Bypass = 1048576,
        ReplaceActiveApp = 2097152,
        DownLoadAsDefaultApp = 4194304,
        Flash = LoadToFlash,
        Reload = ForceLoad,
        AfterLoad = LoadAndStart,
        StartApplication = StartApp
    }

    public interface IRealTimeApplication
    {
        string FullPath { get; }

        string Name { get; }

        DateTime BuildDateTime { get; }
    }

    public interface IControllableRealTimeApplication : IRealTimeApplication
    {
        bool Start();

        bool Stop();

        bool Unload();

        ApplicationState State { get; }
    }

    public interface IRealTimeApplications : IEnumerable
    {
        int Count { get; }

        IRealTimeApplication Item(int index);

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        IRealTimeApplication this[int index] { get; }
    }

    /// <summary>
    /// Steers a download (the questions it asks, its progress).
    /// </summary>
    public interface IDownloadSteerer
    {
        string ApplicationPath { get; set; }

        DownloadResult DownloadResult { get; }

        object Query(string question, params object[] args);

        /// <summary>The name of the platform that loads.</summary>
        string PlatformName { get; set; }

        /// <summary>Gives the platform of a name, for the questions about it.</summary>
        Func<string, IPlatformObject> PlatformObjectGetterFunctor { get; set; }
    }

    /// <summary>
    /// A platform that loads real-time applications.
    /// </summary>
    public interface IRTApplicationSupportingPlatform : ICommonPlatform
    {
        IRealTimeApplications RTApplications { get; }

        IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options);
    }

    /// <summary>
    /// A platform whose applications can't be started and stopped.
    /// </summary>
    public interface INonControllableRTApplicationSupportingPlatform
    {
        IRealTimeApplications RTApplications { get; }

        IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options);

        /// <summary>Stops the application that runs from flash.</summary>
        bool StopRtp();
    }

    public interface ISteeredDownloadSupportingPlatform
    {
        /// <summary>
        /// Loads the application under the steerer; Success (0) where it is loaded.
        /// </summary>
        DownloadResult LoadRealTimeApplication(string applicationFullPath, IDownloadSteerer downloadSteerer, out IRealTimeApplication application);
    }
}
