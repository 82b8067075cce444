namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Interop;

  using torneTec.InterfaceDefinitions.PlatformManagement;
  using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
  using torneTec.PlatformManagement.BasicControls.Utils;
  using torneTec.PlatformManagement.BasicControls.Views;
  using torneTec.PlatformManagement.Foundation.HostConfiguration;

  using NetDialogResult = System.Windows.Forms.DialogResult;
  using WinIWin32Window = System.Windows.Forms.IWin32Window;
  using XmlParser = torneTec.PlatformManagement.Foundation.HostConfiguration.RecentHardwareConfigurationXmlParser;

  /// <summary>
  /// WakeOnLanViewModel is the viewmodel class for the Wake-on-LAN dialog
  /// </summary>
  public sealed class WakeOnLanViewModel
    : INotifyPropertyChanged, IManagedRecentHardwareDialog, WinIWin32Window, IDisposable
  {
    #region Private Data Members

    private WakeOnLanView _view;
    private Func<IEnumerable<IPlatformRegisterInfo>> _platformsGetter;

    private ObservableCollection<RecentPlatformConfigurationItemWOL> _PlatformConfigurationItems = new ObservableCollection<RecentPlatformConfigurationItemWOL>();
    private ObservableCollection<RecentPlatformConfigurationItemWOL> _PlatformConfigurationItems2 = new ObservableCollection<RecentPlatformConfigurationItemWOL>();
    private XmlParser _xmlParser = new XmlParser();
    private MultiSelectorHelper<RecentPlatformConfigurationItemWOL> _multiSelector;

    private Func<string, int, IntPtr, bool> _helpHandler;

    private bool bCanApply;
    private bool bCanSelect;
    private IPlatformObjectAccessInternal _pom;
    #endregion

    #region Constructor(s)

    public WakeOnLanViewModel(WakeOnLanView view,
      Func<IEnumerable<IPlatformRegisterInfo>> platformsGetter,
      Func<string, int, IntPtr, bool> helpHandler, IPlatformObjectAccessInternal pom)
    {
      _pom = pom;
      _view = view;
      _platformsGetter = platformsGetter;
      _helpHandler = helpHandler;

      //register command bindings
      _view.CommandBindings.Add(new CommandBinding(AppCommands.OK, OK_Executed, OK_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.Cancel, Cancel_Executed, Cancel_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.Apply, Apply_Executed, Apply_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.Checked, Checked_Executed, Checked_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.DeChecked, DeChecked_Executed, DeChecked_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.CheckedAll, CheckedAll_Executed, CheckedAll_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.DecheckedAll, DecheckedAll_Executed, DecheckedAll_CanExecute));
      _view.CommandBindings.Add(new CommandBinding(AppCommands.Help, Help_Executed, Help_CanExecute));

      // Bindings in the view resolve against this model.
      _view.DataContext = this;
      _view.Loaded += _view_Loaded;

      _multiSelector = new MultiSelectorHelper<RecentPlatformConfigurationItemWOL>(_view.PlatformConfigurationListBox);

      // The configuration file is parsed here, before the list is filled on Loaded. GetProperties
      // and GetPlatformConfiguration depend on it.
      _xmlParser.ParseConfigurationWOL();  // Parse the configuration file at constructor
      // Apply and the per-item selection commands stay disabled until an active platform is
      // listed.
      bCanApply = false;
      bCanSelect = false;
    }
    #endregion

    /// <summary>
    /// Get the dialog hosting window.
    /// </summary>
    public Window View
    {
      get { return _view; }
    }

    private void SetItemEntries(IPlatformRegisterInfo curItem, RecentPlatformConfigurationItemWOL parentItem,
     PlatformConfiguration configuration)
    {
      SetItemEntries(curItem, parentItem, configuration, true);
    }

    private void SetItemEntries(IPlatformRegisterInfo curItem, RecentPlatformConfigurationItemWOL parentItem,
      PlatformConfiguration configuration, bool bIsChild)
    {
      // Every call in this class arrives through the three-argument overload, which passes true
      // for bIsChild. So in practice only a null curItem is skipped here, and the platform type
      // test filters nothing.
      if (curItem != null && (curItem.PlatformType.Equals("SCALEXIOCLUSTER") || bIsChild))
      {
        RecentPlatformConfigurationItemWOL item = new RecentPlatformConfigurationItemWOL(null, null)
        {
          SourceItem = curItem,
          Name = curItem.Name,
        };

        var properties = _xmlParser.GetProperties(curItem.PlatformType, x => x.Visible);
        // Only active platforms become list entries and get the selection handler. Inactive ones
        // are still walked below, so their active children are listed.
        if (bIsChild && curItem.Active == true)
        {
          item.PropertyChanged += Item_PropertyChanged;
          var configProperty = properties.FirstOrDefault(x => x.PropertyName == "NameParent");
          {
            // The platform name is moved from the source configuration into NameParent. If the
            // same source object is listed again, the entry is gone and NameParent stays unset.
            string NAME = Foundation.Properties.Resources.IDS_CONFIGURATION_TAG_NAME_PLATFORM;
            object objectString;
            if (curItem.Configuration.TryGetValue(NAME, out objectString))
            {
              item.NameParent = objectString.ToString();
              curItem.Configuration.Remove(NAME);
            }
          }
          configProperty = properties.FirstOrDefault(x => x.PropertyName == "SerialNumber");
          string serialNumber;
          if (configProperty != null && CheckCondition(curItem.SerialNumber, configProperty, out serialNumber))
          {
            item.SerialNumber = serialNumber;
          }

          configProperty = properties.FirstOrDefault(x => x.PropertyName == "IPAddress");
          string ipAddress;
          if (configProperty != null && CheckCondition(curItem.IPAddress, configProperty, out ipAddress))
          {
            item.AdditionalConfiguration.Add(new AdditionalConfigurationItemWOL(configProperty.DisplayText, ipAddress.Trim()));
          }

          configProperty = properties.FirstOrDefault(x => x.PropertyName == "DSNumber");
          string dsNumber;
          if (configProperty != null && CheckCondition(curItem.DSNumber, configProperty, out dsNumber))
          {
            item.DSNumber = dsNumber;
          }

          // This tag marks a source as listed for wake-on-LAN. Apply and OK send only selected
          // items whose source carries it, and OK strips it from every tagged source. It is
          // removed first so that Add never meets an existing key.
          string config = Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag;
          if (item.SourceItem.Configuration.ContainsKey(config))
            item.SourceItem.Configuration.Remove(config);
          item.SourceItem.Configuration.Add(config, true);
          item.ViewModel = this.PlatformConfigurationItems;
          this.PlatformConfigurationItems.Add(item);
          // Enables Checked, DeChecked and CheckedAll. The flag stays false when no active
          // platform is listed.
          bCanSelect = true;
        }

        curItem.Children.ToList().ForEach(x =>
        {
          PlatformConfiguration platformConfiguration = _xmlParser.GetPlatformConfiguration(x.PlatformType);
          // A child with no parsed configuration, or with the RTPC DS number, is skipped together
          // with its whole subtree.
          if (platformConfiguration != null && !x.DSNumber.Equals(Properties.Resources.Identifier_DSNumber_RTPC))
          {
            SetItemEntries(x, item, platformConfiguration);
          }
        });
      }
    }

    /// <summary>
    /// Keeps Apply, the select-all button text and IsDirty in step with item selection. Only active
    /// listed items are subscribed to this handler.
    /// </summary>
    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsSelected")
      {
        // Apply is enabled only while at least one selected item carries the wake-on-LAN tag.
        bCanApply = false;
        // Reset
        foreach (var item in this.PlatformConfigurationItems)
        {
          var source = item.SourceItem;
          if (source != null && source.Configuration.ContainsKey(Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag)
            && item.IsSelected)
          {
            bCanApply = true;
            break;
          }
        }
        if (this.PlatformConfigurationItems.All(x => x.IsSelected))
        {
          // The button names the next action. With every item selected, the toggle will clear them
          // all.
          _view.ButtonSelect.Content = "Deselect all";
        }
        else
        {
          _view.ButtonSelect.Content = "Select all";
        }
        this.IsDirty = true;
      }
      // These notifications push the overall selection state back to every item through
      // CheckedAll.
      if (e.PropertyName == "CheckedAll" || e.PropertyName == "DeCheckedAll")
      {
        bCanApply = false;
        // Reset
        foreach (var item in this.PlatformConfigurationItems)
        {
          var source = item.SourceItem;
          if (source != null && source.Configuration.ContainsKey(Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag)
            && item.IsSelected)
          {
            bCanApply = true;
            break;
          }
        }
        if (this.PlatformConfigurationItems.All(x => x.IsSelected))
        {
          _view.ButtonSelect.Content = "Deselect all";
          AllCheckedItems(this.PlatformConfigurationItems, true);
        }
        else
        {
          _view.ButtonSelect.Content = "Select all";
          AllCheckedItems(this.PlatformConfigurationItems, false);
        }
        this.IsDirty = true;
      }
    }

    private void AllCheckedItems(ObservableCollection<RecentPlatformConfigurationItemWOL> PlatformConfigurationItems, bool bAllSelected)
    {
      foreach (var parent in PlatformConfigurationItems)
      {
        parent.CheckedAll = bAllSelected;
      }
    }

    private bool CheckCondition(string currentValue, PropertyConfiguration configuration, out string propertyValue)
    {
      bool condition;
      // A fixed value in the property configuration overrides the platform's own value. Example:
      // Value "x" with currentValue "y" gives "x"; an empty Value with currentValue "y" gives "y".
      var value = !string.IsNullOrEmpty(configuration.Value) ?
          configuration.Value : currentValue;

      // Only "NotEmpty" can fail. Any other condition, including none, passes even when value is
      // null. On failure the out value is string.Empty.
      switch (configuration.Condition)
      {
        case "NotEmpty":
          condition = !string.IsNullOrEmpty(value);
          break;

        default:
          condition = true;
          break;
      }

      if (condition)
      {
        propertyValue = value;
      }
      else
      {
        propertyValue = string.Empty;
      }

      return condition;
    }

    private void _view_Loaded(object sender, RoutedEventArgs e)
    {
      this.GetPlatformConfigurationItems();
      _view.PreviewKeyDown += _view_PreviewKeyDown;

      if (PresentationSource.FromVisual(_view) is HwndSource hwndSource)
      {
        hwndSource.AddHook((IntPtr hwnd, int msg, IntPtr param, IntPtr lParam, ref bool handled) =>
        {
          // WM_HELP is swallowed so the window's default help handling does not run; F1 help comes
          // from the PreviewKeyDown handler instead. The hook is added on each Loaded event.
          const int WM_HELP = 0x0053;
          if (msg == WM_HELP)
          {
            handled = true;
            return new IntPtr(1);
          }
          return IntPtr.Zero;
        });
      }
    }

    private void _view_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Only plain F1 is handled. With Shift, Ctrl or Alt held, the key passes through.
      if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.None)
      {
        DisplayHelp();
        e.Handled = true;
      }
    }
    private void Cancel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }
    private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      _view.DialogResult = false;
      _view.Close();
      e.Handled = true;
    }

    private void GetPlatformConfigurationItems()
    {
      if (_platformsGetter != null)
      {
        var configuredPlatformSystems = _platformsGetter();
        // This query is deferred, so it is enumerated again for each platform in the isChild test
        // below.
        var platformsWithChildren = configuredPlatformSystems.
            Where(x => x.Children.Count() > 0);

        configuredPlatformSystems.ToList().ForEach(x =>
        {
          var platformConfiguration = _xmlParser.GetPlatformConfiguration(x.PlatformType);
          if (platformConfiguration != null)
          {
            // Children are matched by name only, so a top-level platform whose name equals any
            // child's name counts as a child.
            var isChild = platformsWithChildren.Any(parent => parent.Children.Any(child => child.Name == x.Name));
            var isVisible = platformConfiguration.Visible;

            if (isVisible)
            {
              // A platform that is also another platform's child is hidden at top level under
              // either rule. Walking its parent's children already lists it, so it would otherwise
              // appear twice.
              if (platformConfiguration.Condition == "NoChild" ||
                  platformConfiguration.VisualStyle == "GrayedIfChild")
              {
                isVisible = !isChild;
              }
            }

            if (isVisible)
              SetItemEntries(x, null, platformConfiguration);
          }
        });
      }
    }

    /// <summary>
    /// This contains all platform's items.
    /// </summary>
    public ObservableCollection<RecentPlatformConfigurationItemWOL> PlatformConfigurationItems
    {
      get { return _PlatformConfigurationItems; }
      set { _PlatformConfigurationItems = value; }
    }

    public ObservableCollection<RecentPlatformConfigurationItemWOL> PlatformConfigurationItems2
    {
      get { return _PlatformConfigurationItems2; }
      set { _PlatformConfigurationItems2 = value; }
    }

    #region Imported and Exported Configuration
    /// <summary>
    /// Notified when an item in the model is changed and dirties the model.
    /// </summary>
    public event EventHandler<EventArgs> Dirty;

    /// <summary>
    /// Notified when Export button is clicked.
    /// </summary>
    public event EventHandler<EventArgs> ExportClicked;

    /// <summary>
    /// Notified when Import button is clicked.
    /// </summary>
    public event EventHandler<CancelEventArgs> ImportClicked;

    /// <summary>
    /// The full path to the current source file for import/export
    /// </summary>
    public string ImportExportFile
    {
      // Not supported by this dialog; any access throws.
      get => throw new NotSupportedException();

      private set => throw new NotSupportedException();
    }
    #endregion

    #region OK_Command Region

    /// <summary>
    /// OK_CanExecute is a method to check whether OK command is executable.
    /// The command is always executable.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void OK_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }

    /// <summary>
    /// Implementation of OK_Executed method.
    /// Function to perform on clicking Ok button.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void OK_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      List<IPlatformRegisterInfo> platformsSelected = new List<IPlatformRegisterInfo>();
      foreach (var item in this.PlatformConfigurationItems)
      {
        var source = item.SourceItem;
        if (source != null && source.Configuration.ContainsKey(Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag))
        {
          if (item.IsSelected)
          {
            platformsSelected.Add(source);
          }
          // The tag is removed from every tagged source, selected or not, so sources leave the
          // dialog without the marker.
          source.Configuration.Remove(Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag);
        }
      }
      // Apply clears IsDirty, so after Apply with no further change OK sends nothing again.
      // Example: tick A and Apply, and A is sent; OK then only closes the dialog.
      if (this.IsDirty)
      {
        if (platformsSelected.Count > 0)
        {
          _pom.SendCallWakeOnLan(platformsSelected);
        }
        this.IsDirty = false;
      }

      _view.DialogResult = true;
      _view.Close();
      e.Handled = true;
    }
    #endregion

    #region Apply_Command Region

    /// <summary>
    /// Apply_CanExecute is a method to check whether Apply command is executable.
    /// The command is executable while at least one platform is selected.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = bCanApply;
      e.Handled = true;
    }

    /// <summary>
    /// Implementation of Apply_Executed method.
    /// Function to perform on clicking Apply button.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      List<IPlatformRegisterInfo> platformsSelected = new List<IPlatformRegisterInfo>();
      foreach (var item in this.PlatformConfigurationItems)
      {
        var source = item.SourceItem;
        if (source != null && source.Configuration.ContainsKey(Foundation.Properties.Resources.Identifier_WakeOnLan_ConfTag)
          && item.IsSelected)
        {
          platformsSelected.Add(source);
        }
      }
      // With nothing selected no call is made, but Apply still disables itself and clears IsDirty.
      if (platformsSelected.Count > 0)
      {
        _pom.SendCallWakeOnLan(platformsSelected);
      }
      // Apply stays disabled until a selection change recomputes bCanApply.
      bCanApply = false;
      this.IsDirty = false;
    }
    #endregion

    #region Checked_Command Region

    /// <summary>
    ///   Can Execute method for Checked command.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void Checked_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = bCanSelect;
      e.Handled = true;
    }

    /// <summary>
    /// Checked_Executed is a method to execute the Checked command.
    /// </summary>
    /// <param name="sender">Source object</param>
    /// <param name="e">Event data</param>
    private void Checked_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // bCanApply is set before the toggle. When the item raises PropertyChanged for IsSelected,
      // Item_PropertyChanged recomputes it from the actual selection, and that value wins.
      e.Handled = true;
      bCanApply = true;
      this.IsDirty = true;
      var selectedPlatforms = new List<RecentPlatformConfigurationItemWOL>(_multiSelector.SelectedItems);
      if (selectedPlatforms.Any())
      {
        // Only the first selected list row is toggled, even when several rows are selected.
        RecentPlatformConfigurationItemWOL selected = selectedPlatforms.FirstOrDefault();
        if (selected != null)
        {
          if (!selected.IsSelected)
          {
            selected.IsSelected = true;
          }
          else
          {
            selected.IsSelected = false;
          }
        }
      }
    }
    #endregion

    #region DeChecked_Command Region

    /// <summary>
    ///   Can Execute method for DeChecked command.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void DeChecked_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = bCanSelect;
      e.Handled = true;
    }

    /// <summary>
    /// DeChecked_Executed is a method to execute the DeChecked command.
    /// </summary>
    /// <param name="sender">Source object</param>
    /// <param name="e">Event data</param>
    private void DeChecked_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Like Checked, this toggles the first selected row rather than only clearing it. Unlike
      // Checked, it also refreshes the select-all button text.
      e.Handled = true;
      bCanApply = true;
      this.IsDirty = true;
      var selectedPlatforms = new List<RecentPlatformConfigurationItemWOL>(_multiSelector.SelectedItems);
      if (selectedPlatforms.Any())
      {
        RecentPlatformConfigurationItemWOL selected = selectedPlatforms.FirstOrDefault();
        if (selected != null)
        {
          if (selected.IsSelected)
          {
            selected.IsSelected = false;
          }
          else
          {
            selected.IsSelected = true;
          }
        }
      }
      if (this.PlatformConfigurationItems.All(x => x.IsSelected))
        _view.ButtonSelect.Content = "Deselect all";
      else
        _view.ButtonSelect.Content = "Select all";
    }
    #endregion

    #region CheckedAll_Command Region

    /// <summary>
    ///   Can Execute method for CheckedAll command.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void CheckedAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = bCanSelect;
      e.Handled = true;
    }

    /// <summary>
    /// CheckedAll_Executed is a method to select all platforms, or deselect them if all are selected.
    /// </summary>
    /// <param name="sender">Source object</param>
    /// <param name="e">Event data</param>
    private void CheckedAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      bCanApply = true;
      this.IsDirty = true;
      // This is a toggle: if every item is selected all are cleared, otherwise all are selected.
      // An empty list counts as all selected, and nothing changes.
      if (this.PlatformConfigurationItems.All(x => x.IsSelected))
      {
        foreach (var item in this.PlatformConfigurationItems)
        {
          item.IsSelected = false;
        }
      }
      else
      {
        foreach (var item in this.PlatformConfigurationItems)
        {
          item.IsSelected = true;
        }
      }
    }
    #endregion

    #region DecheckedAll_Command Region

    /// <summary>
    ///   Can Execute method for DecheckedAll command.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void DecheckedAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Unlike the other selection commands, this does not depend on bCanSelect.
      e.CanExecute = true;
      e.Handled = true;
    }

    /// <summary>
    /// DecheckedAll_Executed is a method to deselect all platforms.
    /// </summary>
    /// <param name="sender">Source object</param>
    /// <param name="e">Event data</param>
    private void DecheckedAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      e.Handled = true;
      bCanApply = true;
      foreach (var item in this.PlatformConfigurationItems)
      {
        item.IsSelected = false;
      }
    }
    #endregion

    #region Help_Command Region

    /// <summary>
    /// Help_CanExecute is a method to check that help is enabled or not.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      e.Handled = true;
    }

    /// <summary>
    /// Help_Executed is a method to show help on clicking help command.
    /// </summary>
    /// <param name="sender">Source object.</param>
    /// <param name="e">Event data.</param>
    private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DisplayHelp();
      e.Handled = true;
    }
    #endregion

    #region Command Interface Members

    /// <summary>
    /// Notify that a property has changed.
    /// </summary>
    /// <param name="propertyName">Name of the property that changed.</param>
    public void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Event generated by the PropertyChanged.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The ApplyClicked event is invoked after clicking Apply button.
    /// </summary>
    public event EventHandler<CancelEventArgs> ApplyClicked;
    #endregion

    #region Platform Management Hardware Dialog Region

    /// <summary>
    /// Automatically refresh connections in hardware dialog
    /// </summary>
    public bool AutoRefreshInterfaceConnection
    {
      // Not supported by this dialog; reading or writing throws.
      get => throw new NotSupportedException();

      set => throw new NotSupportedException();
    }
    private bool _isDirty;

    /// <summary>
    /// Get IPlatformRegisterInfo of all the item
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IPlatformRegisterInfo> GetAllItems()
    {
      var clonedRecentHardwareConfigurationList = new List<IPlatformRegisterInfo>();

      foreach (var item in this.PlatformConfigurationItems)
      {
        // SourceItem must implement ICloneable, or Clone is called on null. Callers get copies, so
        // changes to them do not reach the listed sources.
        var clonable = item.SourceItem as ICloneable;
        var cloned = clonable.Clone() as IPlatformRegisterInfo;
        clonedRecentHardwareConfigurationList.Add(cloned);
      }

      return clonedRecentHardwareConfigurationList;
    }

    public IEnumerable<IPlatformRegisterInfo> GetModifiedItems(RecentHWItemModifiedType modifiedType)
    {
      // Always empty; this dialog reports no modified items.
      return new List<IPlatformRegisterInfo>();
    }

    /// <summary>
    /// Handle of the dialog
    /// </summary>
    public IntPtr Handle { get; set; } = IntPtr.Zero;

    /// <summary>
    /// Dialog location
    /// </summary>
    public System.Drawing.Point Location
    {
      // Convert.ToInt32 rounds halves to even: Left 10.5 gives 10, 11.5 gives 12.
      get => new System.Drawing.Point(Convert.ToInt32(_view.Left), Convert.ToInt32(_view.Top));
      set
      {
        _view.Left = Convert.ToDouble(value.X);
        _view.Top = Convert.ToDouble(value.Y);
      }
    }

    /// <summary>
    /// Backup file name of the dialog
    /// </summary>
    public string RecentHardwareBackupFile { get; set; } = string.Empty;

    /// <summary>
    /// Refresh manager list
    /// </summary>
    /// <param name="platforms"></param>
    public void RefreshTree(IEnumerable<IPlatformRegisterInfo> platforms)
    {
      // The platforms argument is not used. The list is reloaded through the getter given to the
      // constructor, which is null after Dispose, so the list then stays empty.
      this.PlatformConfigurationItems.Clear();
      this.GetPlatformConfigurationItems();
    }

    /// <summary>
    /// Fires when restore button is clicked
    /// </summary>
    public event EventHandler<CancelEventArgs> RestoreClicked
    {
      // Subscriptions are dropped and this event is never raised.
      add
      { }
      remove
      { }
    }

    /// <summary>
    /// Set TreeView list style
    /// </summary>
    public void SetTreeListStyle(string newStyle)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Show dialog and refresh platforms list using callback of type
    /// Func&lt;IEnumerable&lt;IPlatformRegisterInfo&gt;&gt;
    /// </summary>
    /// <param name="platformsGetter"></param>
    /// <returns></returns>
    public NetDialogResult ShowDialog(Func<IEnumerable<IPlatformRegisterInfo>> platformsGetter)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Get or Set dialog size
    /// </summary>
    public System.Drawing.Size Size
    {
      // Convert.ToInt32 rounds halves to even here as well, for example a width of 300.5 gives
      // 300.
      get => new System.Drawing.Size(Convert.ToInt32(_view.Width), Convert.ToInt32(_view.Height));
      set
      {
        _view.Height = Convert.ToDouble(value.Height);
        _view.Width = Convert.ToDouble(value.Width);
      }
    }

    #endregion

    #region HelpHandler Command Region

    /// <summary>
    /// DisplayHelp shows the help topic of the dialog.
    /// </summary>
    /// <returns>True if the help was displayed.</returns>
    private bool DisplayHelp()
    {
      // Returns false when no handler was given. Handle starts as IntPtr.Zero until it is set from
      // outside.
      return (_helpHandler != null) ? _helpHandler(string.Empty,
        PlatformManagementHelpIDs.IDS_HELP_MANAGERECENTHW_DIALOG, Handle)
        : false;
    }
    #endregion

    /// <summary>
    /// Returns whether the dialog model is dirty.
    /// </summary>
    public bool IsDirty
    {
      get { return _isDirty; }
      private set
      {
        _isDirty = value;
        OnPropertyChanged(nameof(IsDirty));
      }
    }

    private bool _isDisposed;

    public bool IsDisposed
    {
      get { return _isDisposed; }
      private set { _isDisposed = value; }
    }

    public void Dispose()
    {
      if (!IsDisposed)
      {
        _platformsGetter = null;

        // Detach the handler so items still referenced elsewhere no longer call into this model.
        // IsDisposed turns a second Dispose into a no-op.
        foreach (var item in this.PlatformConfigurationItems)
        {
          item.PropertyChanged -= Item_PropertyChanged;
        }

        this.PlatformConfigurationItems.Clear();
        IsDisposed = true;
      }
    }
  }
}
