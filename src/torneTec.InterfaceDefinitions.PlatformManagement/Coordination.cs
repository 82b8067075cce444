using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The coordinator as a platform's or the host's way into the platform management.
    /// </summary>
    public interface IPlatformManagementCoordinator
    {
        IPlatformObjectManager PlatformObjectManager { get; }

        IFeatureManager FeatureManager { get; }

        ICommandManager CommandManager { get; }

        bool StartupCompleted();
    }

    /// <summary>
    /// The platform management as its host uses it.
    /// </summary>
    public interface IPlatformManagementAccess
    {
        List<IPlatformObject> RegisteredPlatforms { get; }

        /// <summary>
        /// Registers the platform of the register info (through the seeker of its type) and hands
        /// it back; the platform of that name where it is registered already; null where it fails.
        /// </summary>
        ICommonPlatform RegisterPlatform(IPlatformRegistrationInfo registrationInfo);

        /// <summary>Registers the active platforms of the recent hardware that are not registered.</summary>
        void RefreshPlatforms();

        /// <summary>Unregisters all platforms.</summary>
        void ClearSystem();

        /// <summary>Writes the support information file; its path.</summary>
        string CreateSupportInfoFile();
    }

    /// <summary>
    /// The features (named services) of the platform management and the objects of the
    /// coordinator that the platforms reach.
    /// </summary>
    public interface IFeatureManager
    {
        IPlatformManagementCoordinator Coordinator { get; }

        /// <summary>The feature of the name, or null.</summary>
        object GetFeature(string featureName);

        object GetPlatformObjectAccess();

        object GetSTAInvoker();
    }

    /// <summary>
    /// Creates objects by their type name, for the platforms.
    /// </summary>
    public interface IObjectFactory
    {
        T Create<T>(string typeName, string assemblyName, bool throwOnError, params object[] ctorParams);

        T CreateFromQualifiedName<T>(string qualifiedName, bool throwOnError = false, params object[] ctorParams);
    }

    /// <summary>
    /// The commands of the platform management's menu items in its host.
    /// </summary>
    public enum CommandId
    {
        RegisterPlatformMenuItem = 1,
        RefreshInterfaceConnectionsMenuItem,
        RefreshPlatformConfigurationMenuItem,
        ManageRecentPlatformConfigurationMenuItem,
        CreateServiceInfoMenuItem,
        ClearSystemMenuItem,
        UpdateModeMenuItem,
        RepairModeMenuItem,
        BrowseMenuItem,

        // Names that the hosts' menu and tool bar resources use for the same commands.
        RegisterPlatform = RegisterPlatformMenuItem,
        RefreshInterfaceConnections = RefreshInterfaceConnectionsMenuItem,
        RefreshPlatformConfiguration = RefreshPlatformConfigurationMenuItem,
        ManageRecentPlatforms = ManageRecentPlatformConfigurationMenuItem,
        CreateSupportInfo = CreateServiceInfoMenuItem,
        ClearSystem = ClearSystemMenuItem
    }

    public interface ICommandManager
    {
        void OnUpdateCommandUi(int commandId, out bool enabled, out int checkState, out bool visible, out string text);

        void OnCommand(int commandId);
    }

    public class ComponentStateEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The states of the component that its host reports.
    /// </summary>
    public interface IComponentStateEvents
    {
        event EventHandler<ComponentStateEventArgs> OnStartupCompleted;
    }

    /// <summary>
    /// The kinds of transactions on the platforms.
    /// </summary>
    public enum TransactionType
    {
        Add,
        AddSystem,
        ConfigureProsoft,
        Disconnect,
        DownloadApplication,
        FirmwareUpdate,
        HardwareUpdate,
        LoadApplication,
        ManageRecentHardware,
        Plug,
        RecoveryStopProcessing,
        Remove,
        RemoveSystem,
        Reset,
        Scheduler,
        StartApplication,
        StartSimulation,
        Stop,
        StopApplication,
        StopRtp,
        StopSimulation,
        UnloadApplication,
        Update,
        VEOSAppUnload
    }

    /// <summary>
    /// The states a transaction goes through: Set when it is asked for, Doing while it runs, then
    /// Completed, or Aborted where it was cancelled.
    /// </summary>
    public enum TransactionState
    {
        Idle,
        Set,
        Doing,
        Cleaning,
        Completed,
        Aborted,
        Failed
    }

    public class TransactionStateEventArgs : EventArgs
    {
        public TransactionStateEventArgs(TransactionType transaction, TransactionState oldValue, TransactionState newValue, IEnumerable<string> platforms, object data, bool isLocalTransaction)
        {
            Transaction = transaction;
            OldValue = oldValue;
            NewValue = newValue;
            Platforms = platforms;
            Data = data;
            IsLocalTransaction = isLocalTransaction;
        }

        public TransactionType Transaction { get; }

        public TransactionState OldValue { get; }

        public TransactionState NewValue { get; }

        /// <summary>The names of the platforms that the transaction touches; null: all.</summary>
        public IEnumerable<string> Platforms { get; }

        public IEnumerable<string> AffectedPlatforms => Platforms;

        public object Data { get; }

        /// <summary>True where the transaction was started in this process.</summary>
        public bool IsLocalTransaction { get; }

        /// <summary>A receiver of TransactionStateChanging sets it to refuse the change.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Keeps the state of the transactions on the platforms.
    /// </summary>
    public interface ITransactionState
    {
        /// <summary>
        /// Moves the transaction to the state; false where a receiver of the changing event refused it.
        /// </summary>
        bool SetTransactionState(TransactionType transaction, TransactionState state, IEnumerable<string> platforms, object data);

        /// <summary>The transactions that run on any of the platforms (all of them for null).</summary>
        IEnumerable<TransactionType> GetRunningTransactions(IEnumerable<string> platforms);
    }

    /// <summary>
    /// A transaction that runs on platforms.
    /// </summary>
    public interface ITransaction
    {
        TransactionType TransactionType { get; }
    }

    public interface ITransactionStateEvents
    {
        event EventHandler<TransactionStateEventArgs> TransactionStateChanging;

        event EventHandler<TransactionStateEventArgs> TransactionStateChanged;
    }
}
