/*
 * Wires a WPF firmware-manager window to routed commands, context help and a platform management
 * coordinator. AppCommands defines the commands and their key gestures, and AppCommandManager
 * binds three of them to the window. It forwards int command ids, such as the CommandID values, to
 * the coordinator's command manager reached through Workspace.Instance. HelpManager binds
 * ApplicationCommands.Help and picks a help topic from the command parameter or from static
 * context ids, which MouseContextIdProvider updates as the pointer enters and leaves tagged
 * elements. PlatformManagementAccess builds and configures the coordinator and exposes its startup
 * steps, and its Dispose runs those steps back in reverse.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;


namespace torneTec.FirmwareManager.Gui
{
    using torneTec.Common.Automation;
    using torneTec.Common.Help;
    using torneTec.Common.MessageHandler;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.Common.MessageDialog;
    using torneTec.FirmwareManager.Gui.Messages;
    using torneTec.FirmwareManager.Gui.Models;
    using torneTec.FirmwareManager.Gui.Properties;
    using torneTec.FirmwareManager.Gui.Utils;
    using torneTec.FirmwareManager.Gui.Views;
    using torneTec.PlatformManagement.BasicControls.Utils;

    using Microsoft.Win32;

    using System.Windows.Controls;

    using DevExpress.Xpf.Core;

    /// <summary>
    /// Connects the window's command bindings to handlers that read and write state through
    /// Workspace.Instance.
    /// </summary>
    public class AppCommandManager
    {
        /// <summary>
        /// Static, so every instance shares one window, and the last constructed manager decides
        /// which window owns the disclaimer dialog and the wait cursor.
        /// </summary>
        static Window _view;

        /// <summary>
        /// Only the platform management, disclaimer and archive-selection commands are bound here.
        /// The other AppCommands need bindings from elsewhere before they can execute.
        /// </summary>
        public AppCommandManager(Window view)
        {
            _view = view;
            CommandBinding binding;

            binding = new CommandBinding(AppCommands.PlatformManagementCommand, PlatformManagementCommandExecuted, PlatformManagementCommandCanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Disclaimer, DisclaimerExecuted, DisclaimerCanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.SelectArchive, SelectArchiveExecuted, SelectArchiveCanExecute);
            _view.CommandBindings.Add(binding);            
        }

        /// <summary>
        /// Shows the disclaimer modally and then saves the checkbox state the dialog left in the
        /// model. Because ShowDialog blocks, the value read afterwards is the user's final choice.
        /// A choice of true is stored as 1 and false as 0, and DisclaimerExecuted reads that back.
        /// </summary>
        private void ShowDisclaimerWindow(bool show)
        {
            Disclaimer dis = new Disclaimer();
            dis.Owner = _view;
            dis.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The model is configured for information-only display: no forced scrolling, an OK
            // button and no decline button.
            DisclaimerModel disModel = new DisclaimerModel(dis);
            disModel.ForceScrolling = false;
            disModel.AcceptText = Resources.TextOk;
            disModel.IsDeclineVisible = false;
            disModel.ShowDisclaimer = show;
            dis.ShowDialog();

            int num = Convert.ToInt32(disModel.ShowDisclaimer);
            Workspace.Instance.WriteSettings.WriteInt32("FirmwareManager\\Settings", "ShowDisclaimer", num);
        }

        /// <summary>
        /// Asks the coordinator's command manager whether the id is enabled. Only the enable flag
        /// is used; the other UI-update outputs are discarded.
        /// </summary>
        bool GetCommandEnabled(int commandId)
        {
            Workspace.Instance.PlatformManagementAccess.Coordinator.CommandManager.OnUpdateCommandUi(commandId, out bool bEnable, out int _, out bool _, out string _);
            return bEnable;
        }

        /// <summary>
        /// The wait cursor is disposed when the using block ends, so it is restored even when the
        /// command throws.
        /// </summary>
        void OnCommand(int id)
        {
            using (new CursorHelper(Cursors.Wait, _view))
            {
                try
                {
                    Workspace.Instance.PlatformManagementAccess.Coordinator.CommandManager.OnCommand(id);
                }
                catch (Exception e)
                {                    
                    // Failures are reported as a UniversalError message rather than propagated, so
                    // a failing coordinator command cannot break the routed-command pipeline.
                    Workspace.Instance.MessageWrapper.Submit(new UniversalError( e.Message));
                }
            }
        }

        /// <summary>
        /// Only int parameters are answered. For any other parameter the event stays unhandled,
        /// CanExecute stays false, and routing continues to other bindings.
        /// </summary>
        void PlatformManagementCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                int commandId = (int)e.Parameter;
                // All coordinator commands are disabled while a firmware update runs, even when
                // the coordinator itself enables them.
                e.CanExecute = GetCommandEnabled(commandId) && !Workspace.Instance.FirmwareUpdateRunning;
                e.Handled = true;
            }
        }

        void PlatformManagementCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                int commandId = (int)e.Parameter;
                OnCommand(commandId);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Any string enables the command, including an empty one. SelectArchiveExecuted then
        /// ignores null or empty values.
        /// </summary>
        void SelectArchiveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter is string;
            e.Handled = true;
        }

        void SelectArchiveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string archive = e.Parameter as string;
            if (!string.IsNullOrEmpty(archive))
            {
                Workspace.Instance.SetCurrentArchive(archive);
            }
        }

        void DisclaimerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// A missing setting defaults to 1, so the box starts checked on first use. Any nonzero
        /// stored value converts to true, for example 0 gives false and 1 gives true.
        /// </summary>
        void DisclaimerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int num = Workspace.Instance.ReadSettings.ReadInt32("FirmwareManager\\Settings", "ShowDisclaimer", 1);
            ShowDisclaimerWindow(Convert.ToBoolean(num));
            e.Handled = true;
        }
    }

    /// <summary>
    /// Holds the application's routed commands as static singletons. The private setters mean they
    /// are assigned only in the static constructor, so bindings and XAML references all see the
    /// same instances.
    /// </summary>
    public static class AppCommands
    {
        public static ICommand SelectArchive { get; private set; }
        public static ICommand ToggleControlBarVisibility { get; private set; }
        public static ICommand PlatformManagementCommand { get; private set; }
        public static ICommand EmergencyExit { get; private set; }
        public static ICommand Refresh { get; private set; }
        public static ICommand OpenLogFile { get; private set; }
        public static ICommand RegisterPlatform { get; private set; }
        public static ICommand RefreshInterfaceConnections { get; private set; }
        public static ICommand RefreshPlatformConfiguration{ get; private set; }
        public static ICommand ManageRecentPlatformConfiguration { get; private set; }
        public static ICommand ClearSystem { get; private set; }
        public static ICommand CreateSupportInfo { get; private set; }
        public static ICommand Browse { get; private set; }
        public static ICommand ShowKeyboardHelp { get; private set; }
        public static ICommand ShowHelp { get; private set; }
        public static ICommand Disclaimer { get; private set; }
        public static ICommand Cancel { get; private set; }
        public static ICommand OK { get; private set; }
        public static ICommand About { get; private set; }
        public static ICommand RepairMode { get; private set; }
        public static ICommand UpdateMode { get; private set; }
        public static ICommand Exit { get; private set; }

        /// <summary>
        /// The static constructor runs before the first access to any command, so gestures and
        /// display texts are in place before any binding is made.
        /// </summary>
        static AppCommands()
        {
            
            // Exit gets Alt+F4 as its input gesture. The local command variable and gesture
            // variable are reused below for later commands.
            RoutedUICommand command = new RoutedUICommand();
            InputGesture gesture = new KeyGesture(Key.F4, ModifierKeys.Alt);
            command.InputGestures.Add(gesture);
            command.Text = Properties.Resources.CmdExit;
            Exit = command;

            RoutedUICommand command2 = new RoutedUICommand
            {
                Text = Properties.Resources.CmdRepairMode
            };
            // RepairMode answers Alt+R and UpdateMode answers Alt+U. Because the gestures sit on
            // the commands themselves, they work wherever a binding for the command exists.
            gesture = new KeyGesture(Key.R, ModifierKeys.Alt);
            command2.InputGestures.Add(gesture);
            RepairMode = command2;

            RoutedUICommand command3 = new RoutedUICommand
            {
                Text = Properties.Resources.CmdUpdateMode
            };
            gesture = new KeyGesture(Key.U, ModifierKeys.Alt);
            command3.InputGestures.Add(gesture);
            UpdateMode = command3;

            About = new RoutedUICommand
            {
                Text = Properties.Resources.CmdAbout
            };

            // Commands created without Text have an empty display text, so any menu item that uses
            // them needs its own header.
            Disclaimer = new RoutedUICommand();

            OK = new RoutedUICommand();
            Cancel = new RoutedUICommand();
            ShowHelp = new RoutedUICommand
            {
                Text = Properties.Resources.CmdHelp
            };
            ShowKeyboardHelp = new RoutedUICommand();

            Browse = new RoutedUICommand();


            RegisterPlatform = new RoutedUICommand
            {
                Text = Properties.Resources.CmdRegisterPlatform

            };

            RefreshInterfaceConnections = new RoutedUICommand
            {
                Text = Properties.Resources.CmdRefreshInterfaceConnections

            };

            RefreshPlatformConfiguration = new RoutedUICommand
            {
                Text = Properties.Resources.CmdRefreshPlatformConfiguration

            };

            ManageRecentPlatformConfiguration = new RoutedUICommand
            {
                Text = Properties.Resources.CmdManageRecentPlatformConfiguration

            };


            ClearSystem = new RoutedUICommand 
            {
                Text = Properties.Resources.CmdClearSystem                
            };

            CreateSupportInfo = new RoutedUICommand
            {
                Text = Properties.Resources.CmdCreateSupportInfo

            };

            OpenLogFile = new RoutedUICommand
            {
                Text = Properties.Resources.CmdOpenLogFile
            };

            // F5 triggers Refresh, and Ctrl+Alt+Shift+Escape triggers EmergencyExit.
            command = new RoutedUICommand();
            gesture = new KeyGesture(Key.F5);
            command.InputGestures.Add(gesture);
            Refresh = command;

            command = new RoutedUICommand();
            gesture = new KeyGesture(Key.Escape, ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift);
            command.InputGestures.Add(gesture);
            EmergencyExit = command;

            PlatformManagementCommand = new RoutedUICommand();
            ToggleControlBarVisibility = new RoutedUICommand();

            SelectArchive = new RoutedUICommand();

            

        }
    } 

    /// <summary>
    /// Fixed integer ids used as command parameters and help context ids. HelpExecuted compares
    /// incoming parameters against these in a fixed order, so the values it tests must stay
    /// distinct for the right branch to be taken.
    /// </summary>
    public static class CommandID
    {
        public static int ManagePlatforms
        {
            get
            {
                return 41030;
            }
        }

        public static int RegisterPlatform
        {
            get
            {
                return 41018;
            }
        }

        public static int RefreshPlatforms
        {
            get
            {
                return 41016;
            }
        }

        public static int RefreshInterfaceConnections
        {
            get
            {
                return 41031;
            }
        }

        public static int ClearSystem
        {
            get
            {
                return 41049;
            }
        }

        public static int CreateSupportInfo
        {
            get
            {
                return 41043;
            }
        }

        public static int HelpContents
        {
            get
            {
                return 56001;
            }
        }

        public static int HelpSearch
        {
            get
            {
                return 56006;
            }
        }

        public static int HelpDesk
        {
            get
            {
                return 56010;
            }
        }

        public static int UpdateMode
        {
            get
            {
                return 56007;
            }
        }

        public static int RepairMode
        {
            get
            {
                return 56008;
            }
        }


        public static int OpenLogFile
        {
            get
            {
                return 56003;
            }
        }

        public static int SwitchControlbars
        {
            get
            {
                return 56011;
            }
        }

        public static int Properties
        {
            get
            {
                return 56005;
            }
        }

        public static int Log
        {
            get
            {
                return 56004;
            }
        }        
        
        public static int BrowseArchive
        {
            get
            {
                return 41089;
            }
        }
        public static int Exit { get { return 56002; } }

        public static int About { get { return 56000; } }

        public static int HelpBackstage { get { return 56012; } }

        public static int RecentlyUsedBackstage { get { return 56009; } }
        /// <summary>
        /// Returns -1, the same value DisplayHelp treats as "open the domain without a topic".
        /// </summary>
        public static int PlatformNavigatorDockItem { get { return -1; } }
        public static int PropertiesDockItem { get { return 56013; } }
        public static int LogViewDockItem { get { return 56014; } }
        public static int FirmwareDockItem { get { return 56015; } }

        public static int HelpFeaturesAndMigration { get { return 56016; } }

        public static int HelpPdfFiles { get { return 56017; } }
    }

    /// <summary>
    /// Attached int property, default 0, for tagging dock items with a help context id.
    /// </summary>
    public static class DockItemContextIdProvider
    {
        public static readonly DependencyProperty DockItemContextIdProperty =
            DependencyProperty.RegisterAttached("DockItemContextId",
            typeof(System.Int32),
            typeof(DockItemContextIdProvider),
            new PropertyMetadata(0));

        /// <summary>
        /// A null object yields 0, the same value as an untagged element, so callers need no null
        /// check.
        /// </summary>
        public static int GetDockItemContextId(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                return 0;
            }
            
            return (int)dependencyObject.GetValue(DockItemContextIdProperty);
        }

        /// <summary>
        /// A null target is silently ignored.
        /// </summary>
        public static void SetDockItemContextId(DependencyObject dependencyObject, int value)
        {
            if (dependencyObject != null)
            {
                dependencyObject.SetValue(DockItemContextIdProperty, value);
            }
        }
    }

    /// <summary>
    /// Routes help requests to a help desk created at construction. It exposes the last requested
    /// id for binding and implements the shared IHelpManager interface for callers outside WPF
    /// commands.
    /// </summary>
    public sealed class HelpManager: torneTec.Common.HelpAccess.IHelpManager, System.ComponentModel.INotifyPropertyChanged
    {
        private IHelpDesk _helpDesk;
        private Window _view;
        private MessageWrapper _messageWrapper;

        public MessageWrapper MessageWrapper
        {
            get { return _messageWrapper; }
            set { _messageWrapper = value; }
        }

        /// <summary>
        /// Raises PropertyChanged through its setter, so bound views update whenever DisplayHelp
        /// records a request.
        /// </summary>
        private int _lastRequestedHelpID;
        /// <summary>
        /// Both context ids are static and shared by every HelpManager instance.
        /// MouseContextIdProvider writes MouseHelpContextId, and HelpExecuted reads both when the
        /// help command comes without an int parameter.
        /// </summary>
        public static int MouseHelpContextId { get; set; }        
        public static int DockItemHelpContextId { get; set; }


        public int LastRequestedHelpID
        {
            get { return _lastRequestedHelpID; }
            set
            {
                _lastRequestedHelpID = value;
                OnPropertyChanged("LastRequestedHelpID");
            }
        }
        
        static HelpManager()
        {            
            MouseHelpContextId = 0;
            DockItemHelpContextId = 0;
        }

        /// <summary>
        /// The message wrapper field is assigned before the try block, so a failure to create the
        /// help desk can still be reported.
        /// </summary>
        public HelpManager(string productName, MessageWrapper messageWrapper, Window view)
        {
            _messageWrapper = messageWrapper;
            _view = view;

            try
            {

                // The help desk is keyed by product name, assembly major and minor version,
                // machine name and user name.
                uint majorVersion = Convert.ToUInt32(VersionProvider.GetAssemblyMajorVersion());
                uint minorVersion = Convert.ToUInt32(VersionProvider.GetAssemblyMinorVersion());
                _helpDesk = HelpDeskFactory.CreateHelpDeskAccess(productName, majorVersion, minorVersion, System.Environment.MachineName, System.Environment.UserName);
            }
            catch (Exception e)
            {
                // If creation fails, _helpDesk stays null. The Help binding below is still added,
                // but HelpCanExecute then reports false and each display method does nothing.
                MessageWrapper.Submit(new UniversalError(e.Message));
            }
            
            CommandBinding binding = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);
            _view.CommandBindings.Add(binding);
            // Closing the window releases the help desk.
            _view.Closed += new EventHandler(_view_Closed);
        }

        /// <summary>
        /// Nulling the field after Close makes later help requests no-ops instead of calls on a
        /// closed help desk.
        /// </summary>
        private void _view_Closed(object sender, EventArgs e)
        {
            if (_helpDesk != null)
            {
                _helpDesk.Close();
                _helpDesk = null;
            }
        }


        /// <summary>
        /// Help is available only while a help desk exists.
        /// </summary>
        void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = (_helpDesk != null);
            }
            catch(ArgumentException)
            {
                e.CanExecute = false;
            }            
        }

        void CloseBackstageView()
        {
            Workspace.Instance.CloseBackstageView();
        }
        
        /// <summary>
        /// An int parameter selects a special action or a topic. Without one, the mouse context
        /// wins over the dock item context, and a dock context of 0 opens the default page. When
        /// the mouse id is 0 or less and the dock id is negative, no branch matches and nothing is
        /// opened, but the event is still marked handled.
        /// </summary>
        void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {            
            if (e.Parameter is int)
            {
                int commandId = (int)e.Parameter;

                // For example, parameter 56001 equals CommandID.HelpContents and opens the
                // FirmwareManager domain without a topic, through DisplayHelp(-1).
                if (CommandID.HelpContents == commandId)
                {
                    DisplayHelp(-1);
                }
                else if (CommandID.HelpSearch == commandId)
                {
                    // Search and the PDF folder call the help desk directly, so they need their
                    // own null check and error handling instead of DisplayHelp's.
                    if (_helpDesk != null)
                    {
                        try
                        {
                            _helpDesk.Search("FirmwareManager");
                            CloseBackstageView();
                        }
                        catch (Exception ex)
                        {
                            MessageWrapper.Submit(new UniversalError (ex.Message));
                        }
                    }
                }
                else if (CommandID.HelpFeaturesAndMigration == commandId)
                {
                    // Opens topic 56016 in the NewFeaturesAndMigration domain rather than the
                    // default one.
                    DisplayHelp(commandId, "NewFeaturesAndMigration");                    
                }
                else if (CommandID.HelpPdfFiles == commandId)
                {
                    if (_helpDesk != null)
                    {
                        try
                        {
                            _helpDesk.OpenMedia("OpenPdfFolder");
                            CloseBackstageView();
                        }
                        catch (Exception ex)
                        {
                            MessageWrapper.Submit(new UniversalError(ex.Message));
                        }
                    }
                }
                
                else if (CommandID.HelpDesk == commandId)
                {
                    DisplayHelp(10001, "torneTecHelpOnHelp");
                }
                else
                {
                    // Any other int is treated as a topic id in the default domain.
                    DisplayHelp(commandId);
                }
            }
            else if (MouseHelpContextId > 0)
            {
               DisplayHelp(MouseHelpContextId);
            }
            else if (DockItemHelpContextId > 0)
            {
                DisplayHelp(DockItemHelpContextId);
            }
            else if (DockItemHelpContextId == 0)
            {
                DisplayHelp(-1);
            }
            e.Handled = true;
        }

        
        /// <summary>
        /// Records the id, then opens the domain start page when the id is -1 or the id as a string
        /// topic otherwise. For example, DisplayHelp(56013) calls Open("FirmwareManager", "56013").
        /// LastRequestedHelpID is set before Open, so it changes even if Open throws. The backstage
        /// view closes only when Open succeeds.
        /// </summary>
        public void DisplayHelp(int helpID, string domain = "FirmwareManager")
        {
            if (_helpDesk != null)
            {
                try
                {
                    LastRequestedHelpID = helpID;

                    if (helpID == -1)
                    {
                        _helpDesk.Open(domain);
                    }
                    else
                    {
                        _helpDesk.Open(domain, helpID.ToString());
                    }
                    CloseBackstageView();
                }
                catch (Exception e)
                {
                    MessageWrapper.Submit(new UniversalError(e.Message));
                }
            }
        }


        #region IHelpManager implementation

        /// <summary>
        /// Only positive ids are forwarded, always to the default domain. The help file, command
        /// and caller handle are ignored, and the result is always 0.
        /// </summary>
        int torneTec.Common.HelpAccess.IHelpManager.DisplayHelp(string helpFile, int helpID, torneTec.Common.HelpAccess.HelpCommands command, int hwndCaller)
        {
            if(helpID > 0)
            {
                DisplayHelp(helpID);
            }
            return 0;
        }

        /// <summary>
        /// Keyword lookup is not supported, so callers of this interface method receive
        /// NotSupportedException.
        /// </summary>
        int torneTec.Common.HelpAccess.IHelpManager.KeywordLookUp(string helpFile, string keyword, int hwndCaller)
        {
            throw new NotSupportedException();
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }


    /// <summary>
    /// Attached property that tags elements with a mouse help context id and keeps
    /// HelpManager.MouseHelpContextId in step with the element under the pointer.
    /// </summary>
    public static class MouseContextIdProvider
    {
        public static readonly DependencyProperty MouseContextIdProperty =
            DependencyProperty.RegisterAttached("MouseContextId",
            typeof(System.Int32),
            typeof(MouseContextIdProvider),
            new PropertyMetadata(0, (sender, arg) =>
            {
                UIElement element = sender as UIElement;
                if (element != null)
                {
                    element.AddHandler(UIElement.MouseEnterEvent, new System.Windows.Input.MouseEventHandler(ControlMouseEnter), true);
                    element.AddHandler(UIElement.MouseLeaveEvent, new System.Windows.Input.MouseEventHandler(ControlMouseLeave), true);
                }
            }));

        public static int GetMouseContextId(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                return 0;
            }

            return (int)dependencyObject.GetValue(MouseContextIdProperty);
        }

        /// <summary>
        /// Takes a UInt16, so values set through this method lie in 0 to 65535 and are stored as
        /// int to match the registered type.
        /// </summary>
        public static void SetMouseContextId(DependencyObject dependencyObject, UInt16 value)
        {
            if (dependencyObject != null)
            {
                dependencyObject.SetValue(MouseContextIdProperty, (int)value);
            }
        }

        /// <summary>
        /// Leaving any tagged element resets the shared id to 0, which sends the next
        /// unparameterized help request to the dock item context.
        /// </summary>
        public static void ControlMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HelpManager.MouseHelpContextId = 0;            
        }

        /// <summary>
        /// Copies the entered element's own id into the shared static, overwriting any id set by an
        /// element entered earlier.
        /// </summary>
        public static void ControlMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DependencyObject element = sender as DependencyObject;
            if (element != null)
            {
                HelpManager.MouseHelpContextId = GetMouseContextId(element);                
            }
        }

        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is DependencyObject)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }



    /// <summary>
    /// Owns a platform management coordinator and its navigator window factory. It exposes the
    /// coordinator's startup steps, and when it is disposed it tears them down in the reverse
    /// order.
    /// </summary>
    public sealed class PlatformManagementAccess : torneTec.PlatformManagement.Foundation.Utils.DisposableClass
    {
        torneTec.PlatformManagement.PlatformManagementCoordinator coordinator;
        torneTec.PlatformManagement.Foundation.Utils.NavigatorContainer navigatorHelper;
        torneTec.PlatformManagement.Foundation.Utils.NavigatorContainerFactory windowFactory;
        STAInvoker invoker;

        /// <summary>
        /// navigatorHelper is created before the factory, and the factory's lambda reads the field
        /// each time it is called, so every window the factory supplies is this one
        /// NavigatorContainer panel. The resource manager serves as both menu and toolbar manager.
        /// </summary>
        public PlatformManagementAccess(ResourceManager resourceManager)
        {
            this.navigatorHelper = new torneTec.PlatformManagement.Foundation.Utils.NavigatorContainer();
            this.coordinator = new torneTec.PlatformManagement.PlatformManagementCoordinator();
            const string name = "FwManagerGui";
            this.coordinator.SetProductContext(name);
            this.windowFactory = new torneTec.PlatformManagement.Foundation.Utils.NavigatorContainerFactory((() => this.navigatorHelper));
            this.coordinator.WindowFactory = this.windowFactory;
            this.coordinator.MenuManager = resourceManager;
            this.coordinator.ToolbarManager = resourceManager;
            this.invoker = new STAInvoker();
        }

        /// <summary>
        /// When the invoker reports InvokeRequired, the method hands itself to the invoker and
        /// returns the result of Call. Otherwise it connects the coordinator directly, passing this
        /// object. ConnectToOtherComponents and InsertGuiElements follow the same pattern.
        /// </summary>
        public bool Connect()
        {
            if (this.invoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> call = Connect;
                return this.invoker.Call(call);
            }
            return this.Coordinator.Connect(this, null);
        }

        public bool ConnectToOtherComponents()
        {
            if (this.invoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> call = ConnectToOtherComponents;
                return this.invoker.Call(call);
            }
            return this.Coordinator.ConnectToOtherComponents();
        }

        public bool InsertGuiElements()
        {
            if (this.invoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> call = InsertGuiElements;
                return this.invoker.Call(call);
            }
            return this.Coordinator.InsertGUIElements();
        }

        /// <summary>
        /// DoWork runs StartupCompletedInternal on a thread-pool thread. RunWorkerCompleted is
        /// raised on the thread that started the worker, which is the dispatcher thread when that
        /// thread has a synchronization context, so the callback can touch UI. If the startup work
        /// throws, the callback gets e.Error set, and reading e.Result then throws. A null callback
        /// is allowed.
        /// </summary>
        public void StartupCompleted(System.Windows.Forms.IWin32Window parent, Action<System.ComponentModel.RunWorkerCompletedEventArgs> callback)
        {
            var worker = new System.ComponentModel.BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                bool result = StartupCompletedInternal();
                e.Result = result;
            };

            worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (callback != null)
                    {
                        callback(e);
                    }
                };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Blocks the calling thread for one second before asking the coordinator, which is why
        /// StartupCompleted runs it on a worker. Unlike the connect methods, it does not go through
        /// the invoker.
        /// </summary>
        public bool StartupCompletedInternal()
        {
            System.Threading.Thread.Sleep(1000);
            
            return Coordinator.StartupCompleted();
        }

        /// <summary>
        /// Returns the coordinator's answer directly, without the invoker.
        /// </summary>
        public bool ShutDownRequest()
        {
            return Coordinator.ShutDownRequest();
        }

        public torneTec.PlatformManagement.PlatformManagementCoordinator Coordinator
        {
            get { return this.coordinator; }
        }

        public torneTec.InterfaceDefinitions.PlatformManagement.IWindowFactory WindowFactory
        {
            get { return this.windowFactory; }
        }

        /// <summary>
        /// Returns the shared navigator panel that the window factory hands to the coordinator.
        /// </summary>
        public System.Windows.Forms.Panel NavigatorContainer
        {
            get { return this.navigatorHelper; }
        }

        /// <summary>
        /// Teardown runs at most once, while Disposed is still false: it starts shutdown, removes
        /// GUI elements, removes component connections, then disconnects. This reverses
        /// InsertGuiElements, ConnectToOtherComponents and Connect. The base Dispose is called in
        /// every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                this.Coordinator.StartShutDown();
                this.Coordinator.RemoveGUIElements();
                this.Coordinator.RemoveComponentConnections();
                this.Coordinator.Disconnect();
            }

            base.Dispose(disposing);
        }
    }
}
