/*
 * Builds and runs a WPF dialog that shows recently used hardware platforms as a tree of
 * RecentPlatformConfigurationItem entries and lets the user activate, deactivate, remove, import
 * and export them. The constructor binds each dialog command to a CanExecute/Executed pair on the
 * window. The window's Loaded event then builds the list from the platforms getter, filtered and
 * formatted by the XML configuration parser. Edits go into two sets, changed items and removed
 * items, instead of being written to the source objects at once; only OK copies active flags back,
 * and the host reads both sets through GetModifiedItems. Callbacks passed to the constructor can
 * veto activation, deactivation and removal, while import and export are handed to the host
 * through events.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation19;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.BasicControls.Converters;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.PlatformManagement.BasicControls.Utils;
using torneTec.PlatformManagement.BasicControls.Views;
using torneTec.PlatformManagement.Foundation.HostConfiguration;
using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using HwndSource = System.Windows.Interop.HwndSource;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using System.Windows.Forms;
using OpenFileDialogWrapper = torneTec.PlatformManagement.PlatformObjects.Utils.OpenFileDialogWrapper;
namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
    /// <summary>
    /// Implementing IWin32Window lets this object be passed as the owner to the WinForms-style file
    /// dialogs through ShowDialog(this). Handle supplies that owner value, and it stays IntPtr.Zero
    /// unless a caller assigns it.
    /// </summary>
    public sealed class ManageRecentPlatformConfigurationViewModel :
        INotifyPropertyChanged, IManagedRecentHardwareDialog, System.Windows.Forms.IWin32Window, IDisposable
    {
        #region members

        /// <summary>
        /// The window this view model drives; the constructor makes this object its DataContext and
        /// registers every command binding on it.
        /// </summary>
        private ManageRecentPlatformConfigurationWindow _view;
        /// <summary>
        /// Passed to both file dialog wrappers; Export also shows its own overwrite confirmation
        /// only when this is false.
        /// </summary>
        private bool _useDefaultFileDialogs = true;
        private readonly string FileFilter = Resources.FileFilter1;
        /// <summary>
        /// Stored without a leading dot; Export prepends the dot before comparing and appending it.
        /// </summary>
        private readonly string FileExtension = "xml";
        /// <summary>
        /// Changed only through the IsDirty setter, which OnDirty reaches only when the Dirty event
        /// has a subscriber.
        /// </summary>
        private bool _isDirty = false;
        /// <summary>
        /// Set by Export and Import before ExportClicked or ImportClicked is raised, so a handler
        /// can read the chosen path from ImportExportFile.
        /// </summary>
        private string _importExportFile = String.Empty;

        /// <summary>
        /// Top-level entries bound to the list box; nested platforms live in each entry's Children
        /// rather than here.
        /// </summary>
        private ObservableCollection<RecentPlatformConfigurationItem> _PlatformConfigurationItems
            = new ObservableCollection<RecentPlatformConfigurationItem>();

        private ObservableCollection<RecentPlatformConfigurationItem> _PlatformConfigurationItems2
            = new ObservableCollection<RecentPlatformConfigurationItem>();

        /// <summary>
        /// Wraps the list box's selection; Remove, Activate, Deactivate and SelectAll read
        /// SelectedItems through it.
        /// </summary>
        private MultiSelectorHelper<RecentPlatformConfigurationItem> _multiSelector;

        /// <summary>
        /// Called on load, on import and on RefreshTree to fetch the platforms to show; when it is
        /// null, loading adds nothing.
        /// </summary>
        private Func<IEnumerable<IPlatformRegisterInfo>> _platformsGetter;
        /// <summary>
        /// Invoked by DisplayHelp with an empty string, the dialog's help ID and the current
        /// Handle.
        /// </summary>
        private Func<string, int, IntPtr, bool> _helpHandler;
        /// <summary>
        /// Each of these three predicates receives the affected source items and returns false to
        /// veto the action; a null predicate lets the action go ahead.
        /// </summary>
        private Predicate<IEnumerable<IPlatformRegisterInfo>> _removeHandler;
        private Predicate<IEnumerable<IPlatformRegisterInfo>> _itemActivatingHandler;
        private Predicate<IEnumerable<IPlatformRegisterInfo>> _itemDeactivatingHandler;
        /// <summary>
        /// One flag per list layout: index 0 means sorted by name, 1 means grouped by active state,
        /// 2 means grouped by type. SwitchView rewrites all three flags.
        /// </summary>
        private ObservableCollection<bool> _viewStates = new ObservableCollection<bool>();
        private IntPtr _handle = IntPtr.Zero;
        private bool _isDisposed;
        /// <summary>
        /// HashSets, so adding the same entry twice leaves a single entry; the host reads the
        /// removed set through GetModifiedItems.
        /// </summary>
        private HashSet<RecentPlatformConfigurationItem> _removedItems = new HashSet<RecentPlatformConfigurationItem>();
        /// <summary>
        /// Holds entries whose IsActive differs from their source's Active; ActivateItems and
        /// DeactivateItems add to it and remove from it, and ApplyChanges writes it back.
        /// </summary>
        private HashSet<RecentPlatformConfigurationItem> _changedItems = new HashSet<RecentPlatformConfigurationItem>();
        /// <summary>
        /// Supplies per-platform-type visibility, conditions and display texts; the constructor
        /// parses it before any lookup happens.
        /// </summary>
        private RecentHardwareConfigurationXmlParser _xmlParser = new RecentHardwareConfigurationXmlParser();
        private string _recentHardwareBackupFile = string.Empty;
        #endregion

        #region construction
        /// <summary>
        /// Only stores the callbacks and wires the commands here. Item loading waits for Loaded,
        /// where SwitchView can reach the default view of the list box's ItemsSource.
        /// </summary>
        public ManageRecentPlatformConfigurationViewModel(ManageRecentPlatformConfigurationWindow view, Func<IEnumerable<IPlatformRegisterInfo>> platformsGetter,
            Func<string, int, IntPtr, bool> helpHandler, Predicate<IEnumerable<IPlatformRegisterInfo>> removeHandler, Predicate<IEnumerable<IPlatformRegisterInfo>> itemActivatingHandler, Predicate<IEnumerable<IPlatformRegisterInfo>> itemDeactivatingHandler)
        {
            _view = view;
            _platformsGetter = platformsGetter;
            _helpHandler = helpHandler;
            _removeHandler = removeHandler;
            _itemActivatingHandler = itemActivatingHandler;
            _itemDeactivatingHandler = itemDeactivatingHandler;

            // The bindings sit on the window, so routed commands raised by any element inside it
            // reach these handlers.
            var binding = new CommandBinding(AppCommands.OK, OK_Executed, OK_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Cancel, Cancel_Executed, Cancel_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Export, Export_Executed, Export_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Import, Import_Executed, Import_CanExecute);
            _view.CommandBindings.Add(binding);

            // Reuses the built-in Delete command, so its standard key gesture also triggers
            // Remove_Executed.
            binding = new CommandBinding(ApplicationCommands.Delete, Remove_Executed, Remove_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Clear, Clear_Executed, Clear_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Help, Help_Executed, Help_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Activate, Activate_Executed, Activate_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Deactivate, Deactivate_Executed, Deactivate_CanExecute);
            _view.CommandBindings.Add(binding);

            // The built-in SelectAll command is routed to the multi-selector rather than to the
            // list box's own handling.
            binding = new CommandBinding(ApplicationCommands.SelectAll, Select_Executed, Select_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Expand, Expand_Executed, Expand_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.Collapse, Collapse_Executed, Collapse_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(NavigationCommands.Refresh, Refresh_Executed, Refresh_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.SwitchView, SwitchView_Executed, SwitchView_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.DeleteMultiprocessor, DeleteMultiprocessor_Executed, DeleteMultiprocessor_CanExecute);
            _view.CommandBindings.Add(binding);

            binding = new CommandBinding(AppCommands.SendWakeUpCall, SendWakeUpCall_Executed, SendWakeUpCall_CanExecute);
            _view.CommandBindings.Add(binding);

            // Makes XAML bindings such as PlatformConfigurationItems, ViewStates and IsDirty
            // resolve against this object.
            _view.DataContext = this;
            _view.Loaded += _view_Loaded;

            // Must run after the view is assigned, because the helper reads the window's list box.
            _multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItem>(_view.PlatformConfigurationListBox);

            // Seeds three flags, with the name-sorted layout marked; SwitchView(null) in Loaded
            // writes the same state again.
            _viewStates.Add(true);
            _viewStates.Add(false);
            _viewStates.Add(false);
            // Must run before GetProperties and GetPlatformConfiguration are called during loading
            // in _view_Loaded.
            _xmlParser.ParseConfiguration();
        }
        #endregion

        #region properties

        public Window View
        {
            get { return _view; }
        }

        /// <summary>
        /// Fallback used by SetItemEntries when the Type property configuration is visible but has
        /// no fixed Value.
        /// </summary>
        private string GetItemType(IPlatformRegisterInfo curItem)
        {
            return curItem.PlatformType;
        }

        /// <summary>
        /// Creates one display entry from a source platform and fills its fields from the property
        /// configurations for that platform type. It attaches the entry to parentItem, or to the
        /// top-level list when parentItem is null. It then recurses into each child whose platform
        /// type has a configuration; a child with no configuration is skipped together with its
        /// whole subtree.
        /// </summary>
        private void SetItemEntries(IPlatformRegisterInfo curItem, RecentPlatformConfigurationItem parentItem, PlatformConfiguration configuration)
        {
            // The entry gets callbacks into ActivateItems and DeactivateItems, so toggling it from
            // its own template goes through the same veto and change tracking as the commands.
            var raItem = new RecentPlatformConfigurationItem((x) => ActivateItems(x), (x) => DeactivateItems(x)) { SourceItem = curItem, IsActive = curItem.Active, Name = curItem.Name };

            // Every lookup below picks the first matching configuration by PropertyName from this
            // visible-filtered list; a missing name leaves that field unset.
            var allPropertyConfigs = _xmlParser.GetProperties(curItem.PlatformType, x => x.Visible);
            var typeProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "Type");
            // Example: a Type configuration with Value "X" sets ItemType to "X"; an empty Value
            // falls back to the platform type; no Type configuration leaves ItemType untouched.
            if (typeProp != null)
            {
                if (typeProp.Visible)
                {
                    if (!string.IsNullOrEmpty(typeProp.Value))
                    {
                        raItem.ItemType = typeProp.Value;
                    }
                    else
                    {
                        raItem.ItemType = this.GetItemType(curItem);
                    }
                }
                else
                {
                    raItem.ItemType = null;
                }
            }

            var snProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "SerialNumber");
            // CheckCondition both decides whether the row appears and supplies its value; a
            // configured Value replaces the live serial number.
            if (snProp != null && CheckCondition(curItem.SerialNumber, snProp, out var propertyValue))
            {
                raItem.SerialNumber = propertyValue;
            }

            var paProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "PortAddress");
            // The port address is turned into a hex string by FormatHelper before the condition is
            // checked, so the row shows that string.
            if (paProp != null && CheckCondition(FormatHelper.GetHexString(curItem.PortAddress), paProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(paProp.DisplayText, propertyValue));
            }

            var ctProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "ConnectionType");
            if (ctProp != null)
            {
                var connectionType = curItem.ConnectionType;
                // The enum's ToString name is what gets displayed and tested for emptiness.
                if (CheckCondition(connectionType.ToString(), ctProp, out propertyValue))
                {
                    raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(ctProp.DisplayText, propertyValue));
                }
            }

            var hnProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "HostName");
            if (hnProp != null)
            {
                var pvalue = string.Empty;
                // The configuration is read as a string-keyed dictionary; when HostName is absent
                // the value stays empty, which a "NotEmpty" condition then hides.
                if (((IDictionary<string, object>)curItem.Configuration).ContainsKey("HostName"))
                {
                    pvalue = ((IDictionary<string, object>)curItem.Configuration)["HostName"].ToString();
                }

                if (CheckCondition(pvalue, hnProp, out propertyValue))
                {
                    raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(hnProp.DisplayText, propertyValue));

                    // With any other condition an empty host name still gets a row, but HostName
                    // on the entry is set only when there is text.
                    if (!string.IsNullOrEmpty(propertyValue))
                    {
                        raItem.HostName = propertyValue;
                    }
                }
            }

            var ipProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "IPAddress");
            if (ipProp != null && CheckCondition(curItem.IPAddress, ipProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(ipProp.DisplayText, propertyValue));
            }

            var maddrProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "MACAddress");
            if (maddrProp != null && CheckCondition(curItem.MACAddress, maddrProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(maddrProp.DisplayText, propertyValue));
            }

            var anProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "AliasName");
            if (anProp != null && CheckCondition(curItem.AliasName, anProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(anProp.DisplayText, propertyValue));
            }

            var bnProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "BoardName");
            if (bnProp != null && CheckCondition(curItem.BoardName, bnProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(bnProp.DisplayText, propertyValue));
            }

            var dsProp = allPropertyConfigs.FirstOrDefault(x => x.PropertyName == "DSNumber");
            if (dsProp != null && CheckCondition(curItem.DSNumber, dsProp, out propertyValue))
            {
                raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(dsProp.DisplayText, propertyValue));

                // DSNumber is copied only when non-empty; ApplyChanges later uses it to pick which
                // children get the wake-on-LAN flag.
                if (!string.IsNullOrEmpty(propertyValue))
                {
                raItem.DSNumber = propertyValue;
            }
            }

            // After the fixed rows, each visible property of this platform's configuration that
            // also exists as a key in the live dictionary adds one more row, using that value's
            // ToString text.
            if (!((IDictionary<string, object>)curItem.Configuration).IsNullOrEmpty())
            {
                configuration.Configuration.Values.Where(x => x.Visible).ToList().ForEach(x =>
                {
                    if (((IDictionary<string, object>)curItem.Configuration).TryGetValue(x.PropertyName, out var val))
                    {
                        raItem.AdditionalConfiguration.Add(new AdditionalConfigurationItem(x.DisplayText, val.ToString()));
                    }
                });
            }

            // A null parent means a top-level platform; children are never added to the top-level
            // collection here.
            if (parentItem != null)
            {
                parentItem.Children.Add(raItem);
            }
            else
            {
                PlatformConfigurationItems.Add(raItem);
            }

            // Recursion follows the source tree, so the depth of the entry tree matches the depth
            // of curItem.Children.
            curItem.Children.ToList().ForEach(x =>
            {
                var childConfig = _xmlParser.GetPlatformConfiguration(x.PlatformType);
                if (childConfig != null)
                {
                    SetItemEntries(x, raItem, childConfig);
                }
            });
        }
        /// <summary>
        /// A configured Value takes priority over currentValue. Only the "NotEmpty" condition can
        /// hide a row; any other condition, including null, shows it. Example: Value "" and current
        /// "" with NotEmpty gives false and ""; Value "" and current "abc" gives true and "abc";
        /// Value "fixed" with any current value gives true and "fixed".
        /// </summary>
        private bool CheckCondition(string currentValue, PropertyConfiguration configuration, out string propertyValue)
        {
            bool visible;

            string newValue = !string.IsNullOrEmpty(configuration.Value) ? configuration.Value : currentValue;

            var condition = configuration.Condition;
            switch (condition)
            {
                case "NotEmpty":
                    visible = !string.IsNullOrEmpty(newValue);
                    break;
                default:
                    {
                        visible = true;
                        break;
                    }
            }

            if (visible)
            {
                propertyValue = newValue;
            }
            else
            {
                propertyValue = string.Empty;
            }

            return visible;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Runs once the window is loaded. It fills the list, applies the default name sort,
        /// attaches the F1 handler and installs a message hook on the window's HwndSource.
        /// </summary>
        private void _view_Loaded(object sender, RoutedEventArgs e)
        {
            GetPlatformConfigurationItems();

            SwitchView(null);

            // PreviewKeyDown tunnels from the window, so F1 is seen before any focused child
            // control handles it.
            _view.PreviewKeyDown += new KeyEventHandler(_view_PreviewKeyDown);
            (PresentationSource.FromVisual(_view) as HwndSource)?.AddHook(new HwndSourceHook(delegate (IntPtr hwnd, int msg, IntPtr param, IntPtr lParam, ref bool handled)
            {
                // Message 0x0053 is marked handled and answered with 1, so the default window
                // procedure does not process it further. Every other message passes through with
                // IntPtr.Zero and handled left unchanged.
                if (msg == 0x0053)
                {
                    handled = true;
                    return new IntPtr(1);
                }
                return IntPtr.Zero;
            })); 
        }

        private void _view_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare F1 opens help; F1 with Ctrl, Shift or Alt held is left to other
            // handlers.
            if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                DisplayHelp();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Appends top-level entries for every platform whose type has a configuration and that
        /// passes the visibility rules. It never clears the collection, so Import and RefreshTree
        /// clear it first, while the load path relies on it starting empty.
        /// </summary>
        private void GetPlatformConfigurationItems()
        {
            if (_platformsGetter != null)
            {
                var platforms = _platformsGetter();

                // Platforms that have children are collected first, so each platform can be
                // checked for whether another platform lists it as a child by Name.
                var platformsWithChildren = new List<IPlatformRegisterInfo>(platforms.Where(x => x.Children.Count() > 0));

                platforms.ToList().ForEach(x =>
                {
                    var config = _xmlParser.GetPlatformConfiguration(x.PlatformType);
                    if (config != null)
                    {
                        // Example: platform A has a child named "B", and "B" is also returned at
                        // top level. B's flag is true, so if B's configuration has Condition
                        // "NoChild" or VisualStyle "GrayedIfChild", B appears only under A.
                        var hasRelatedChildItems = platformsWithChildren.Any(parent => parent.Children.Any(child => child.Name == x.Name));
                        var isVisible = config.Visible;
                        if (isVisible)
                        {
                            if (config.Condition == "NoChild" || config.VisualStyle == "GrayedIfChild")
                            {
                                isVisible = !hasRelatedChildItems;
                            }
                        }
                        if (isVisible)
                        {
                            SetItemEntries(x, null, config);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns false when no help handler was supplied; otherwise it returns the handler's
        /// result, passing Handle, which is IntPtr.Zero unless the host set it.
        /// </summary>
        private bool DisplayHelp()
        {
            return (_helpHandler != null && _helpHandler(String.Empty, PlatformManagementHelpIDs.IDS_HELP_MANAGERECENTHW_DIALOG, this.Handle));
        }

        #endregion

        #region implement IManagedRecentHardwareDialog

        public bool UseDefaultFileDialogs
        {
            get
            {
                return _useDefaultFileDialogs;
            }
            set
            {
                _useDefaultFileDialogs = value;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged so bound UI can follow; outside code can only read it.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            private set
            {
                _isDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Holds the exported file after extension fixing, or the first file picked for import.
        /// </summary>
        public string ImportExportFile
        {
            get { return _importExportFile; }
            private set { _importExportFile = value; }
        }

        /// <summary>
        /// Raised by OnDirty after each accepted remove, clear, activate, deactivate or
        /// multiprocessor delete, and for wake-on-LAN changes in ApplyChanges.
        /// </summary>
        public event EventHandler<EventArgs> Dirty;

        public event EventHandler<EventArgs> ExportClicked;

        /// <summary>
        /// The host can set Cancel on the args to keep the current list; otherwise Import_Executed
        /// reloads it from the platforms getter.
        /// </summary>
        public event EventHandler<CancelEventArgs> ImportClicked;

        public ObservableCollection<RecentPlatformConfigurationItem> PlatformConfigurationItems
        {
            get
            {
                return _PlatformConfigurationItems;
            }
            set
            {
                _PlatformConfigurationItems = value;
            }
        }

        public ObservableCollection<RecentPlatformConfigurationItem> PlatformConfigurationItems2
        {
            get
            {
                return _PlatformConfigurationItems2;
            }
            set
            {
                _PlatformConfigurationItems2 = value;
            }
        }

        /// <summary>
        /// Exposed read-only as an IList; SwitchView raises PropertyChanged for it after every
        /// layout change.
        /// </summary>
        public IList<bool> ViewStates
        {
            get { return _viewStates; }
        }
        /// <summary>
        /// Called only from OK_Executed. First, each changed entry's IsActive is copied to its
        /// source, and that source's direct children take the same value. Second, qualifying
        /// children of top-level entries of one item type get a wake-on-LAN flag in their
        /// configuration dictionary.
        /// </summary>
        private void ApplyChanges()
        {
            _changedItems.ToList().ForEach(x =>
            {
                x.SourceItem.Active = x.IsActive;
                x.SourceItem.Children.ToList().ForEach(y =>
                {
                    // Child sources are forced to the parent's new state, whatever their own
                    // entries show.
                    y.Active = x.IsActive;
                });
            });

            foreach (var item in PlatformConfigurationItems)
            {
                // Only top-level entries whose ItemType equals this literal are scanned; the
                // comparison is ordinal and case-sensitive.
                if (!string.IsNullOrEmpty(item.ItemType) && item.ItemType.Equals("SCALEXIO"))
                {
                    foreach(var pc in item.Children)
                    {
                        // Children without a DSNumber, and those whose DSNumber equals the RTPC
                        // identifier resource, never get the flag.
                        if (!string.IsNullOrEmpty(pc.DSNumber) && !pc.DSNumber.Equals(Resources.Identifier_DSNumber_RTPC))
                        {
                            if (pc.IsWakeOnLanChecked || pc.IsWakeOnLanForAllChecked)
                            {
                                var wakeUpStr = torneTec.PlatformManagement.Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag;
                                // Removing first and then adding sets the key to true whether or
                                // not it existed; Add alone would throw on an existing key.
                                if (((IDictionary<string, object>)pc.SourceItem.Configuration).ContainsKey(wakeUpStr))
                                    ((IDictionary<string, object>)pc.SourceItem.Configuration).Remove(wakeUpStr);
                                ((IDictionary<string, object>)pc.SourceItem.Configuration).Add(wakeUpStr, true);
                                // The child is added to the changed set so the host sees it
                                // through GetModifiedItems. This runs after the first loop, so its
                                // Active value is not copied in this call.
                                if (!_changedItems.Contains(pc))
                                {
                                    _changedItems.Add(pc);
                                    OnDirty();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised only after a file name has been accepted and, where asked, overwrite confirmed;
        /// the handler reads ImportExportFile.
        /// </summary>
        private void OnExportClicked()
        {
            if (ExportClicked != null)
            {
                ExportClicked(this, EventArgs.Empty);
            }
        }

        private void OnImportClicked(CancelEventArgs args)
        {
            if (ImportClicked != null)
            {
                ImportClicked(this, args);
            }
        }

        /// <summary>
        /// Copying the delegate to a local first means an unsubscribe between the check and the
        /// call cannot leave a null to invoke. IsDirty turns true only when a subscriber exists.
        /// </summary>
        private void OnDirty()
        {
            var handler = Dirty;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);

                IsDirty = true;
            }
        }
        #endregion
        #region command handler
        private void OK_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// ApplyChanges runs before DialogResult is set, so source objects are updated by the time
        /// the caller's ShowDialog returns true.
        /// </summary>
        private void OK_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ApplyChanges();

            _view.DialogResult = true;
            _view.Close();

            e.Handled = true;
        }

        private void Cancel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Source objects are left untouched, but the changed and removed sets keep their contents,
        /// so GetModifiedItems still returns them afterwards.
        /// </summary>
        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _view.DialogResult = false;
            _view.Close();

            e.Handled = true;
        }

        private void Export_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PlatformConfigurationItems.Count > 0;
            e.Handled = true;
        }
        /// <summary>
        /// Shows the save dialog again until the user cancels or a file is accepted. Example: "hw."
        /// becomes "hw.xml" after the trailing dot is trimmed; "hw.txt" becomes "hw.txt.xml";
        /// "hw.XML" is kept as it is because the comparison ignores case. An OK with an empty file
        /// name loops back to the dialog.
        /// </summary>
        private void Export_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (var saveFileDialog = new SaveFileDialogWrapper(UseDefaultFileDialogs))
            {
                saveFileDialog.FileFilter = FileFilter;
                saveFileDialog.Title = Resources.DialogTitle2;
                saveFileDialog.DefaultExtension = FileExtension;

                var isReady = false;
                while (!isReady)
                {
                    var dialogResult = saveFileDialog.ShowDialog(this);
                    if (dialogResult == DialogResult.OK)
                    {
                        ImportExportFile = saveFileDialog.FileName;

                        if (!string.IsNullOrEmpty(ImportExportFile))
                        {
                            var fileExtension = "." + FileExtension; // default
                            var check1 = string.IsNullOrEmpty(Path.GetExtension(ImportExportFile));
                            var check2 = !string.Equals(Path.GetExtension(ImportExportFile), fileExtension, StringComparison.CurrentCultureIgnoreCase);
                            if (check1 || check2)//Extension postfix
                            {
                                ImportExportFile = ImportExportFile.TrimEnd('.') + fileExtension;
                            }

                            // The confirmation appears only for an existing file when non-default
                            // dialogs are used; answering No shows the save dialog again.
                            if (File.Exists(ImportExportFile) && !UseDefaultFileDialogs)
                            {
                                var filename = Path.GetFileName(ImportExportFile);
                                var result = MessageBox.Show(_view, filename + " " + Resources.IDS_CONFIRM_SAVE_AS_DLG_MESSAGE,
                                    Resources.IDS_CONFIRM_SAVE_AS_DLG_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes);
                                if (result == MessageBoxResult.Yes)
                                {
                                    OnExportClicked();

                                    isReady = true;
                                }
                            }
                            else
                            {
                                OnExportClicked();

                                isReady = true;
                            }
                        }
                    }
                    else
                    {
                        // Cancelling the dialog ends the loop without raising ExportClicked.
                        isReady = true;
                    }
                }
            }
            e.Handled = true;
        }

        private void Import_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Import is offered only while the list is empty, so importing never merges with
            // entries already shown.
            e.CanExecute = PlatformConfigurationItems.Count == 0;
            e.Handled = true;
        }

        private void Import_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (var openFileDialog = new OpenFileDialogWrapper(UseDefaultFileDialogs))
            {
                openFileDialog.FileFilter = FileFilter;
                openFileDialog.Title = Resources.DialogTitle1;
                openFileDialog.DefaultExtension = FileExtension;

                var dialogResult = openFileDialog.ShowDialog(this);
                if (dialogResult == DialogResult.OK)
                {
                    var cancelArgs = new CancelEventArgs();

                    // The first selected file, or null if the wrapper reports none.
                    ImportExportFile = openFileDialog.SelectedFiles.FirstOrDefault();

                    OnImportClicked(cancelArgs);

                    // Unless the host cancelled, the list is rebuilt by calling the platforms
                    // getter again, so it shows whatever that getter returns after the host's
                    // import.
                    if (!cancelArgs.Cancel)
                    {
                        PlatformConfigurationItems.Clear();

                        GetPlatformConfigurationItems();
                    }
                }
            }

            e.Handled = true;
        }

        private void Remove_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever anything is selected, whether top-level or nested.
            e.CanExecute = _multiSelector.SelectedItems.Any();

            e.Handled = true;
        }

        private void Remove_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Copied first because removing entries from the bound collection changes the
            // selection being enumerated.
            var selectedItems = new List<RecentPlatformConfigurationItem>(_multiSelector.SelectedItems);
            if (selectedItems.Any())
            {
                var itemsToRemove = new List<IPlatformRegisterInfo>();

                // Each selected source plus its direct children is sent to the remove handler;
                // deeper descendants are not included.
                selectedItems.ForEach(x =>
                {
                    itemsToRemove.Add(x.SourceItem);
                    x.Children.ToList().ForEach(y => { itemsToRemove.Add(y.SourceItem); });
                });

                // A null handler allows removal; a handler returning false cancels it for every
                // selected entry.
                if ((_removeHandler != null && _removeHandler(itemsToRemove)) || _removeHandler == null)
                {
                    selectedItems.ForEach(x =>
                    {
                        // Remove returns false for entries that are not top-level, such as a
                        // selected child, and those are not recorded as removed.
                        if (PlatformConfigurationItems.Remove(x))
                        {
                            _removedItems.Add(x);
                            x.Children.ToList().ForEach(y => { _removedItems.Add(y); });
                        }
                    });

                    // Raised once per accepted removal, even when none of the selected entries was
                    // top-level.
                    OnDirty();
                }
            }
            e.Handled = true;
        }

        private void Clear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PlatformConfigurationItems.Count != 0;

            e.Handled = true;
        }

        /// <summary>
        /// Works like Remove_Executed for every top-level entry: one handler call with all sources
        /// and their direct children, then a full clear on approval.
        /// </summary>
        private void Clear_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (PlatformConfigurationItems.Any())
            {
                var itemsToRemove = new List<IPlatformRegisterInfo>();

                PlatformConfigurationItems.ToList().ForEach(x =>
                {
                    itemsToRemove.Add(x.SourceItem);
                    x.Children.ToList().ForEach(y => { itemsToRemove.Add(y.SourceItem); });
                });

                if ((_removeHandler != null && _removeHandler(itemsToRemove)) || _removeHandler == null)
                {
                    PlatformConfigurationItems.ToList().ForEach(x =>
                    {
                        _removedItems.Add(x);
                        x.Children.ToList().ForEach(y => { _removedItems.Add(y); });
                    });

                    PlatformConfigurationItems.Clear();

                    OnDirty();
                }
            }

            e.Handled = true;
        }

        private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;

            e.Handled = true;
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayHelp();

            e.Handled = true;
        }

        private void Activate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A RecentPlatformConfigurationItem passed as the command parameter takes priority
            // over the selection. With no parameter and nothing selected, All returns true, yet
            // Activate_Executed then does nothing.
            var selectedItem = e.Parameter as RecentPlatformConfigurationItem;
            if (selectedItem != null)
            {
                e.CanExecute = !selectedItem.IsActive;
            }
            else
            {
                e.CanExecute = _multiSelector.SelectedItems.All(x => !x.IsActive);
            }
            e.Handled = true;
        }

        private void Activate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var items = new List<RecentPlatformConfigurationItem>();

            var selectedItem = e.Parameter as RecentPlatformConfigurationItem;
            if (selectedItem != null)
            {
                items.Add(selectedItem);
            }
            else
            {
                items.AddRange(_multiSelector.SelectedItems);
            }

            if (items.Any())
            {
                ActivateItems(items);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Asks the activating handler first; if it agrees, each entry is set active and kept in
        /// the changed set only while it differs from its source. Example: source Active is false;
        /// activating adds the entry; deactivating it again matches the source and removes it.
        /// </summary>
        private bool ActivateItems(IEnumerable<RecentPlatformConfigurationItem> selectedItems)
        {
            var result = CanActivateItems(selectedItems);

            if (result)
            {
                selectedItems.ToList().ForEach(x =>
                {
                    x.IsActive = true;

                    if (x.IsActive != x.SourceItem.Active)
                    {
                        _changedItems.Add(x);
                    }
                    else
                    {
                        _changedItems.Remove(x);
                    }
                });

                OnDirty();
            }

            return result;
        }

        /// <summary>
        /// With no handler every request is allowed; otherwise the handler receives the source
        /// objects of the given entries.
        /// </summary>
        private bool CanActivateItems(IEnumerable<RecentPlatformConfigurationItem> selectedItems)
        {
            var result = true;

            if (_itemActivatingHandler != null)
            {
                var riItems = new List<IPlatformRegisterInfo>();

                selectedItems.ToList().ForEach(x => { riItems.Add(x.SourceItem); });

                result = _itemActivatingHandler(riItems);
            }

            return result;
        }

        private void Deactivate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Mirrors Activate_CanExecute: the parameter entry must be active, or every selected
            // entry must be; an empty selection yields true.
            var selectedItem = e.Parameter as RecentPlatformConfigurationItem;
            if (selectedItem != null)
            {
                e.CanExecute = selectedItem.IsActive;
            }
            else
            {
                e.CanExecute = _multiSelector.SelectedItems.All(x => x.IsActive);
            }
            e.Handled = true;
        }

        private void Deactivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var items = new List<RecentPlatformConfigurationItem>();

            var selectedItem = e.Parameter as RecentPlatformConfigurationItem;
            if (selectedItem != null)
            {
                items.Add(selectedItem);
            }
            else
            {
                items.AddRange(_multiSelector.SelectedItems);
            }

            if (items.Any())
            {
                DeactivateItems(items);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Same flow as ActivateItems, with the deactivating handler as the veto and IsActive set
        /// to false.
        /// </summary>
        private bool DeactivateItems(IEnumerable<RecentPlatformConfigurationItem> selectedItems)
        {
            var result = CanDeactivateItems(selectedItems);

            if (result)
            {
                selectedItems.ToList().ForEach(x =>
                {
                    x.IsActive = false;

                    if (x.IsActive != x.SourceItem.Active)
                    {
                        _changedItems.Add(x);
                    }
                    else
                    {
                        _changedItems.Remove(x);
                    }
                });

                OnDirty();
            }

            return result;
        }

        private bool CanDeactivateItems(IEnumerable<RecentPlatformConfigurationItem> selectedItems)
        {
            var result = true;

            if (_itemDeactivatingHandler != null)
            {
                var riItems = new List<IPlatformRegisterInfo>();
                selectedItems.ToList().ForEach(x => { riItems.Add(x.SourceItem); });

                result = _itemDeactivatingHandler(riItems);
            }

            return result;
        }

        private void Select_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Compares the selection, which may include nested entries, with the top-level count;
            // the command is disabled once the selection is at least that large.
            e.CanExecute = _multiSelector.SelectedItems.Count() < PlatformConfigurationItems.Count;

            e.Handled = true;
        }

        private void Select_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _multiSelector.SelectAll();

            e.Handled = true;
        }

        private void SendWakeUpCall_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Only marks the command handled; the wake-on-LAN flag itself is written in ApplyChanges.
        /// </summary>
        private void SendWakeUpCall_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

        }

        /// <summary>
        /// Checks the IsExpanded flag of the children, not of the entry itself. With a parameter,
        /// one entry is checked; without one, the selected entries are read through a fresh
        /// MultiSelectorHelper, and an InvalidCastException during that read leaves the result
        /// false.
        /// </summary>
        private void Expand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool retval = false;

            if (e.Parameter != null)
            {
                var lbitem = e.Parameter as RecentPlatformConfigurationItem;
                if (lbitem != null)
                {
                    retval = lbitem.Children.Any(x => !x.IsExpanded);
                }
            }
            else
            {
                var multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItem>(_view.PlatformConfigurationListBox);
                try
                {
                    retval = multiSelector.SelectedItems.Any(x => x.Children.Any(y => !y.IsExpanded));
                }
                catch (System.InvalidCastException)
                {

                }
            }
            e.CanExecute = retval;

            e.Handled = true;
        }

        /// <summary>
        /// Sets IsExpanded on the children of the parameter entry, or of each selected entry that
        /// has any collapsed child; an InvalidCastException is swallowed and ends the pass.
        /// </summary>
        private void Expand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                var lbitem = e.Parameter as RecentPlatformConfigurationItem;
                if (lbitem != null)
                {
                    lbitem.Children.ToList().ForEach(x => { x.IsExpanded = true; });
                }
            }
            else
            {
                var multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItem>(_view.PlatformConfigurationListBox);
                try
                {
                    multiSelector.SelectedItems.Where(x => x.Children.Any(y => !y.IsExpanded)).ToList().ForEach(x =>
                    {
                        x.Children.ToList().ForEach(y => { y.IsExpanded = true; });
                    });
                }
                catch (System.InvalidCastException)
                {

                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Mirrors Expand_CanExecute: enabled when at least one relevant child is currently
        /// expanded.
        /// </summary>
        private void Collapse_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool retval = false;

            if (e.Parameter != null)
            {
                var lbitem = e.Parameter as RecentPlatformConfigurationItem;
                if (lbitem != null)
                {
                    retval = lbitem.Children.Any(x => x.IsExpanded);
                }
            }
            else
            {
                var multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItem>(_view.PlatformConfigurationListBox);
                try
                {
                    retval = multiSelector.SelectedItems.Any(x => x.Children.Any(y => y.IsExpanded));
                }
                catch (System.InvalidCastException)
                {

                }
            }
            e.CanExecute = retval;

            e.Handled = true;
        }

        /// <summary>
        /// Mirrors Expand_Executed, clearing IsExpanded on the children.
        /// </summary>
        private void Collapse_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                var lbitem = e.Parameter as RecentPlatformConfigurationItem;
                if (lbitem != null)
                {
                    lbitem.Children.ToList().ForEach(x => { x.IsExpanded = false; });
                }
            }
            else
            {
                var multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItem>(_view.PlatformConfigurationListBox);
                try
                {
                    multiSelector.SelectedItems.Where(x => x.Children.Any(y => y.IsExpanded)).ToList().ForEach(x =>
                    {
                        x.Children.ToList().ForEach(y => { y.IsExpanded = false; });
                    });
                }
                catch (System.InvalidCastException)
                {

                }
            }

            e.Handled = true;
        }

        private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;

            e.Handled = true;
        }

        /// <summary>
        /// Refreshing the default view re-applies the current sort and grouping to changed values;
        /// UpdateLayout then forces an immediate layout pass.
        /// </summary>
        private void Refresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var collection = CollectionViewSource.GetDefaultView(_view.PlatformConfigurationListBox.ItemsSource);
            if (collection != null)
            {
                collection.Refresh();
            }

            _view.UpdateLayout();
            e.Handled = true;
        }

        private void SwitchView_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SwitchView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var param = e.Parameter as string;
            this.SwitchView(param);
            e.Handled = true;
        }

        /// <summary>
        /// Clears all grouping and sorting, resets the three flags, then applies one layout. Null
        /// or empty gives a name sort. "IsActive" groups by active state with active entries first,
        /// then sorts by name. "ItemType" groups and sorts by type, then by name. Any other value
        /// leaves the list unsorted with every flag false.
        /// </summary>
        private void SwitchView(string cmdParam)
        {
            var collection = CollectionViewSource.GetDefaultView(_view.PlatformConfigurationListBox.ItemsSource);
            if (collection != null)
            {
                collection.GroupDescriptions.Clear();
                collection.SortDescriptions.Clear();

                _viewStates[0] = false;
                _viewStates[1] = false;
                _viewStates[2] = false;

                if (string.IsNullOrEmpty(cmdParam))
                {
                    collection.SortDescriptions.Add(new SortDescription(nameof(RecentPlatformConfigurationItem.Name), ListSortDirection.Ascending));

                    _viewStates[0] = true;
                }
            else
            {
                switch (cmdParam)
                {
                    case "IsActive":
                            // The grouping key is the converter's text for the boolean, using the
                            // "ActiveState" parameter, so group headers show that text rather than
                            // True or False.
                            collection.GroupDescriptions.Add(new PropertyGroupDescription(nameof(RecentPlatformConfigurationItem.IsActive),
                                new BooleanToStringConverter() { ConverterParameter = "ActiveState" }));

                            // A descending sort on a boolean puts true before false, so active
                            // entries come first.
                            collection.SortDescriptions.Add(new SortDescription(nameof(RecentPlatformConfigurationItem.IsActive), ListSortDirection.Descending));
                            collection.SortDescriptions.Add(new SortDescription(nameof(RecentPlatformConfigurationItem.Name), ListSortDirection.Ascending));

                        _viewStates[1] = true;
                        break;
                    case "ItemType":
                            collection.GroupDescriptions.Add(new PropertyGroupDescription(nameof(RecentPlatformConfigurationItem.ItemType)));

                            collection.SortDescriptions.Add(new SortDescription(nameof(RecentPlatformConfigurationItem.ItemType), ListSortDirection.Ascending));
                            collection.SortDescriptions.Add(new SortDescription(nameof(RecentPlatformConfigurationItem.Name), ListSortDirection.Ascending));

                        _viewStates[2] = true;
                        break;
                    default:
                        break;
                    }
                }
            }

            // Raised even when there is no collection view, in which case the flags keep their
            // previous values.
            OnPropertyChanged(nameof(ViewStates));
        }

        private void DeleteMultiprocessor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = e.Parameter as RecentPlatformConfigurationItem;
            // Only an entry passed as the parameter whose ItemType is exactly "Multiprocessor"
            // qualifies; the selection is ignored.
            e.CanExecute = item != null && item.ItemType == "Multiprocessor";
            e.Handled = true;
        }

        /// <summary>
        /// Dissolves a multiprocessor entry: only its own source is sent to the remove handler, and
        /// on approval its children move to the top level. OnDirty is raised even when the handler
        /// vetoes.
        /// </summary>
        private void DeleteMultiprocessor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as RecentPlatformConfigurationItem;

            if (item != null)
            {
                var itemsToRemove = new List<IPlatformRegisterInfo>();
                itemsToRemove.Add(item.SourceItem);


                if ((_removeHandler != null && _removeHandler(itemsToRemove)) || _removeHandler == null)
                {
                    // Children are added before the container is removed and still remain in its
                    // Children; only the container goes into the removed set.
                    item.Children.ToList().ForEach(x => { PlatformConfigurationItems.Add(x); });
                    PlatformConfigurationItems.Remove(item);

                    _removedItems.Add(item);
                }
                OnDirty();
            }
            e.Handled = true;
        }
        #endregion

        #region implement INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can also raise change notifications for this object.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region implement IManagedRecentHardwareDialog
        /// <summary>
        /// The accessors discard every handler, so subscribing has no effect and nothing is ever
        /// raised.
        /// </summary>
        public event EventHandler<CancelEventArgs> ApplyClicked
        {
            add { }
            remove { }
        }

        public bool AutoRefreshInterfaceConnection
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns a clone of each top-level source, with Active set from the entry's pending
        /// IsActive. The host sees the dialog's state without the originals changing; children are
        /// not listed separately.
        /// </summary>
        public IEnumerable<IPlatformRegisterInfo> GetAllItems()
        {
            var items = new List<IPlatformRegisterInfo>();

            foreach (var curItem in PlatformConfigurationItems)
            {
                var active = curItem.IsActive;
                var item = (curItem.SourceItem as ICloneable).Clone() as IPlatformRegisterInfo;
                item.Active = active;
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// changedItem returns the changed set; any other value returns the removed set. HashSet
        /// order is not defined, so callers should not rely on the sequence.
        /// </summary>
        public IEnumerable<IPlatformRegisterInfo> GetModifiedItems(RecentHWItemModifiedType modifiedType)
        {
            var items = new List<IPlatformRegisterInfo>();

            if (modifiedType == RecentHWItemModifiedType.changedItem)
            {
                _changedItems.ToList().ForEach(x => { items.Add(x.SourceItem); });
            }
            else
            {
                _removedItems.ToList().ForEach(x => { items.Add(x.SourceItem); });
            }
            return items;
        }

        public IntPtr Handle
        {
            get
            {
                return _handle;
            }
            set
            {
                _handle = value;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with ties going to the even one: a Left
        /// of 10.5 gives 10 and 11.5 gives 12.
        /// </summary>
        public Point Location
        {
            get
            {
                return new Point(Convert.ToInt32(_view.Left), Convert.ToInt32(_view.Top));
            }
            set
            {
                _view.Left = Convert.ToDouble(value.X);
                _view.Top = Convert.ToDouble(value.Y);
            }
        }

        /// <summary>
        /// Only stored and returned; nothing else in this class reads it.
        /// </summary>
        public string RecentHardwareBackupFile { get => _recentHardwareBackupFile; set => _recentHardwareBackupFile = value; }

        /// <summary>
        /// The platforms argument is not read; the list is cleared and rebuilt from the getter
        /// passed to the constructor.
        /// </summary>
        public void RefreshTree(IEnumerable<IPlatformRegisterInfo> platforms)
        {
            PlatformConfigurationItems.Clear();

            GetPlatformConfigurationItems();
        }

        /// <summary>
        /// Like ApplyClicked, handlers are discarded and never called.
        /// </summary>
        public event EventHandler<CancelEventArgs> RestoreClicked
        {
            add { }
            remove { }
        }

        public void SetTreeListStyle(string newStyle)
        {
            throw new NotImplementedException();
        }

        public DialogResult ShowDialog(Func<IEnumerable<IPlatformRegisterInfo>> platformsGetter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same rounding as Location: the double Width and Height go through Convert.ToInt32, and
        /// the setter writes Height before Width.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(Convert.ToInt32(_view.Width), Convert.ToInt32(_view.Height));
            }
            set
            {
                _view.Height = Convert.ToDouble(value.Height);
                _view.Width = Convert.ToDouble(value.Width);
            }
        }
        #endregion

        #region implement IDisposable
        public bool IsDisposed
        {
            get
            {
                return _isDisposed;
            }
            private set
            {
                _isDisposed = value;
            }
        }

        /// <summary>
        /// Runs its body once; further calls do nothing. It clears the callbacks and both tracking
        /// sets but leaves the help handler and the view alone. Afterwards, loading adds nothing,
        /// and removal, activation and deactivation proceed without a veto, because null callbacks
        /// count as approval.
        /// </summary>
        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                _itemActivatingHandler = null;
                _itemDeactivatingHandler = null;
                _platformsGetter = null;
                _removeHandler = null;
                PlatformConfigurationItems.Clear();
                _removedItems.Clear();                
                _changedItems.Clear();

                IsDisposed = true;
            }
        }
        #endregion
    }
}
