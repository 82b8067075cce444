/*
 * Acts as the single shared controller and data context for the firmware manager's main window,
 * connecting it to the platform management layer and the firmware update provider. The constructor
 * creates the settings accessors, message wrapper, service provider and resource manager.
 * Initialize registers services, builds the property grid and creates PlatformManagementAccess;
 * SetView attaches the window, routes every application command through CommandCanExecute and
 * CommandExecuted, and hooks the window's lifecycle events. On Loaded the saved settings are
 * restored, the property grid, navigator and update control are hosted, and the provider's
 * progress events start feeding fields that ObserveFirmwareOperation polls while a progress dialog
 * is open. Because Initialize only assigns key tips when a window is already attached, and Loaded
 * reads PlatformManagementAccess and DockLayoutManagerModel, the expected order is SetView, then
 * Initialize, then the window's Loaded event.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using torneTec.Common.Configuration;
using torneTec.Common.HelpAccess;
using torneTec.Common.MessageHandler;
using torneTec.Common.ServiceProviderInterfaces;
using torneTec.FirmwareManager.Gui.Messages;
using torneTec.FirmwareManager.Gui.Models;
using torneTec.FirmwareManager.Gui.Utils;
using torneTec.FirmwareManager.Gui.Views;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware;
using torneTec.PlatformManagement.BasicControls.Utils;
using torneTec.PlatformManagement.BasicControls.ViewModels;
using torneTec.PlatformManagement.BasicControls.Views;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Visualization.PropertyGrid;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
namespace torneTec.FirmwareManager.Gui
{
    public sealed class Workspace : DisposableClass, INotifyPropertyChanged, System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Shared by the read and write settings objects, and supplies ApplicationSettingsPath, the
        /// folder where DockLayout.xml is read and written.
        /// </summary>
        private EnvironmentAccessor _envAcc;
        /// <summary>
        /// Becomes true only as the last step of Initialize; Dispose unregisters services and
        /// disposes platform access only when it is set.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Backing field for the shared instance, filled by the static constructor or lazily by the
        /// Instance getter.
        /// </summary>
        private static Workspace _instance;
        private MainWindow _mainWindow;
        private AppCommandManager _commandManager;
        /// <summary>
        /// While true, every command except About reports CanExecute false; it is driven by the
        /// transaction state handlers through EnableGui.
        /// </summary>
        private bool _firmwareUpdateRunning;
        private PlatformManagementAccess _platformManagementAccess;
        private HelpManager _helpManager;
        private torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper _messageWrapper;
        private ISpServiceProvider _serviceProvider;
        private ResourceManager _resourceManager;
        /// <summary>
        /// When true, WriteProductSettings persists nothing, so a failed start does not overwrite
        /// the saved settings.
        /// </summary>
        private bool _initializationFailed;
        private WindowSettings _windowSettingsModel = new WindowSettings();
        private ManageMessageDialogService _dialogService;
        private IMessageHandlerAdvanced _messageHandler;
        /// <summary>
        /// Holds the provider found in MainWindow_Loaded, typed as object and exposed only for
        /// binding.
        /// </summary>
        private object _firmwareProvider;
        private string _versionText;
        private XGrid _propertyGrid;
        /// <summary>
        /// Kept newest first and capped at _maxRecentFiles when an archive changes; every change
        /// rebuilds _recentFilesMenuItems.
        /// </summary>
        private ObservableCollection<string> _recentFiles = new ObservableCollection<string>();
        /// <summary>
        /// The cap is enforced only in firmwareProvider_CurrentArchiveChanged, not when the list is
        /// read from settings.
        /// </summary>
        private int _maxRecentFiles = 10;
        private ObservableCollection<MenuItem> _recentFilesMenuItems = new ObservableCollection<MenuItem>();
        private bool _isLogExpanderExpanded = true;
        private bool _isPlatformExpanderExpanded = true;
        private FirmwareManagerMode _mode;
        private IReadSettings _readSettings;
        private IWriteSettings _writeSettings;
        /// <summary>
        /// Overall progress written by the provider event handlers and read by the polling loop,
        /// which stops once it reaches 100.
        /// </summary>
        private int _firmwareUpdateProgress;
        /// <summary>
        /// Starts at -1, and this value is passed to the progress callback as the sub progress
        /// until the first progress event arrives.
        /// </summary>
        private int _firmwareUpdateSubProgress = -1;
        /// <summary>
        /// Set in MainWindow_Loaded to the provider's control; _updateControl then refers to the
        /// same object and is the one CanExecute queries.
        /// </summary>
        private UpdateFirmwareControl _firmwareControl;
        private UpdateFirmwareControl _updateControl;
        private String _progressDescription = string.Empty;
        private string _selectedArchiveFile;
        private DockLayoutManagerViewModel _dockLayoutManagerModel;
        /// <summary>
        /// Returns the shared instance; the static constructor has normally created it already, so
        /// the lazy branch only matters if the field was cleared.
        /// </summary>
        public static Workspace Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Workspace();
                return _instance;
            }
        }
        static Workspace()
        {
            if (_instance == null)
                _instance = new Workspace();
        }
        /// <summary>
        /// Only creates the services; they are registered with the service provider later in
        /// Initialize.
        /// </summary>
        public Workspace()
        {
            this._envAcc = new torneTec.Common.Configuration.EnvironmentAccessor();
            this._readSettings = new ReadSettings(this._envAcc);
            this._writeSettings = new WriteSettings(this._envAcc);
            this._messageWrapper = new torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper();
            this._serviceProvider = new torneTec.Common.ServiceProvider.ServiceProvider();
            this._resourceManager = new ResourceManager();
            // Subscribing here means every later Add, Move or RemoveAt on the recent files list
            // rebuilds the menu items, including the adds made while settings are read.
            this._recentFiles.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this._recentFiles_CollectionChanged);
        }
        /// <summary>
        /// Must run before the window's Loaded event, because MainWindow_Loaded and command
        /// enablement use PlatformManagementAccess, which is created here.
        /// </summary>
        public void Initialize()
        {
            string sender = Properties.Resources.ProductName;
            VersionProvider.GetAssemblyInformation();
            // The wrapper is initialized, with the product name as sender, before the first
            // message is submitted on the next line.
            this._messageWrapper.Initialize(6, 1840, sender);
            this.MessageWrapper.Submit(new InfoFwMgrStarting());
            // Each service is registered under the GUID of its interface type, so lookups through
            // the service provider must use those same GUIDs.
            this._serviceProvider.RegisterService(this._envAcc,typeof(torneTec.Common.Configuration.IEnvironmentAccessor).GUID);
            this._serviceProvider.RegisterService(this._readSettings,typeof(torneTec.Common.Configuration.IReadSettings).GUID);
            this._serviceProvider.RegisterService(this._writeSettings,typeof(torneTec.Common.Configuration.IWriteSettings).GUID);
            // Registers whatever _helpManager holds at this moment; assigning HelpManager later
            // does not register the new value.
            this._serviceProvider.RegisterService(this._helpManager,typeof(torneTec.Common.HelpAccess.IHelpManager).GUID);
            // The grid is a Windows Forms control (it has AutoSize and Dock) and is hosted in
            // PropertyGridHost only when the window loads.
            this.PropertyGrid = new XGrid();
            this.PropertyGrid.AutoSize = true;
            this.PropertyGrid.HeaderVisible = false;
            this.ServiceProvider.RegisterService(this.PropertyGrid,typeof(torneTec.Visualization.PropertyGrid.IXGrid).GUID);
            // Key tips can only be assigned when SetView has already attached a window; otherwise
            // this whole block is skipped.
            if (this.MainWindow!=null)
            {
                // KeyTips
                BarItemLink link;
                // Each lookup matches a ribbon item link by the Name of the corresponding button;
                // when nothing matches, or the match is not a BarItemLink, that key tip is skipped
                // without error.
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.RegisterPlatformButton.Name)) as BarItemLink;
                if (link!= null)
                {
                    link.KeyTip = "R";
                }
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.ManagePlatformsButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "M";
                }
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.RefreshPlatformsButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "P";
                }
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.RefreshInterfacesButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "F";
                }
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.ClearSystemButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "C";
                }
                link = this.MainWindow.PageGroupPlatformManagement.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.CreateSupportInfoButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "S";
                }
                link = this.MainWindow.PageGroupControlBar.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.SwitchControlBarsButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "B";
                }
                link = this.MainWindow.PageGroupMode.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.RepairModeButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "A";
                }
                link = this.MainWindow.PageGroupMode.ItemLinks.FirstOrDefault(x => string.Equals(x.Name, MainWindow.UpdateModeButton.Name)) as BarItemLink;
                if (link != null)
                {
                    link.KeyTip = "U";
                }
            }
            // Created from the resource manager; GetCommandEnabled, OnCommand and every feature
            // lookup go through this object.
            this.PlatformManagementAccess = new PlatformManagementAccess(this.ResourceManager);
            // The text is the localized version label, a colon and a space, followed by the
            // assembly version.
            this.VersionText = string.Format("{0}: {1}", Properties.Resources.TextVersion, VersionProvider.GetAssemblyVersion());
            this._isInitialized = true;
        }
        /// <summary>
        /// Filled from the application settings by ReadProductSettings and copied back by
        /// WriteProductSettings, so the window can bind its size, position and ribbon state to it.
        /// </summary>
        public WindowSettings WindowSettingsModel
        {
            get
            {
                return this._windowSettingsModel;
            }
        }
        /// <summary>
        /// Raises change notification so the bound version label updates after Initialize sets it.
        /// </summary>
        public String VersionText
        {
            get
            {
                return this._versionText;
            }
            set
            {
                this._versionText = value;
                this.OnPropertyChanged("VersionText");
            }
        }

        public ManageMessageDialogService DialogService
        {
            get
            {
                return this._dialogService;
            }
            set
            {
                this._dialogService = value;
            }
        }
        ///<summary>
        /// Property MessageHandler
        ///</summary>
        public IMessageHandlerAdvanced MessageHandler
        {
            get
            {
                return this._messageHandler;
            }
            set
            {
                this._messageHandler = value;
            }
        }
        ///<summary>
        /// Close the Firmware Update Backstage View
        ///</summary>
        public void CloseBackstageView()
        {
            // Uses the field directly, so SetView must have attached a window first.
            this._mainWindow.BackstageViewControl.Close();
        }
        /// <summary>
        /// Only the first non-null view is accepted; later calls are ignored, so the command
        /// bindings and event handlers are added only once.
        /// </summary>
        public void SetView(torneTec.FirmwareManager.Gui.MainWindow view)
        {
            if (this.MainWindow == null && view != null)
            {
                this.MainWindow = view;
                CommandBinding binding;
                // Every binding uses the same pair of handlers, which tell the commands apart by
                // comparing e.Command.
                binding = new CommandBinding(AppCommands.Exit, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);

                binding = new CommandBinding(AppCommands.UpdateMode, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.RepairMode, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.About, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.ShowKeyboardHelp, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.Browse, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.RegisterPlatform, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.RefreshInterfaceConnections, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.RefreshPlatformConfiguration, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.ManageRecentPlatformConfiguration, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.CreateSupportInfo, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.ClearSystem, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(AppCommands.OpenLogFile, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);
                binding = new CommandBinding(torneTec.PlatformManagement.BasicControls.AppCommands.UpdateFirmware, CommandExecuted, CommandCanExecute);
                this.MainWindow.CommandBindings.Add(binding);

                // Loaded restores settings and hosts the controls, ContentRendered subscribes to
                // transaction events, Closing decides whether shutdown may proceed, and Closed
                // detaches the hosted controls.
                this.MainWindow.Loaded += new RoutedEventHandler(MainWindow_Loaded);
                this.MainWindow.ContentRendered += new EventHandler(MainWindow_ContentRendered);
                this.MainWindow.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
                this.MainWindow.Closed += new EventHandler(MainWindow_Closed);
                // Makes this object the binding source for the window, so XAML bindings resolve
                // against the properties of Workspace.
                this.MainWindow.DataContext = this;
                this.MainWindow.ComboBoxCurrentArchive.SelectionChanged += new SelectionChangedEventHandler(ComboBoxCurrentArchive_SelectionChanged);

                // Must exist before Loaded, because ReadProductSettings restores the dock layout
                // through it.
                this.DockLayoutManagerModel = new DockLayoutManagerViewModel(this.MainWindow.DockLayoutManager1, MainWindow);
                this.CommandManager = new AppCommandManager(this.MainWindow);

                // Keeps the help context in step with whichever dock panel is active.
                this.MainWindow.DockLayoutManager1.DockItemActivated += DockLayoutManager1_DockItemActivated;
            }
        }

        /// <summary>
        /// Stores the help context id of the activated dock item, or 0 when no item is active.
        /// </summary>
        private void DockLayoutManager1_DockItemActivated(object sender, DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs e)
        {
            if (e.Item != null)
            {
                HelpManager.DockItemHelpContextId = DockItemContextIdProvider.GetDockItemContextId(e.Item);
            }
            else
            {
                HelpManager.DockItemHelpContextId = 0;
            }
        }

        public AppCommandManager CommandManager
        {
            get
            {
                return _commandManager;
            }
            set
            {
                this._commandManager = value;
                OnPropertyChanged("CommandManager");
            }
        }

        #region Command handling
        /// <summary>
        /// Every known command marks the event as handled, and all except About are disabled while
        /// a firmware update runs. Platform commands additionally ask the platform command manager
        /// through GetCommandEnabled.
        /// </summary>
        public void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e )
        {
            if (e.Command == AppCommands.Exit)
            {
                e.CanExecute = !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.UpdateMode)
            {
                // Update mode is offered only when Mode is not the zero value of the enum.
                e.CanExecute = this.Mode != 0 && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RepairMode)
            {
                // Repair mode is offered only when the current mode is something other than
                // Repair.
                e.CanExecute = this.Mode != FirmwareManagerMode.Repair && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.About)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ShowKeyboardHelp)
            {
                e.CanExecute = !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.Browse)
            {
                e.CanExecute = !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RegisterPlatform)
            {
                // The platform command manager decides first; the running update can only disable
                // the command further, never enable it.
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.RegisterPlatformMenuItem) && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RefreshInterfaceConnections)
            {
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.RefreshInterfaceConnectionsMenuItem) && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RefreshPlatformConfiguration)
            {
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.RefreshPlatformConfigurationMenuItem) && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ManageRecentPlatformConfiguration)
            {
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.CreateServiceInfoMenuItem) && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.CreateSupportInfo)
            {
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.RegisterPlatformMenuItem) && !this.FirmwareUpdateRunning; // Use register menu state
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ClearSystem)
            {
                e.CanExecute = this.GetCommandEnabled((int)torneTec.InterfaceDefinitions.PlatformManagement.CommandId.ClearSystemMenuItem) && !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == AppCommands.OpenLogFile)
            {
                e.CanExecute = !this.FirmwareUpdateRunning;
                e.Handled = true;
            }
            else if (e.Command == torneTec.PlatformManagement.BasicControls.AppCommands.UpdateFirmware)
            {
                // When no update control is hosted, CanExecute keeps its default false, but the
                // event is still marked handled.
                if (this._updateControl != null)
                {
                    e.CanExecute = this._updateControl.IsFirmwareUpdateEnabled && !this.FirmwareUpdateRunning;
                }
                e.Handled = true;
            }
            else
            {
                // Leaving the event unhandled lets WPF keep routing the query to other bindings.
                e.CanExecute = false;
                e.Handled = false;
                return;
            }
        }
        ///<summary>
        /// Retrieve the enabled state for the given command diercetly from the command manager
        ///</summary>
        ///<param name="commandId">Unique command id, retrived from standard apis</param>
        private Boolean GetCommandEnabled(Int32 commandId)
        {
            bool enabled;
            Int32 checkState;
            bool visible;
            String text;
            this.PlatformManagementAccess.Coordinator.CommandManager.OnUpdateCommandUi(commandId, out enabled, out checkState, out visible, out text);
            return enabled;
        }

        /// <summary>
        /// Dispatches on the routed command. Platform actions go through OnCommand, the dialogs are
        /// shown modally, and the firmware update runs inside a progress window.
        /// </summary>
        public void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Exit Command
            if (e.Command == AppCommands.Exit)
            {
                // Closing the window runs MainWindow_Closing, which can still cancel the exit.
                this.MainWindow.Close();
                e.Handled = true;
            }
            else if (e.Command == AppCommands.UpdateMode)
            {
                // OnCommand catches its own exceptions, so Mode is set to Update even when the
                // platform command fails.
                using (CursorHelper cursor = new CursorHelper(Cursors.Wait, this.MainWindow))
                {
                    this.OnCommand((int)CommandId.UpdateModeMenuItem);
                    this.Mode = FirmwareManagerMode.Update;
                }
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RepairMode)
            {
                using (CursorHelper cursor = new CursorHelper(Cursors.Wait, this.MainWindow))
                {
                    this.OnCommand((int)CommandId.RepairModeMenuItem);
                    this.Mode = FirmwareManagerMode.Repair;
                }
                e.Handled = true;
            }
            else if (e.Command == AppCommands.About)
            {
                this.ShowAboutBox();
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ShowKeyboardHelp)
            {
                this.ShowKeyboardShortcuts();
                e.Handled = true;
            }
            else if (e.Command == AppCommands.Browse)
            {
                this.OnCommand((int)CommandId.BrowseMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RegisterPlatform)
            {
                this.OnCommand((int)CommandId.RegisterPlatformMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RefreshInterfaceConnections)
            {
                this.OnCommand((int)CommandId.RefreshInterfaceConnectionsMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.RefreshPlatformConfiguration)
            {
                this.OnCommand((int)CommandId.RefreshPlatformConfigurationMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ManageRecentPlatformConfiguration)
            {
                this.OnCommand((int)CommandId.ManageRecentPlatformConfigurationMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.CreateSupportInfo)
            {
                this.OnCommand((int)CommandId.CreateServiceInfoMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.ClearSystem)
            {
                this.OnCommand((int)CommandId.ClearSystemMenuItem);
                e.Handled = true;
            }
            else if (e.Command == AppCommands.OpenLogFile)
            {
                this.ShowLogFileContents();
                e.Handled = true;
            }
            else if (e.Command == torneTec.PlatformManagement.BasicControls.AppCommands.UpdateFirmware)
            {
                // The dialog's background task is ObserveFirmwareOperation, which starts the
                // update and reports progress until the update ends.
                var progressView = new ProgressWindow();
                progressView.Owner = this.MainWindow;
                progressView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var progressViewModel = new ProgressWindowModel(progressView);
                progressViewModel.BackgroundTask = this.ObserveFirmwareOperation;
                progressViewModel.WindowTitle = "Performing firmware update...";

                var _firmwareControlModel = _firmwareControl.DataContext as UpdateFirmwareControlViewModel;
                if (_firmwareControlModel != null)
                {
                    // Sub progress is shown only when more than one firmware item is selected; for
                    // example, 3 selected items enable it and 1 does not.
                    var selectedItems = _firmwareControlModel.GetSelectedFirmwareItems().Count();
                    progressViewModel.IsSubProgressEnabled = (selectedItems > 1);
                }

                // Blocks until the progress window closes.
                progressView.ShowDialog();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        /// <summary>
        /// Execute the given command handling exceptions
        /// </summary>
        /// <param name="id"> id of the command<param>
        private void OnCommand(int id)
        {
            // Any exception from the platform command is turned into a UniversalError message, so
            // callers never see it.
            using (CursorHelper cursor = new CursorHelper(Cursors.Wait, this.MainWindow))
            {
                try
                {
                    this.PlatformManagementAccess.Coordinator.CommandManager.OnCommand(id);
                }
                catch (Exception ex)
                {
                    this.MessageWrapper.Submit(new UniversalError(ex.Message));
                }
            }
        }
        #endregion

        public DockLayoutManagerViewModel DockLayoutManagerModel
        {
            get
            {
                return this._dockLayoutManagerModel;
            }
            set
            {
                this._dockLayoutManagerModel = value;
                OnPropertyChanged("DockLayoutManagerViewModel");
            }
        }

        /// <summary>
        /// Opens the log viewer as a modal dialog owned by the main window.
        /// </summary>
        private void ShowLogFileContents()
        {
            LogFileViewer view = new LogFileViewer();
            LogFileViewerModel viewModel = new LogFileViewerModel(view);
            view.Owner = this.MainWindow;
            view.ShowDialog();
        }
        private void ShowKeyboardShortcuts()
        {
            KeyboardShortcutWindow view = new KeyboardShortcutWindow();
            view.Owner = this.MainWindow;
            KeyboardShortcutModel viewModel = new KeyboardShortcutModel(view);
            view.ShowDialog();
        }


        private void ShowAboutBox()
        {
            AboutBox view = new AboutBox();
            view.Owner = this.MainWindow;
            AboutBoxModel viewModel = new AboutBoxModel(view);
            view.ShowDialog();
        }
        #region Method SetCurrentArchive
        ///<summary>
        /// Sets the current archive file
        ///</summary>
        ///<param name="file"> name of archive file</param>
        public void SetCurrentArchive(string file)
        {
            using (CursorHelper cursor = new CursorHelper(Cursors.Wait, this.MainWindow))
            {
                IUpdateFirmwareProvider3 firmwareProvider = this.PlatformManagementAccess.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)
                    as IUpdateFirmwareProvider3;
                if (firmwareProvider != null)
                {
                    try
                    {
                        firmwareProvider.SetCurrentArchive(file);
                    }
                    catch (ArgumentException ex)
                    {
                        Workspace.Instance.MessageWrapper.Submit(new UniversalError(ex.Message));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Called from MainWindow_Loaded. Recent files are stored as a count plus values named
        /// file_0 to file_{count-1}, and empty values are skipped; for example, a count of 3 with
        /// file_1 empty yields two entries.
        /// </summary>
        void ReadProductSettings()
        {
            // Read recent files list
            Int32 recentFilesCount = ReadSettings.ReadInt32(@"FirmwareManager\Settings\RecentFiles", "RecentFilesCount", 0);

            for (Int32 i = 0; i < recentFilesCount; i++)
            {
                string keyName = string.Format("file_{0}", i);
                string value = ReadSettings.ReadString(@"FirmwareManager\Settings\RecentFiles", keyName, string.Empty);
                if (!string.IsNullOrEmpty(value))
                {
                    this.RecentFiles.Add(value);
                }
            }
            // Window size...
            this.WindowSettingsModel.Height = Properties.Settings.Default.WindowHeight;
            this.WindowSettingsModel.Width = Properties.Settings.Default.WindowWidth;
            this.WindowSettingsModel.Left = Properties.Settings.Default.WindowLeft;
            this.WindowSettingsModel.Top = Properties.Settings.Default.WindowTop;
            this.WindowSettingsModel.State = (WindowState)Properties.Settings.Default.WindowState;
            WindowSettingsModel.IsRibbonMinimized = Properties.Settings.Default.IsRibbonMinimized;
            WindowSettingsModel.RibbonAutoHideMode = Properties.Settings.Default.RibbonAutoHideMode;
            WindowSettingsModel.SplashWindowLeft = Properties.Settings.Default.SplashWindowLeft;
            WindowSettingsModel.SplashWindowTop = Properties.Settings.Default.SplashWindowTop;

            // DockLayoutManager settings
            string path = System.IO.Path.Combine(_envAcc.ApplicationSettingsPath, "DockLayout.xml");
            if (System.IO.File.Exists(path))
            {
                this.DockLayoutManagerModel.RestoreLayout(path);
            }
        }

        /// <summary>
        /// Writes the recent files in the same count-plus-indexed-keys format that
        /// ReadProductSettings reads, then the window settings and the dock layout. Nothing is
        /// written when InitializationFailed is true.
        /// </summary>
        void WriteProductSettings()
        {
            try
            {
                if (!InitializationFailed)
                {
                    // Write recent file list...
                    WriteSettings.WriteInt32(@"FirmwareManager\Settings\RecentFiles", "RecentFilesCount", RecentFiles.Count);

                    for (Int32 i = 0; i < RecentFiles.Count; i++)
                    {
                        string keyName = string.Format("file_{0}", i);
                        WriteSettings.WriteString(@"FirmwareManager\Settings\RecentFiles", keyName, RecentFiles[i]);
                    }

                    // If an OverflowException occurs here, the catch below ends the method
                    // silently, and the later steps, including Save and the layout file, do not
                    // run.
                    Properties.Settings.Default.WindowHeight = WindowSettingsModel.Height;
                    Properties.Settings.Default.WindowWidth = WindowSettingsModel.Width;
                    Properties.Settings.Default.WindowLeft = WindowSettingsModel.Left;
                    Properties.Settings.Default.WindowTop = WindowSettingsModel.Top;
                    // The state is stored as an int and cast back to WindowState when read.
                    Properties.Settings.Default.WindowState = (int)WindowSettingsModel.State;
                    Properties.Settings.Default.IsRibbonMinimized = WindowSettingsModel.IsRibbonMinimized;
                    Properties.Settings.Default.RibbonAutoHideMode = WindowSettingsModel.RibbonAutoHideMode;
                    Properties.Settings.Default.SplashWindowLeft = WindowSettingsModel.SplashWindowLeft;
                    Properties.Settings.Default.SplashWindowTop = WindowSettingsModel.SplashWindowTop;
                    Properties.Settings.Default.Save();

                    // DockLayoutManager settings
                    string path = System.IO.Path.Combine(_envAcc.ApplicationSettingsPath, "DockLayout.xml");
                    this.DockLayoutManagerModel.SaveLayout(path);
                }
            }
            catch (System.OverflowException e)
            { }
        }
        /// <summary>
        /// Enabling the GUI means the update is no longer running, so the flag is the inverse of
        /// the argument.
        /// </summary>
        private void EnableGui(bool enable)
        {
            this.FirmwareUpdateRunning = !enable;
        }

        /// <summary>
        /// Gets or sets a value that indicates a firmware update is running or not
        /// </summary> 
        public bool FirmwareUpdateRunning
        {
            get
            {
                return this._firmwareUpdateRunning;
            }
            set
            {
                this._firmwareUpdateRunning = value;
                OnPropertyChanged("FirmwareUpdateRunning");
            }
        }
        ///<summary>
        /// Current Archive File
        ///</summary>
        public String SelectedArchiveFile
        {
            get
            {
                return this._selectedArchiveFile;
            }
            set
            {
                if (value != this._selectedArchiveFile)
                {
                    this._selectedArchiveFile = value;
                    OnPropertyChanged("SelectedArchiveFile");
                }
            }
        }
        public object FirmwareProvider
        {
            get
            {
                return this._firmwareProvider;
            }
            set
            {
                this._firmwareProvider = value;
                OnPropertyChanged("FirmwareProvider");
            }
        }
        public XGrid PropertyGrid
        {
            get
            {
                return this._propertyGrid;
            }
            set
            {
                this._propertyGrid = value;
                OnPropertyChanged("PropertyGrid");
            }
        }
        /// <summary>
        /// Has no change notification; it is set in Initialize and cleared in Dispose.
        /// </summary>
        public PlatformManagementAccess PlatformManagementAccess
        {
            get
            {
                return _platformManagementAccess;
            }
            set
            {
                this._platformManagementAccess = value;
            }
        }
        ///<summary>
        /// Property HelpManager
        ///</summary>
        [System.ComponentModel.Browsable(false)]
        public HelpManager HelpManager
        {
            get
            {
                return this._helpManager;
            }
            set
            {
                this._helpManager = value;
                OnPropertyChanged("HelpManager");
            }
        }
        public torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper
        {
            get
            {
                return this._messageWrapper;
            }
        }
        public ISpServiceProvider ServiceProvider
        {
            get
            {
                return this._serviceProvider;
            }
        }


        public ResourceManager ResourceManager
        {
            get
            {
                return this._resourceManager;
            }
        }

        ///<summary>
        /// Recent files
        ///</summary>
        public ObservableCollection<string> RecentFiles
        {
            get
            {
                return _recentFiles;
            }
        }
        ///<summary>
        /// Recent files menu items
        ///</summary>
        public ObservableCollection<MenuItem> RecentFilesMenuItems
        {
            get { return this._recentFilesMenuItems; }
        }
        ///<summary>
        /// True in case of a application initialization error occured
        ///<summary>
        public bool InitializationFailed
        {
            get
            {
                return this._initializationFailed;
            }
            set
            {
                this._initializationFailed = value;
            }
        }
        ///<summary>
        /// Reference ot main window
        ///<summary>
        public MainWindow MainWindow
        {
            get
            {
                return _mainWindow;
            }
            // Private, so SetView is the only way to attach a window.
            private set
            {
                this._mainWindow = value;
            }
        }

        ///<summary>
        /// Is Log Expander Expanded
        ///</summary>
        public bool IsLogExpanderExpanded
        {
            get
            {
                return this._isLogExpanderExpanded;
            }
            set
            {
                if (value != this._isLogExpanderExpanded)
                {
                    this._isLogExpanderExpanded = value;
                    OnPropertyChanged("IsLogExpanderExpanded");
                }
            }
        }
        ///<summary>
        /// Is Platform Expander Expanded
        ///</summary>
        public bool IsPlatformExpanderExpanded
        {
            get
            {
                return this._isPlatformExpanderExpanded;
            }
            set
            {
                if (value != this._isPlatformExpanderExpanded)
                {
                    this._isPlatformExpanderExpanded = value;
                    OnPropertyChanged("IsPlatformExpanderExpanded");
                }
            }
        }
        ///<summary>
        /// Current Mode
        ///</summary>
        public FirmwareManagerMode Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                this._mode = value;
                OnPropertyChanged("Mode");
            }
        }
        ///<summary>
        /// Property ReadSettings
        ///</summary>
        public IReadSettings ReadSettings
        {
            get
            {
                return this._readSettings;
            }
        }
        ///<summary>
        /// Property WriteSettings
        ///</summary>
        public IWriteSettings WriteSettings
        {
            get
            {
                return this._writeSettings;
            }
        }

        ///<summary>
        /// Firmware Update Progress
        ///<summary>
        public int FirmwareUpdateProgress
        {
            get
            {
                return this._firmwareUpdateProgress;
            }
            set
            {
                this._firmwareUpdateProgress = value;
                this.OnPropertyChanged("FirmwareUpdateProgress");
            }
        }
        ///<summary>
        /// Firmware Update SubProgress
        ///<summary>
        public int FirmwareUpdateSubProgress
        {
            get
            {
                return this._firmwareUpdateSubProgress;
            }
            set
            {
                this._firmwareUpdateSubProgress = value;
                this.OnPropertyChanged("FirmwareUpdateSubProgress");
            }
        }
        ///<summary>
        /// Reference to Updatefirmware control
        ///<summary>
        public UpdateFirmwareControl FirmwareControl
        {
            get
            {
                return this._firmwareControl;
            }
        }

        ///<summary>
        /// Description of firmware operation progress 
        ///<summary>
        public String ProgressDescription
        {
            get
            {
                return this._progressDescription;
            }
            set
            {
                this._progressDescription = value;
                this.OnPropertyChanged("ProgressDescription");
            }
        }
        /// <summary>
        /// Reads the newly selected file through the SelectedItem binding and hands it to the
        /// provider. On success the binding source is updated; if the provider throws
        /// ArgumentException, UpdateTarget puts the combo box back to the source value, so a
        /// rejected selection visibly reverts.
        /// </summary>
        private void ComboBoxCurrentArchive_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb != null)
            {
                BindingExpression exp = cmb.GetBindingExpression(Selector.SelectedItemProperty);
                if (exp != null)
                {
                    string file = cmb.GetValue(exp.TargetProperty) as string;
                    if (file != null)
                    {
                        IUpdateFirmwareProvider3 firmwareProvider = this.PlatformManagementAccess.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)
                            as IUpdateFirmwareProvider3;
                        if (firmwareProvider != null)
                        {
                            try
                            {
                                firmwareProvider.SetCurrentArchive(file);
                                exp.UpdateSource();
                            }
                            catch (ArgumentException)
                            {
                                exp.UpdateTarget();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handle Fusionpage Events
        /// </summary>
        void tsEvents_TransactionStateChanging(object sender, torneTec.InterfaceDefinitions.PlatformManagement.TransactionStateEventArgs e)
        {
            if (e.Transaction == TransactionType.FirmwareUpdate && e.IsLocalTransaction && e.NewValue == TransactionState.Doing)
            {
                this.MainWindow.Dispatcher.Invoke(new Action<bool>(this.EnableGui), false);
            }
        }
        /// <summary>
        /// Handle Fusionpage Events
        /// </summary>
        void tsEvents_TransactionStateChanged(object sender, torneTec.InterfaceDefinitions.PlatformManagement.TransactionStateEventArgs e)
        {
            if (e.Transaction == TransactionType.FirmwareUpdate && e.IsLocalTransaction)
            {
                if (e.NewValue == TransactionState.Completed || e.NewValue == TransactionState.Aborted)
                {
                    this.MainWindow.Dispatcher.Invoke(new Action<bool>(this.EnableGui), true);
                }
            }
        }

        /// <summary>
        /// Detaches the help handler and the hosted controls that MainWindow_Loaded attached, and
        /// clears the command bindings added in SetView.
        /// </summary>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            this.PropertyGrid.HelpRequest -= new HelpRequestEventHandler(PropertyGrid_HelpRequest);
            this.MainWindow.PropertyGridHost.Child = null;
            this.MainWindow.NavigatorHost.Child = null;
            this.MainWindow.CommandBindings.Clear();
        }
        /// <summary>
        /// If the platform layer refuses shutdown, the close is cancelled and nothing is saved.
        /// Otherwise the settings are written and saved, the provider handlers added in Loaded are
        /// removed, and platform access is disposed.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.PlatformManagementAccess.ShutDownRequest())
            {
                this.WriteProductSettings();
                (this.WriteSettings as WriteSettings).Save();

                IUpdateFirmwareProvider2 firmwareProvider = this.PlatformManagementAccess.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)
                    as IUpdateFirmwareProvider2;
                if (firmwareProvider != null)
                {
                    // Handlers are removed before PlatformManagementAccess is disposed, while the
                    // feature manager can still return the provider.
                    firmwareProvider.CurrentArchiveChanged -= new EventHandler(this.firmwareProvider_CurrentArchiveChanged);
                    firmwareProvider.FirmwareOperationStarted -= new EventHandler(firmwareProvider_FirmwareOperationStarted);
                    firmwareProvider.FirmwareOperationFinished -= new EventHandler(firmwareProvider_FirmwareOperationFinished);
                    firmwareProvider.FirmwareOperationProgressed -= new EventHandler<FirmwareProgressedEventArgs>(firmwareProvider_FirmwareOperationProgressed);
                }
                this.PlatformManagementAccess.Dispose();

                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Transaction events are subscribed only if the feature manager implements
        /// ITransactionStateEvents; without them, FirmwareUpdateRunning never changes.
        /// </summary>
        void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            // Fusion Page Events
            ITransactionStateEvents tsEvents = this.PlatformManagementAccess.Coordinator.FeatureManager as ITransactionStateEvents ;
            if (tsEvents != null)
            {
                tsEvents.TransactionStateChanging += new EventHandler<TransactionStateEventArgs>(this.tsEvents_TransactionStateChanging);
                tsEvents.TransactionStateChanged += new EventHandler<TransactionStateEventArgs>(this.tsEvents_TransactionStateChanged);
            }
        }
        /// <summary>
        /// Runs under the AppStarting cursor: it restores settings, hosts the property grid and
        /// navigator, then hosts the provider's update control and subscribes to its events.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            using(CursorHelper cursor = new CursorHelper(Cursors.AppStarting, this.MainWindow))
            {              
                if (this.HelpManager != null)
                {
                    this.HelpManager.MessageWrapper = this.MessageWrapper;
                }

                // Uses DockLayoutManagerModel from SetView and fills RecentFiles, which in turn
                // builds the recent files menu.
                this.ReadProductSettings();

                // Add controls to host
                this.MainWindow.PropertyGridHost.Child = this.PropertyGrid;
                // Dock None leaves sizing of the Windows Forms grid to its WPF host.
                this.PropertyGrid.Dock = System.Windows.Forms.DockStyle.None;
                this.PropertyGrid.HelpRequest += new HelpRequestEventHandler(PropertyGrid_HelpRequest);
                this.MainWindow.NavigatorHost.Child = this.PlatformManagementAccess.NavigatorContainer;

                IUpdateFirmwareProvider2 firmwareProvider = this.PlatformManagementAccess.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)
                    as IUpdateFirmwareProvider2;
                if (firmwareProvider != null)
                {
                    this.FirmwareProvider = firmwareProvider;
                    // The control is hosted, and the provider events are subscribed, only when the
                    // provider's control is an UpdateFirmwareControl.
                    _firmwareControl = firmwareProvider.Control as UpdateFirmwareControl;
                    // Set current archive file to first item
                    if (_firmwareControl != null)
                    {
                        _updateControl = _firmwareControl as UpdateFirmwareControl;

                        MainWindow.UpdateHost.Children.Add(_firmwareControl);
                        // Places the control in row 0 of the UpdateHost grid.
                        Grid.SetRow(_firmwareControl,0);
                        // The title gets the archive name only when one is already set; otherwise
                        // the title from XAML stays.
                        if (!string.IsNullOrEmpty(firmwareProvider.CurrentArchiveName))
                        {
                            
                            this.MainWindow.Title = string.Format("{0} - {1}", Properties.Resources.ComponentName, firmwareProvider.CurrentArchiveName);
                        }
                        // These four subscriptions match the four removals in MainWindow_Closing.
                        firmwareProvider.CurrentArchiveChanged += new EventHandler(this.firmwareProvider_CurrentArchiveChanged);
                        firmwareProvider.FirmwareOperationStarted += new EventHandler(firmwareProvider_FirmwareOperationStarted);
                        firmwareProvider.FirmwareOperationFinished += new EventHandler(firmwareProvider_FirmwareOperationFinished);
                        firmwareProvider.FirmwareOperationProgressed += new EventHandler<FirmwareProgressedEventArgs>(firmwareProvider_FirmwareOperationProgressed);
                    }
                }
            }
        }
        ///<summary>
        /// Execute firmware update and return after the operation has finished
        ///</summary>
        ///<returns>true in case of successfully update</returns>
        private bool UpdateFirmware()
        {
            bool success = false;
            IUpdateFirmwareProvider firmwareProvider = this.PlatformManagementAccess.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)
                as IUpdateFirmwareProvider;
            if (firmwareProvider != null)
            {
                try
                {
                    firmwareProvider.UpdateFirmware(null);
                    success = true;
                }
                catch (Exception ex)
                {
                }
            }
            return success;
        }
        ///<summary>
        /// Observe firmware operation and stop observing after the operation has finished
        /// </summary>
        ///<returns>True in case of successful operation</returns>
        private bool ObserveFirmwareOperation(Action<double, Tuple<double, string>> progressFunctor)
        {
            var invokeOp = this.MainWindow.Dispatcher.BeginInvoke(new Func<bool>(UpdateFirmware));

            // Resets the progress left over from an earlier update, where the Finished handler set
            // it to 100, so the loop does not stop on the first read.
            this.FirmwareUpdateProgress = 0;
            int currentProgress = 0;
            int currentSubProgress = -1;
            while (currentProgress < 100 && (invokeOp.Status == DispatcherOperationStatus.Pending || invokeOp.Status == DispatcherOperationStatus.Executing))
            {
                progressFunctor(currentProgress, new Tuple<double, string>(currentSubProgress, this.ProgressDescription));
                Thread.Sleep(250);
                currentProgress = this.FirmwareUpdateProgress;
                currentSubProgress = this.FirmwareUpdateSubProgress;
            }
            // Wait for the queued update to complete so its result is available.
            invokeOp.Wait();
            // Result is an object, so Equals with true succeeds only when the operation produced a
            // boxed true.
            return object.Equals(invokeOp.Result, true);
        }


        /// <summary>
        /// Resets progress at the start so the polling loop does not see a stale value.
        /// </summary>
        void firmwareProvider_FirmwareOperationStarted(object sender, EventArgs e)
        {
            FirmwareUpdateProgress = 0;
            this.ProgressDescription = "Starting";
        }
        /// <summary>
        /// Setting 100 is what ends the polling loop in ObserveFirmwareOperation.
        /// </summary>
        void firmwareProvider_FirmwareOperationFinished(object sender, EventArgs e)
        {
            this.FirmwareUpdateProgress = 100;
            this.ProgressDescription = "Finished";
        }
        /// <summary>
        /// Copies the provider's totals into the bound properties that the polling loop reads.
        /// </summary>
        void firmwareProvider_FirmwareOperationProgressed(object sender, FirmwareProgressedEventArgs e)
        {
            this.FirmwareUpdateProgress = e.TotalProgress;
            this.FirmwareUpdateSubProgress = e.SubProgress;
            this.ProgressDescription = e.Description;
        }

        /// <summary>
        /// Updates the title and the recent files list when the provider's archive changes. With an
        /// empty name, the formatted "Component - " has its trailing dash and space trimmed,
        /// leaving just the component name. Only archives that exist on disk enter the list.
        /// </summary>
        void firmwareProvider_CurrentArchiveChanged(object sender, EventArgs e)
        {
            IUpdateFirmwareProvider2 firmwareProvider = sender as IUpdateFirmwareProvider2;
            if (firmwareProvider != null)
            {
                this.MainWindow.Title = string.Format("{0} - {1}", Properties.Resources.ComponentName, firmwareProvider.CurrentArchiveName).TrimEnd(new char[]{'-',' '});
                // Keep track of recent files list
                if (System.IO.File.Exists(firmwareProvider.CurrentArchiveName))
                {
                    // A file already in the list is not added again; it is moved to the front
                    // instead.
                    if (!RecentFiles.Contains(firmwareProvider.CurrentArchiveName))
                    {
                        RecentFiles.Add(firmwareProvider.CurrentArchiveName);
                    }
                    // Example: with [a, b, c] and current archive c, the list becomes [c, a, b]. A
                    // new file d with 10 entries present is appended at index 10, moved to 0, and
                    // the oldest entry is removed below.
                    int index = RecentFiles.IndexOf(firmwareProvider.CurrentArchiveName);
                    if (index > 0)
                    {
                        RecentFiles.Move(index, 0);
                    }
                    while (RecentFiles.Count > _maxRecentFiles)
                    {
                        RecentFiles.RemoveAt(RecentFiles.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Only positive help ids are displayed; 0 or less means the grid has no topic for the
        /// request.
        /// </summary>
        private void PropertyGrid_HelpRequest(object sender, HelpRequestEventArgs e)
        {
            if (e.HelpID > 0)
            {
                this.HelpManager.DisplayHelp(e.HelpID, "FirmwareManager");
            }
        }

        /// <summary>
        /// Rebuilds every menu item from RecentFiles on each change. Path segments are taken from
        /// the end, and parent folders are prepended while the text is under 50 characters.
        /// Example: "C:\a\b\file.zip" grows from "file.zip" to "C:\a\b\file.zip" using all 4
        /// segments, so no ellipsis is added and the header becomes "1 C:\a\b\file.zip".
        /// </summary>
        private void _recentFiles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RecentFilesMenuItems.Clear();
            foreach (var item in RecentFiles)
            {
                int index = 1; // first directory
                var dirs = item.Split(new char[] { System.IO.Path.DirectorySeparatorChar }).AsEnumerable().Reverse(); 
                string text = dirs.First();
                while (text.Length<50 && index < dirs.Count())
                {
                    text = string.Format(@"{0}\{1}",dirs.ElementAt(index++),text);
                }
                // not whole path available
                if (index<dirs.Count())
                {
                    text = string.Format(@"{0}...\{1}", System.IO.Path.GetPathRoot(item), text);
                }
                // The number is the 1-based position in the list, so the newest file is shown as
                // 1.
                text = string.Format(@"{0} {1}", RecentFiles.IndexOf(item)+1, text );
                MenuItem menu = new MenuItem();
                menu.Header = text;
                // Tag carries the full path that _menuItem_Click hands to SetCurrentArchive; the
                // header may be shortened, but the tooltip shows the full path.
                menu.Tag = item;
                menu.ToolTip = item;
                menu.Click += new RoutedEventHandler(_menuItem_Click);
                RecentFilesMenuItems.Add(menu);
            }
        }

        /// <summary>
        /// Opens the archive stored in the item's Tag. The event is marked handled even when no
        /// file is found, so the click does not bubble further.
        /// </summary>
        private void _menuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = e.Source as MenuItem;
            if (item != null)
            {
                string file = item.Tag as string;
                if (!string.IsNullOrEmpty(file))
                {
                    this.SetCurrentArchive(file);
                }
            }
            e.Handled = true;
        }

        #region Members of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Member of IDisposable
        /// <summary>
        /// Platform access is disposed and services are unregistered only when Initialize
        /// completed; the message wrapper is disposed and cleared in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!this.Disposed)
            {
                if (_isInitialized)
                {
                    if (this.PlatformManagementAccess != null)
                    {
                        this.PlatformManagementAccess.Dispose();
                        this.PlatformManagementAccess = null;
                    }
                    this.ServiceProvider.UnregisterService(typeof(torneTec.Common.Configuration.IReadSettings).GUID);
                    this.ServiceProvider.UnregisterService(typeof(torneTec.Common.Configuration.IWriteSettings).GUID);
                    this.ServiceProvider.UnregisterService(typeof(torneTec.Common.ServiceProviderInterfaces.ISpServiceProvider).GUID);
                    this.ServiceProvider.UnregisterService(typeof(torneTec.Common.HelpAccess.IHelpManager).GUID);
                    this.ServiceProvider.UnregisterService(typeof(torneTec.Visualization.PropertyGrid.IXGrid).GUID);

                }
                this._messageWrapper.Dispose();
                this._messageWrapper = null;
            }
        }
        #endregion

        /// <summary>
        /// Lets Windows Forms code use the WPF main window as an owner. The handle is read through
        /// a synchronous dispatcher call, so the property can be read from any thread.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return (IntPtr)this.MainWindow.Dispatcher.Invoke(new Func<IntPtr>(this.GetHandle));
            }
        }

        private IntPtr GetHandle()
        {
            // WindowInteropHelper returns IntPtr.Zero while the window has no native handle yet.
            return new System.Windows.Interop.WindowInteropHelper(this.MainWindow).Handle;
        }
    }
}
