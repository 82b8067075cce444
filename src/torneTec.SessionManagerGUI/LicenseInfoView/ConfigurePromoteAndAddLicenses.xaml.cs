/*
 * Dialog that lets the user choose license IDs and installation sets to renew and add licenses
 * for. Depending on the constructor flag, the license IDs come either from one runtime license
 * file the user picks or from all local keystore license file paths. The constructor creates the
 * two empty tables and the caption, then sets initialized. The Loaded handler fills the
 * installation-set table from the session manager and, in keystore mode, the license-ID table,
 * then applies the "all" layout. Radio-button handlers only change column visibility and the
 * active tab. After OK closes the dialog, the caller reads the choices through the internal
 * getters, which read the radio buttons at the time of the call.
 */
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.Utils;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
  /// <summary>
  /// Interaction logic for ConfigurePromoteAndAddLicenses.xaml
  /// </summary>
  public partial class ConfigurePromoteAndAddLicenses : Window, INotifyPropertyChanged
  {
    /// <summary>
    /// The tables are assigned before InitializeComponent, so anything in the XAML bound to them
    /// sees the collections from the start. Their setters are private, and this class never
    /// replaces them afterwards. The caption text depends on useKeyStore.
    /// </summary>
    public ConfigurePromoteAndAddLicenses(ISessionManager sessionManager, bool useKeyStore)
    {
      this.useKeyStore = useKeyStore;
      this.sessionManager = sessionManager;

      // Placeholder shown until a file is chosen. GetLicenseFiles ignores it, because no file by
      // that name exists.
      LicenseFile = "<open a runtime license file>";

      DongleTable = new ObservableCollection<PromoteAndAddDongles>();
      InstallationSetTable = new ObservableCollection<PromoteAndAddInstallationSet>();

      InitializeComponent();

      // Removes the blocks the XAML document starts with, so the caption paragraph added below is
      // the only content.
      richTextBoxLicenseBaselineCaption.Document.Blocks.Clear();

      Paragraph par;
      if (useKeyStore)
      {
        par = new Paragraph(new Italic(new Run("Renew and add licenses by keystore.")));
      }
      else
      {
        par = new Paragraph(new Italic(new Run("Renew and add licenses by file.")));
      }
      par.Inlines.Add(new LineBreak());
      par.Background = SystemColors.InfoBrush;
      par.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
      par.Padding = new Thickness(0);
      richTextBoxLicenseBaselineCaption.Document.Blocks.Add(par);

      // Set last. The Init/Custom Checked handlers test this flag and do nothing before it is set,
      // so Checked events raised while InitializeComponent runs do not touch the grid and tab
      // controls.
      initialized = true;
    }

    private bool useKeyStore;
    private ISessionManager sessionManager;

    bool initialized = false;

    /// <summary>
    /// Runs after construction, so initialized is already true and the two final Init calls take
    /// effect. They apply the "all" layout whichever radio buttons are checked.
    /// </summary>
    private void windowConfigurePromoteAndAddLicenses_Loaded(object sender, RoutedEventArgs e)
    {
      foreach (IInstallationSet installationSet in sessionManager.InstallationSets)
      {
        InstallationSetTable.Add(new PromoteAndAddInstallationSet(installationSet));
      }

      if (useKeyStore)
      {
        // Keystore mode has no file to pick, so the file row is hidden and the license IDs come
        // from every local runtime license file at once.
        gridLicenseFile.Visibility = Visibility.Collapsed;
        List<string> localFilePaths = KeyDiskViewModel.GetLocalRuntimeLicenseFilePaths();
        List<string> LicenseIDs;
        // If reading fails, the table simply stays empty. No message is shown here, unlike in
        // AddContainedLicenseIDs.
        if (RuntimeLicenseViewModel.GetContainedLicenseIDs(localFilePaths, out LicenseIDs))
        {
          AddToDongleTable(LicenseIDs);
        }
      }

      InitUIForInstallationSetAll();
      InitUIForDongleAll();
    }

    public ObservableCollection<PromoteAndAddDongles> DongleTable { get; private set; }

    public ObservableCollection<PromoteAndAddInstallationSet> InstallationSetTable { get; private set; }

    private void buttonPromoteAndAddOk_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes the modal window, and the caller then queries the getters
      // below.
      DialogResult = true;
    }

    private void radioButtonInstallationSetAll_Checked(object sender, RoutedEventArgs e)
    {
      InitUIForInstallationSetAll();
    }

    /// <summary>
    /// Shared by the Checked handler and Loaded. It hides the per-row check column because every
    /// row counts, shows the installation-set tab and refits the columns.
    /// </summary>
    private void InitUIForInstallationSetAll()
    {
      if (initialized)
      {
        gridColumnIsSelectedInstallationSet.Visible = false;
        tabControlConfig.SelectedItem = tabItemInstallationSet;
        tableViewInstallationSets.BestFitColumns();
      }
    }

    /// <summary>
    /// Shows the check column so rows can be picked one by one. GetSelectedInstallationSets then
    /// returns only rows with IsSelected set.
    /// </summary>
    private void radioButtonInstallationSetCustom_Checked(object sender, RoutedEventArgs e)
    {
      if (initialized)
      {
        gridColumnIsSelectedInstallationSet.Visible = true;
        tabControlConfig.SelectedItem = tabItemInstallationSet;
        tableViewInstallationSets.BestFitColumns();
      }
    }

    private void radioButtonDongleAll_Checked(object sender, RoutedEventArgs e)
    {
      InitUIForDongleAll();
    }

    private void InitUIForDongleAll()
    {
      if (initialized)
      {
        gridColumnIsSelectedLicenseID.Visible = false;
        tabControlConfig.SelectedItem = tabItemLicenseID;
        tableViewLicenseID.BestFitColumns();
      }
    }

    /// <summary>
    /// Same as the installation-set custom handler, but for the license-ID grid and tab.
    /// </summary>
    private void radioButtonDongleCustom_Checked(object sender, RoutedEventArgs e)
    {
      if (initialized)
      {
        gridColumnIsSelectedLicenseID.Visible = true;
        tabControlConfig.SelectedItem = tabItemLicenseID;
        tableViewLicenseID.BestFitColumns();
      }
    }

    /// <summary>
    /// Asks for confirmation. Any result other than OK, such as Cancel or closing the box, checks
    /// radioButtonAddExistingLicenses instead.
    /// </summary>
    private void radioButtonForceAddAllLicenses_Checked(object sender, RoutedEventArgs e)
    {
      MessageBoxResult result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(
        "Adding all licenses to an installation set usually is neither required nor recommended. See documentation for further details.\n\nConfirm to proceed by pressing OK or Cancel to abort."
      , Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, false);

      if (result != MessageBoxResult.OK)
      {
        radioButtonAddExistingLicenses.IsChecked = true;
      }
    }

    private string licenseFile = string.Empty;
    public string LicenseFile
    {
      get { return licenseFile; }
      set
      {
        // Notifies only on a real change, so assigning the same path again raises no
        // PropertyChanged.
        if(value != licenseFile)
        {
          licenseFile = value;
          OnPropertyChanged("LicenseFile");
        }
      }
    }

    /// <summary>
    /// The dialog result is passed to MruPathAccessor.StoreLastDirectory, and settings are saved
    /// whether or not the user confirmed. Only a true result changes LicenseFile and reloads the
    /// license IDs.
    /// </summary>
    private void buttonLicenseFile_Click(object sender, RoutedEventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.InitialDirectory =
        MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastAddLicensesForInstallation);
      openFileDialog.Filter = Properties.Resources.Lic_RuntimeLicenseFilesFilter;
      openFileDialog.Multiselect = false;
      openFileDialog.CheckFileExists = true;
      openFileDialog.CheckPathExists = true;

      Nullable<bool> resultOfDialog = openFileDialog.ShowDialog();
      Properties.Settings.Default.LastAddLicensesForInstallation =
        MruPathAccessor.StoreLastDirectory(resultOfDialog, Properties.Settings.Default.LastAddLicensesForInstallation, openFileDialog.FileName);
      Properties.Settings.Default.Save();

      if (resultOfDialog == true)
      {
        LicenseFile = openFileDialog.FileName;
        AddContainedLicenseIDs(openFileDialog.FileName);
      }
    }

    /// <summary>
    /// Replaces rather than merges: the table is cleared first, so picking a second file shows only
    /// that file's IDs. On a read failure the table stays empty and an error is logged and shown.
    /// </summary>
    private void AddContainedLicenseIDs(string filename)
    {
      DongleTable.Clear();

      List<string> LicenseIDs;
      if (RuntimeLicenseViewModel.GetContainedLicenseIDs(filename, out LicenseIDs))
      {
        AddToDongleTable(LicenseIDs);
      }
      else
      {
        string msg = string.Format("Failed reading license file: '{0}'. Please contact torneTec support.", filename);
        torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(
          msg, Properties.Resources.IM_CaptionInstallationManager,
          MessageBoxButton.OK, MessageBoxImage.Error, true);
      }
    }

    /// <summary>
    /// Appends only IDs not yet present, also skipping repeats within LicenseIDs itself. For
    /// example, table {A} with input [B, A, B] ends as {A, B}. Existing rows keep their order and
    /// IsSelected state.
    /// </summary>
    private void AddToDongleTable(List<string> LicenseIDs)
    {
      HashSet<string> containedLicenseIDs = new HashSet<string>();
      foreach (PromoteAndAddDongles entry in DongleTable)
      {
        if (!containedLicenseIDs.Contains(entry.LicenseID))
        {
          containedLicenseIDs.Add(entry.LicenseID);
        }
      }

      foreach (string LicenseID in LicenseIDs)
      {
        if (!containedLicenseIDs.Contains(LicenseID))
        {
          DongleTable.Add(new PromoteAndAddDongles(LicenseID));
          containedLicenseIDs.Add(LicenseID);
        }
      }
    }
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    /// <summary>
    /// The Click handlers switch the tab even when the button was already checked, since
    /// re-clicking a checked radio button raises no Checked event.
    /// </summary>
    private void radioButtonDongleAll_Click(object sender, RoutedEventArgs e)
    {
      tabControlConfig.SelectedItem = tabItemLicenseID;
    }

    private void radioButtonDongleCustom_Click(object sender, RoutedEventArgs e)
    {
      tabControlConfig.SelectedItem = tabItemLicenseID;
    }

    private void radioButtonInstallationSetAll_Click(object sender, RoutedEventArgs e)
    {
      tabControlConfig.SelectedItem = tabItemInstallationSet;
    }

    private void radioButtonInstallationSetCustom_Click(object sender, RoutedEventArgs e)
    {
      tabControlConfig.SelectedItem = tabItemInstallationSet;
    }

    /// <summary>
    /// For "all", returns every row; for "custom", only IsSelected rows; if neither is checked, an
    /// empty list. Order follows the table, and AddToDongleTable already keeps IDs unique.
    /// </summary>
    internal List<string> GetSelectedLicenses()
    {
      List<string> selectedLicenses = new List<string>();
      if (radioButtonDongleAll.IsChecked == true)
      {
        foreach (PromoteAndAddDongles entry in DongleTable)
        {
          selectedLicenses.Add(entry.LicenseID);
        }
      }
      else if (radioButtonDongleCustom.IsChecked == true)
      {
        foreach (PromoteAndAddDongles entry in DongleTable)
        {
          if (entry.IsSelected)
          {
            selectedLicenses.Add(entry.LicenseID);
          }
        }
      }

      return selectedLicenses;
    }

    /// <summary>
    /// Same rule as GetSelectedLicenses, but returning the wrapped IInstallationSet objects.
    /// </summary>
    internal List<IInstallationSet> GetSelectedInstallationSets()
    {
      List<IInstallationSet> installationSets = new List<IInstallationSet>();
      if (radioButtonInstallationSetAll.IsChecked == true)
      {
        foreach (PromoteAndAddInstallationSet entry in InstallationSetTable)
        {
          installationSets.Add(entry.InstallationSet);
        }
      }
      else if (radioButtonInstallationSetCustom.IsChecked == true)
      {
        foreach(PromoteAndAddInstallationSet entry in InstallationSetTable)
        {
          if (entry.IsSelected)
          {
            installationSets.Add(entry.InstallationSet);
          }
        }
      }

      return installationSets;
    }

    /// <summary>
    /// Keystore mode returns every local runtime license file path. File mode returns the chosen
    /// file only if it exists, so the placeholder text or a deleted file gives an empty list.
    /// </summary>
    internal List<string> GetLicenseFiles()
    {
      List<string> result = new List<string>();
      if (useKeyStore)
      {
        result = KeyDiskViewModel.GetLocalRuntimeLicenseFilePaths();
      }
      else
      {
        if (File.Exists(LicenseFile))
        {
          result.Add(LicenseFile);
        }
      }

      return result;
    }

    /// <summary>
    /// Each strategy property tests one radio button, so both are false if neither is checked.
    /// </summary>
    internal bool IsStrategyAddAccordingInstalledLicenses
    {
      get
      {
        return radioButtonAddExistingLicenses.IsChecked == true;
      }
    }

    internal bool IsStrategyForceAddAll
    {
      get
      {
        return radioButtonForceAddAllLicenses.IsChecked == true;
      }
    }

    private void radioButtonAddExistingLicenses_Checked(object sender, RoutedEventArgs e)
    {

    }
  }
}
