/*
 * Backs a WPF dialog that edits one Ethernet switch hardware node: its name, whether that name is
 * slot-specific or board-specific (a choice offered only on DS633x boards), the active switch
 * configuration mode, and its ports. The constructor reads the node and the board two levels above
 * it, then snapshots the starting values. HasChanges and HasErrors compare the current state with
 * that snapshot and drive the Apply and OK command bindings that SetView registers. ApplyChanges
 * writes the name, then the mode, then each port inside one message context, and stops at the
 * first error. When the window closes, a reboot notice is submitted if anything was applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.BasicControls.Messages;
using torneTec.PlatformManagement.Foundation.Utils;
using Screen = System.Windows.Forms.Screen;
using TLSMessageWrapper = torneTec.Common.MessageHandler.MessageWrapper.TLSMessageWrapper;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
    /// <summary>
    /// Implements INotifyDataErrorInfo so the Name binding can show validation errors.
    /// ErrorsChanged is raised only from the Name and checkbox setters, and only while HasErrors is
    /// true.
    /// </summary>
    public class SwitchConfigurationViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// DisplayHelp calls this with an empty string, the dialog's help ID and Handle. It may be
        /// null, in which case help does nothing.
        /// </summary>
        private readonly Func<string, int, IntPtr, bool> _helpHandler;
        /// <summary>
        /// Submits info and error messages, and creates the context whose message ApplyChanges
        /// inspects for errors after each write to the node.
        /// </summary>
        private MessageWrapper messageWrapper;
        private string _name;
        private string _boardType;
        private string _serialNumber;
        private string _slotNumber;
        /// <summary>
        /// The name to restore when board-specific is checked again. It is set in the constructor
        /// when the name is not the slot-specific one, and again each time slot-specific is
        /// checked.
        /// </summary>
        private string _lastBoardSpecificConfigurationName = string.Empty;
        /// <summary>
        /// Built from the board's slot number, for example "Switch5_1". It stays null when the
        /// board reports no slot number.
        /// </summary>
        private string _slotSpecificConfigurationName;
        /// <summary>
        /// Matches exactly "Switch", one digit, "_" and one digit, so "Switch3_1" matches and
        /// "Switch12_1" does not. Such names are rejected unless the slot-specific type is chosen.
        /// </summary>
        private Regex _regexSlotSpecificNameRegex;
        /// <summary>
        /// The hardware node of the ethernet switch as managed in the HardwareTree if available, else null.
        /// </summary>
        private IHardwareNode _source;
        private bool _isSlotSpecificChecked;
        private bool _isBoardSpecificChecked;

        /// <summary>
        /// These initial values are taken at the end of the constructor and refreshed after a
        /// successful name write. The change checks and the change indicators compare against them.
        /// </summary>
        private string _initial_name;
        private bool _initial_isSlotSpecificChecked;
        private bool _initial_isBoardSpecificChecked;
        /// <summary>
        /// Set by the node's Disposing event. Once it is set, ApplyChanges reports a disconnection
        /// instead of writing.
        /// </summary>
        private bool isSourceDisposed;
        /// <summary>
        /// The mode object that was checked at load or at the last successful apply. It is compared
        /// by reference, and stays null if no option matches the stored value.
        /// </summary>
        private SwitchConfigurationMode _initialConfigurationMode;
        /// <summary>
        /// True when the board's DSNumber contains "DS633", ignoring case. It gates all
        /// slot-specific behaviour and the DS633x-only controls.
        /// </summary>
        private bool isDS633xBoard;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="source">The source hardwarenode for accessing property values</param>
        /// <param name="helpHandler">Delegate method for invoking help page</param>
        public SwitchConfigurationViewModel(IHardwareNode source, Func<string, int, IntPtr, bool> helpHandler)
        {
            _helpHandler = helpHandler;
            messageWrapper = new MessageWrapper(PlatformManagementConstants.s_PlatformManagement,
                int.Parse(Properties.Resources.DS_SUBMODUL), Properties.Resources.IDS_COMPONENT_NAME);
            _regexSlotSpecificNameRegex = new Regex(@"^Switch([0-9]{1}_[0-9]{1})$");
            _source = source;
            // The constructor dereferences source directly, so source must not be null.
            _source.Disposing += _source_Disposing;
            Name = _source.GetProperty("Name")?.Value?.ToString();
            _initial_name = Name;

            // Check if it is a DS633xBoard based on the car ethernet switch
            IHardwareNode puNode = GetProcessingUnitNode(source);
            if (puNode != null)
            {
                // Picks the platform's processing unit whose IPAddress equals the string form of
                // that node's NetClient property.
                IProcessingUnit pu = (source.HardwareTree.OwnerPlatform as IProcessingUnitOwningPlatform).ProcessingUnits
                    .FirstOrDefault(x => x.IPAddress == puNode.GetProperty("NetClient")?.ToString());
                if (pu != null && pu is IPlatformObjectBase)
                {
                    var po = pu as IPlatformObjectBase;
                    // Produces the unit's name followed by "(IP: ...)" with the NetClient value.
                    // PuDisplayName stays null when no unit is found.
                    PuDisplayName = po.PoName + " (IP: " + puNode.GetProperty("NetClient")?.Value?.ToString() + ")";
                }
            }

            // Configuration Type
            string dsNumber = source.Parent.Parent?.GetProperty("DSNumber")?.Value?.ToString() ?? string.Empty;
            if (dsNumber.ToUpper().Contains("DS633"))
            {
                isDS633xBoard = true;
                LabelContentSlotOrLayer = Properties.Resources.LabelContentSlot;
            }
            else
            {
                LabelContentSlotOrLayer = Properties.Resources.LabelContentLayer;
            }
            // A stricter, case-sensitive test for "DS63" plus two digits plus "-CS", for example
            // "DS6335-CS". It is used only to offset the slot number below.
            Regex regexDS633 = new Regex(@"^DS63[0-9]{2}-CS$");
            bool isDS633Board = regexDS633.IsMatch(dsNumber);

            // Board name
            BoardType = source.Parent.Parent?.GetProperty("ProductName")?.ToString();

            // Slot number 
            object boardSlotNumberValue = source.Parent.Parent?.GetProperty("SlotNumber");
            SlotNumber = boardSlotNumberValue?.ToString();
            if (!string.IsNullOrEmpty(SlotNumber))
            {
                // Convert.ToInt32 throws if the slot text is not numeric. Slot 5 gives "Switch3_1"
                // on a board that matches the -CS pattern and "Switch5_1" otherwise.
                int boardSlotNumber = Convert.ToInt32(SlotNumber);
                _slotSpecificConfigurationName =
                    "Switch" + (isDS633Board ? boardSlotNumber - 2 : boardSlotNumber) + "_1";
            }

            // Chooses the starting configuration type. A name equal to this slot's name means
            // slot-specific. Any other name is remembered for board-specific, and board-specific
            // is checked only if the name does not have the slot format, so a name like
            // "Switch4_1" from another slot leaves both unchecked.
            if (Name == _slotSpecificConfigurationName)
            {
                _isSlotSpecificChecked = true;
            }
            else
            {
                _lastBoardSpecificConfigurationName = Name;
                if (!_regexSlotSpecificNameRegex.IsMatch(Name))
                {
                    _isBoardSpecificChecked = true;
                }
            }

            // Serial number load
            SerialNumber = source.Parent.Parent?.GetProperty("SerialNumber")?.ToString();

            // Ports
            String dsNumberValue = null;
            // DSNumber is read again with explicit null checks. It is only handed to each
            // SwitchConfigurationMode.
            if (source != null && source.Parent != null && source.Parent.Parent != null)
            {
                var ds = source.Parent.Parent.GetProperty("DSNumber");
                if (ds != null && ds.Value != null)
                {
                    dsNumberValue = ds.Value.ToString();
                }
            }

            // Switch configuration mode initialization
            var prop = _source?.GetProperty("SwitchConfigurationMode");
            // An absent value counts as mode 0. The (byte) cast unboxes, so it throws if the
            // stored value is boxed as any type other than byte.
            byte activatedSwitchConfigurationModeValue = prop?.Value == null ? (byte)0 : (byte) prop.Value;
            SwitchConfigurationModes = new ObservableCollection<SwitchConfigurationMode>();
            var availableSwitchConfigurationModes = _source?.GetProperty("SwitchConfigurationModeOptions")?.Value as Dictionary<byte, string>;
            if (availableSwitchConfigurationModes != null && availableSwitchConfigurationModes.Count > 0)
            {
                foreach (KeyValuePair<byte, string> item in availableSwitchConfigurationModes)
                {
                    // Each option maps a mode byte to its display text. Only the option whose key
                    // equals the stored mode starts checked.
                    var switchConfigurationMode = new SwitchConfigurationMode(dsNumberValue,item.Key) { Text = item.Value, IsChecked = activatedSwitchConfigurationModeValue == item.Key, Value = item.Key};
                    SwitchConfigurationModes.Add(switchConfigurationMode);
                    if (activatedSwitchConfigurationModeValue == item.Key) {
                        _initialConfigurationMode = switchConfigurationMode;
                    }
                    // The handler is attached after IsChecked is initialised, so the initial
                    // values do not trigger it.
                    switchConfigurationMode.PropertyChanged += SwitchConfigurationMode_PropertyChanged;
                }
            }

            Ports = new ObservableCollection<EthernetSwitchPort>();

            // Only children of type EthernetSwitchPort become ports. A port whose wrapper throws
            // during construction is silently left out of the list.
            foreach (IHardwareNode port in source.Children.Where(x => x.HardwareType == "EthernetSwitchPort"))
            {
                try
                {
                    Ports.Add(new EthernetSwitchPort(port));
                }
                catch
                {
                }
            }

            // The snapshot is taken last, after the name and checkbox states are decided, so a
            // freshly opened dialog reports no changes.
            _initial_name = Name;
            _initial_isSlotSpecificChecked = _isSlotSpecificChecked;
            _initial_isBoardSpecificChecked = _isBoardSpecificChecked;
        }

        private void _source_Disposing(object sender, EventArgs e)
        {
            isSourceDisposed = true;
        }

        public IntPtr Handle { get; set; }

        /// <summary>
        /// Recursive upward search. It returns the node itself if it is a ProcessingUnit, and null
        /// once the parent chain ends.
        /// </summary>
        private IHardwareNode GetProcessingUnitNode(IHardwareNode hwNode)
        {
            IHardwareNode retVal = null;
            if (hwNode != null)
            {
                if (hwNode.HardwareType == "ProcessingUnit")
                {
                    retVal = hwNode;
                }
                else
                {
                    retVal = GetProcessingUnitNode(hwNode.Parent);
                }
            }

            return retVal;
        }

        public string PuDisplayName { get; }

        // Ethernet Port shows changes on their own, if they do we have to enable the Ok and Apply buttons as well
        internal bool HasChanges
        {
            // Returns false while the name is invalid, so Apply stays disabled even if ports have
            // changes. TrimStart with an empty array trims whitespace, so "   " counts as empty.
            // This check reads the raw slot-specific field, not the DS633x-gated property that
            // HasErrors uses.
            get
            {
                // Check validation errors
                if (string.IsNullOrEmpty(Name.TrimStart(new char[] { }))
                    || Name.Length > 63
                    || (!_isSlotSpecificChecked && _regexSlotSpecificNameRegex.IsMatch(Name)))
                    return false;

                bool hasChanges =
                    Name != _initial_name
                    || this.IsConfigurationModeChanged
                    || _initial_isSlotSpecificChecked != _isSlotSpecificChecked
                    || _initial_isBoardSpecificChecked != _isBoardSpecificChecked;
                if (hasChanges)
                    return true;
                // Port changes are consulted only when the switch-level fields are unchanged.
                return Ports.Any(port => port.HasChanges);
            }
        }

        /// <summary>
        /// List of available switch configuration modes
        /// </summary>
        /// 
        public ObservableCollection<SwitchConfigurationMode> SwitchConfigurationModes { get; set; }

        public ObservableCollection<EthernetSwitchPort> Ports { get; set; }

        public bool IsSlotSpecificChecked
        {
            // On non-DS633x boards this always reads false, whatever the field holds.
            get
            {
                // Only a DS633xBoard can be configured with slot specific configuration
                if (!this.isDS633xBoard)
                    return false;

                return _isSlotSpecificChecked;
            }
            set
            {
                SetProperty(ref _isSlotSpecificChecked, value, "IsSlotSpecificChecked");
                // Checking slot-specific saves the current name and swaps in the slot name.
                // Unchecking does not restore it; the board-specific setter does that.
                if (value)
                {
                    _lastBoardSpecificConfigurationName = Name;
                    Name = _slotSpecificConfigurationName;
                }
                // The Name setter above already raised ErrorsChanged for the new name. This call
                // covers the validation that depends on the slot-specific flag.
                if (HasErrors)
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("Name"));
                OnPropertyChanged("ConfigTypeChangeVisibility");
                OnPropertyChanged("NameChangeVisibility");
                OnPropertyChanged("ConfigModeChangeIndicatorVisibility");
            }
        }

        /// <summary>
        /// Guards against re-entry while the handler unchecks the other modes, since each of those
        /// changes raises PropertyChanged again.
        /// </summary>
        private bool isConfigurationModeChangeEventRunning = false;

        /// <summary>
        /// Keeps the modes mutually exclusive. When one becomes checked, every other mode is
        /// unchecked. Unchecking events are ignored, so clearing a mode alone leaves none checked,
        /// and IsConfigurationModeChanged then reports false.
        /// </summary>
        private void SwitchConfigurationMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.isConfigurationModeChangeEventRunning)
            {
                SwitchConfigurationMode configurationMode = sender as SwitchConfigurationMode;
                if (e.PropertyName != "IsChecked" || !configurationMode.IsChecked)
                    return;
                this.isConfigurationModeChangeEventRunning = true;
                foreach (SwitchConfigurationMode checkedSwitchConfigurationMode in SwitchConfigurationModes.Where(x => x != configurationMode))
                {
                    checkedSwitchConfigurationMode.IsChecked = false;
                }
                this.isConfigurationModeChangeEventRunning = false;
                this.OnPropertyChanged("ConfigModeChangeIndicatorVisibility");
            }
        }

        public bool IsBoardSpecificChecked
        {
            // On non-DS633x boards this always reads true, whatever the field holds.
            get
            {
                // Default configuration type of non DS633xBoard is always Board specific
                if (!this.isDS633xBoard)
                    return true;
                return _isBoardSpecificChecked;
            }
            set
            {
                SetProperty(ref _isBoardSpecificChecked, value, "IsBoardSpecificChecked");
                // Restores the remembered name. For example, "MySwitch", then slot-specific
                // ("Switch3_1"), then board-specific gives "MySwitch" back.
                if (value)
                {
                    Name = _lastBoardSpecificConfigurationName;
                }
                if (HasErrors)
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("Name"));
                OnPropertyChanged("ConfigTypeChangeVisibility");
                OnPropertyChanged("NameChangeVisibility");
            }
        }

        public string BoardType
        {
            get => _boardType;
            set => SetProperty(ref _boardType, value, "BoardType");
        }
        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value, "SerialNumber");
        }
        public string SlotNumber
        {
            get => _slotNumber;
            set => SetProperty(ref _slotNumber, value, "SlotNumber");
        }

        public string Name
        {
            get => _name;
            set
            {
                // The tooltip text and colour are re-raised only while errors exist.
                SetProperty(ref _name, value, "Name");
                // Update error state
                if (HasErrors)
                {
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("Name"));
                    OnPropertyChanged("NameToolTipColor");
                    OnPropertyChanged("ToolTipName");
                }
                OnPropertyChanged("NameChangeVisibility");
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Sets the View (or dialog instance) and it's CommandBindings
        /// </summary>
        /// <param name="view"></param>
        public override void SetView(FrameworkElement view)
        {
            base.SetView(view);

            // Calculate and set initial position
            (view as Window).ContentRendered += ConnectedClientOverviewViewModel_ContentRendered;
            (view as Window).Closed += SwitchConfigurationViewModel_Closed;

            // Set CommandBindings
            CommandBinding okBinding = new CommandBinding(AppCommands.OK, OkExecuted, okCanExecute);
            CommandBinding applyBinding = new CommandBinding(AppCommands.Apply, ApplyExecuted, applyCanExecute);
            CommandBinding cancelBinding = new CommandBinding(AppCommands.Cancel, CancelExecuted, (sender, e) =>
            {
                e.CanExecute = true;
            });
            CommandBinding helpBinding = new CommandBinding(AppCommands.Help, HelpExecuted, HelpCanExecute);

            view.CommandBindings.Add(okBinding);
            view.CommandBindings.Add(applyBinding);
            view.CommandBindings.Add(cancelBinding);
            view.CommandBindings.Add(helpBinding);
        }

        /// <summary>
        /// The notice is submitted once per close if any write succeeded through OK or Apply.
        /// </summary>
        private void SwitchConfigurationViewModel_Closed(object sender, EventArgs e)
        {
            // Trigger message if changes where applied
            if (AnyChangesApplied)
            {
                messageWrapper.Submit(new InfoRebootToActivateConfiguration());
            }
        }

        /// <summary>
        /// If either the top-left or the bottom-right corner of the window lies outside every
        /// screen, the window moves to the origin.
        /// </summary>
        private void ConnectedClientOverviewViewModel_ContentRendered(object sender, EventArgs e)
        {
            Window window = View as Window;
            // Check if window is visible
            if (!IsPointInVisibleDisplay((int)window.Left, (int)window.Top)
                || !IsPointInVisibleDisplay((int)(window.Left + window.Width - 1), (int)(window.Top + window.Height - 1)))
            {
                window.Top = 0;
                window.Left = 0;
            }

            window.UpdateLayout();
        }

        /// <summary>
        /// Converts device-independent units to pixels with the composition target's transform. M11
        /// scales both axes, so at 150% scaling the point (800,600) is tested as (1200,900) against
        /// each screen's pixel bounds.
        /// </summary>
        private bool IsPointInVisibleDisplay(int x, int y)
        {
            var matrix = PresentationSource.FromVisual(View as Window).CompositionTarget.TransformToDevice;
            double scalingConsideredX = matrix.M11 * x;
            double scalingConsideredY = matrix.M11 * y;
            return Screen.AllScreens.Any(screen => screen.Bounds.Contains((int)scalingConsideredX, (int)scalingConsideredY));
        }

        private void ConfigModechangeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            e.ToString();
        }

        private void applyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Set can execute to true when any control has changes
            e.CanExecute = HasChanges;
        }

        /// <summary>
        /// The wait cursor is restored in finally, even if ApplyChanges throws. The window stays
        /// open.
        /// </summary>
        private void ApplyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Trigger apply and ok without closing the window.
            Cursor appStartingCursor = View.Cursor;
            try
            {
                View.Cursor = Cursors.Wait;
                ApplyChanges();
            }
            finally
            {
                View.Cursor = appStartingCursor;
            }
        }

        private void CancelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            (View as Window).DialogResult = false;
            (View as Window).Close();
        }

        private void okCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // OK is allowed whenever the name is valid, even with nothing changed. In that case
            // ApplyChanges writes nothing and the dialog simply closes.
            e.CanExecute = !HasErrors;
        }

        private void OkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ApplyChanges();

            (View as Window).DialogResult = true;
            (View as Window).Close();
        }

        /// <summary>
        /// Writes happen in a fixed order: name, mode, then ports. After each write the context
        /// message is checked, and the first error returns at once, leaving the later steps
        /// unwritten. The using block disposes the context on every exit.
        /// </summary>
        private void ApplyChanges()
        {
            if (isSourceDisposed)
            {
                messageWrapper.Submit(new ErrorSystemDisconnectedAndNotConfigurable());
                return;
            }

            if (HasChanges)
            {
                using (IContext ctx = messageWrapper.CreateContext(new InfoSettingEthernetSwitchValues()))
                {
                    if (_source != null)
                    {
                        if (_initial_name != Name)
                        {
                            _source.SetProperty("Name", Name);
                            if (string.IsNullOrEmpty(TLSMessageWrapper.GetError(ctx.ContextMessage)))
                            {
                                _initial_name = Name;
                                // These snapshots use the DS633x-gated properties, so on other
                                // boards they store false and true rather than the raw field
                                // values.
                                _initial_isSlotSpecificChecked = IsSlotSpecificChecked;
                                _initial_isBoardSpecificChecked = IsBoardSpecificChecked;
                                OnPropertyChanged("NameChangeVisibility");
                                OnPropertyChanged("ConfigTypeChangeVisibility");
                                AnyChangesApplied = true;
                            }
                            else
                            {
                                return;
                            }
                        }

                        // Check if configuration mode has changed
                        if (this.IsConfigurationModeChanged)
                        {
                            // This is not null here, because IsConfigurationModeChanged is true
                            // only when some mode is checked.
                            SwitchConfigurationMode activatedConfigurationMode = this.SwitchConfigurationModes.FirstOrDefault(x => x.IsChecked == true);
                            this._source.SetProperty("SwitchConfigurationMode", activatedConfigurationMode.Value);
                            if (string.IsNullOrEmpty(TLSMessageWrapper.GetError(ctx.ContextMessage)))
                            {
                                _initialConfigurationMode = activatedConfigurationMode;
                                AnyChangesApplied = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                    }

                    foreach (var port in Ports)
                    {
                        // Each port gets a callback reporting whether the context holds an error.
                        // A false result stops the remaining ports, and retVal tells whether that
                        // port wrote anything.
                        if (!port.ApplyChanges(() => !string.IsNullOrEmpty(TLSMessageWrapper.GetError(ctx.ContextMessage)), out bool retVal))
                        {
                            return;
                        }

                        if (retVal)
                        {
                            AnyChangesApplied = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates if the configuration mode was changed -> true, else -> false.
        /// </summary>
        private bool IsConfigurationModeChanged
        {
            // Compares the checked mode by reference with the initial one. When no mode is
            // checked, this reads false.
            get
            {
                SwitchConfigurationMode currentActivatedConfigurationMode = this.SwitchConfigurationModes.FirstOrDefault(x => x.IsChecked == true);
                if (currentActivatedConfigurationMode != null && currentActivatedConfigurationMode != this._initialConfigurationMode) return true;
                return false;
            }
        }

        public bool HasErrors
        {
            // Empty or whitespace-only names, slot-format names on a DS633x board that is not
            // slot-specific, and names over 63 characters all count as errors.
            get
            {
                // Check if name is empty
                if (string.IsNullOrEmpty(Name.TrimStart(new char[] { })))
                    return true;

                // Check if name is in slot specific format although the configuration is not slot specific
                if (this.isDS633xBoard && !IsSlotSpecificChecked && _regexSlotSpecificNameRegex.IsMatch(Name))
                    return true;

                // Check name string length
                if (Name.Length > 63)
                    return true;

                return false;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns at most one message, in priority order: empty, whitespace only, slot format, too
        /// long. So "   " yields the whitespace message. Other property names always get an empty
        /// list.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == "Name")
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return new List<string>() { Properties.Resources.ToolTipNameIsEmpty };
                }
                if (string.IsNullOrEmpty(Name.TrimStart(new char[] { })))
                {
                    return new List<string>() { Properties.Resources.ToolTipNameConsistsOfWhiteSpaces };
                }
                if (this.isDS633xBoard && !IsSlotSpecificChecked && _regexSlotSpecificNameRegex.IsMatch(Name))
                {
                    return new List<string>() { Properties.Resources.ToolTipNameIsInSlotSpecificFormat };
                }

                if (Name.Length > 63)
                {
                    return new List<string>() { Properties.Resources.ToolTipNameTooLong };
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Help command check function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Inovke help view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayHelp();
            e.Handled = true;
        }

        /// <summary>
        /// Returns false when no handler was supplied; otherwise it returns the handler's result.
        /// </summary>
        private bool DisplayHelp()
        {
            return _helpHandler != null &&
                   _helpHandler(string.Empty, PlatformManagementHelpIDs.IDS_HELP_SWITCH_CONFIGURATION_DILAOG, Handle);
        }

        public string ToolTipName
        {
            // Shows the first validation message, or the normal switch-name hint when the name is
            // valid.
            get
            {
                IEnumerable<string> errors = this.GetErrors("Name").Cast<string>();
                if (!errors.Any())
                {
                    return  Properties.Resources.ToolTipSwitchName;
                }

                return errors.FirstOrDefault();
            }
        }

        public string NameToolTipColor
        {
            // Returns a colour name for binding, red while the name has an error.
            get
            {
                IEnumerable<string> errors = this.GetErrors("Name").Cast<string>();
                if (!errors.Any())
                {
                    return "Black";
                }

                return "Red";
            }

        }

        /// <summary>
        /// Text used for marking the configuration type and the name as changed 
        /// </summary>
        public string ChangeIndicator { get { return " *"; } }

        /// <summary>
        /// Visibility of the configuration type changed indicator.
        /// </summary>
        public Visibility ConfigTypeChangeVisibility
        {
            // Collapsed hides the marker and its space on non-DS633x boards. Hidden keeps the
            // layout unchanged while nothing has changed.
            get
            {
                if (!this.isDS633xBoard)
                    return Visibility.Collapsed;
                return _initial_isSlotSpecificChecked != this._isSlotSpecificChecked 
                    || this._initial_isBoardSpecificChecked != this._isBoardSpecificChecked 
                    ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Visibility of the name changed indicator
        /// </summary>
        public Visibility NameChangeVisibility
        {
            // The name marker also appears on a DS633x board when the name is unchanged but the
            // board-specific state differs from the snapshot.
            get => Name != _initial_name || (isDS633xBoard && (Name == _initial_name) && (_initial_isBoardSpecificChecked != IsBoardSpecificChecked)) ? 
                Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Visibility of the Configuration mode changed indicator.
        /// </summary>
        public Visibility ConfigModeChangeIndicatorVisibility
        {
            // The changed-mode test is repeated on every read, so the handler above must raise
            // this property after each selection.
            get => this.IsConfigurationModeChanged ? Visibility.Visible : Visibility.Hidden;
        }

        // Indicate that any property of the Ethenet Switch has been changed and was applied.
        internal bool AnyChangesApplied { get; set; }

        /// <summary>
        /// Controls the slot/board-specific controls, which exist only on DS633x boards.
        /// </summary>
        public Visibility DS633xSpecificVisiblity
        {
            get
            {
                if (!this.isDS633xBoard)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Set once in the constructor: the slot label on DS633x boards, the layer label otherwise.
        /// </summary>
        public string LabelContentSlotOrLayer { get; private set; } 
    }
}
