/*
 * Collects activation tickets in a grid-backed list, lets the user tick which ones to use, and
 * when the user moves on to the finish view it validates the choices, asks for a folder and starts
 * generating the legacy installation files. Tickets arrive through callbacks: AddTickets and
 * ImportFromReport pass completion handlers to Tickets, and those handlers wrap each CmTicket in a
 * TicketViewModel and add it unless its product code is already listed. UpdateLicensesSelection
 * copies the grid's row selection into IsSelected, which drives removal and toggling, while
 * IsChecked decides which product codes PerformFileCreation sends to GatewayAccess.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

using Prism.Commands;
using Prism.Regions;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  /// <summary>
  /// Specialized ViewModel for Installation file creation based on activated legacy tickets
  /// </summary>
  public class LegacyInstallationTicketBasedStrategy : LegacyInstallationStrategy
  {
    /// <summary>
    /// Backing list for every ticket. Licenses wraps it for the grid, and each add or remove raises
    /// IsAnyLicenseAvailable through the CollectionChanged handler hooked up in the constructor.
    /// </summary>
    private readonly ObservableCollection<TicketViewModel> innerLicenseCollection = new ObservableCollection<TicketViewModel>();
    private string currentTicketInput = string.Empty;
    private ListCollectionView licenses;

    public LegacyInstallationTicketBasedStrategy()
    {
      // Raising this on every collection change keeps RemoveAllTicketsCommand up to date, because
      // its ObservesCanExecute watches IsAnyLicenseAvailable.
      this.innerLicenseCollection.CollectionChanged += (sender, args) => OnPropertyChanged("IsAnyLicenseAvailable");

      this.ImportFromReportCommand = new DelegateCommand(this.ImportFromReport);
      // Can-execute is re-evaluated when IsAnyLicenseSelected is raised, which
      // UpdateLicensesSelection does after each grid selection change.
      this.RemoveSelectedTicketsCommand = new DelegateCommand(this.RemoveSelectedTickets).ObservesCanExecute(o => IsAnyLicenseSelected);
      this.RemoveAllTicketsCommand = new DelegateCommand(this.RemoveAllTickets).ObservesCanExecute(o => this.IsAnyLicenseAvailable);
      // No can-execute condition here, so the command is always enabled; AddTickets checks the
      // input itself and does nothing when it is not valid.
      this.AddTicketCommand = new DelegateCommand(this.AddTickets);
    }

    /// <summary>
    /// See on <see cref="LicenseInstallationStrategy"/>.
    /// </summary>
    public override ICollectionView Licenses
    {
      get
      {
        // The view is created once and the same instance is returned afterwards, so the grid keeps
        // binding to one view over the lifetime of this strategy.
        if (this.licenses == null)
        {
          this.licenses = new ListCollectionView(this.innerLicenseCollection);
          // Clears the current item so the view starts with no current row.
          this.licenses.MoveCurrentTo(null);
        }

        return this.licenses;
      }
    }

    /// <summary>
    /// Both lists are rebuilt on each access as snapshots, so a caller can change
    /// innerLicenseCollection while looping over them.
    /// </summary>
    internal List<TicketViewModel> SelectedLicenses => this.innerLicenseCollection.Where(license => license.IsSelected).ToList();
    internal List<TicketViewModel> CheckedLicenses => this.innerLicenseCollection.Where(license => license.IsChecked).ToList();

    /// <summary>
    /// Indicator whether license is available
    /// </summary>
    public override bool IsAnyLicenseAvailable => innerLicenseCollection.Count > 0;

    /// <summary>
    /// Indicator whether a license is selected in <see cref="Licenses"/>. Selected (<see cref="Selector.IsSelected" />) and checked (<see cref="ToggleButton.IsChecked"/>) are not the same thing.
    /// To check a license you just have to select a license in the <see cref="DataGrid"/>.
    /// At least one license (activation ticket) needs to be checked (<see cref="ToggleButton.IsChecked"/>) / will be used to generate license file.
    /// </summary>
    public override bool IsAnyLicenseSelected => this.SelectedLicenses.Count > 0;

    #region Commands
    /// <summary>
    /// Adds a <see cref="ICommand"/> to be used to import tickets from license report file
    /// </summary>
    public ICommand ImportFromReportCommand { get; }

    /// <summary>
    /// <see cref="ICommand"/> for adding a Ticket
    /// </summary>
    public ICommand AddTicketCommand { get; }

    /// <summary>
    /// <see cref="ICommand"/> to be used to remove all tickets from grid
    /// </summary>
    public ICommand RemoveAllTicketsCommand { get; }

    /// <summary>
    /// <see cref="ICommand"/> to be used to remove selected tickets from grid
    /// </summary>
    public ICommand RemoveSelectedTicketsCommand { get; }
    #endregion

    #region current ticket input

    /// <summary>
    /// Adds a new property innerCurrentTicketInputIsValid (flag to indicate if the current ticket input is valid) 
    /// </summary>
    public bool CurrentTicketInputIsValid
    {
      get
      {
        // Matches five hyphen-separated groups of five letters or digits, for example
        // AB12C-DE34F-GH56I-JK78L-MN90P. The second pattern requires the same five groups after an
        // ACT- prefix in any letter case, which marks a ticket group.
        var regex = new Regex("^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        var regInstallationKeyEx = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        // && binds tighter than ||, so a single ticket is valid only if no listed ticket has the
        // same Identification, while a group key is valid even if it was entered before.
        bool currentTicketInputValid = regex.IsMatch(this.CurrentTicketInput) && !ContainsTicket(this.CurrentTicketInput) || regInstallationKeyEx.IsMatch(this.CurrentTicketInput);
        return currentTicketInputValid;
      }
    }

    /// <summary>
    /// Adds a new property innerCurrentTicketInputIsGroup (flag to indicate if the current ticket input is a ticket group) 
    /// </summary>
    public bool CurrentTicketInputIsGroup
    {
      get
      {
        var regInstallationKeyEx = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        // A plain ticket can never match this pattern, because the plain pattern's first group is
        // five characters and ACT is three, so the two patterns never both match the same input.
        return regInstallationKeyEx.IsMatch(this.CurrentTicketInput);
      }
    }

    /// <summary>
    /// Adds a new property innerCurrentTicketInput (representing <see cref="TextBox" /> for input of tickets)
    /// </summary>
    public string CurrentTicketInput
    {
      get
      {
        return this.currentTicketInput;
      }

      set
      {
        // The comparison uses the raw incoming value, before trimming.
        if (this.currentTicketInput == value)
        {
          return;
        }

        // Only spaces are trimmed, so a pasted ticket with surrounding spaces still matches the
        // anchored patterns; tabs or line breaks would make it fail.
        this.currentTicketInput = value.Trim(' ');
        OnPropertyChanged("CurrentTicketInput");
        // Validity depends on the input text, so it is raised together with the input to refresh
        // any bindings on it.
        OnPropertyChanged("CurrentTicketInputIsValid");
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Performs the file creation.
    /// </summary>
    /// <param name="executeCommandWhenFinished">The execute command when finished.</param>
    private void PerformFileCreation(ICommand executeCommandWhenFinished)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformFileCreation");

        // Collects the product code of every checked ticket; tickets whose main license has no
        // product code are skipped.
        var productCodes = new List<uint>();

        foreach (var item in this.CheckedLicenses)
        {
          if (item.WrappedItem.MainLicense.ProductCode != null)
          {
            productCodes.Add((uint)item.WrappedItem.MainLicense.ProductCode);
          }
        }

        // Passes the target release and the next-view command; the outcome is reported through
        // GenerateLegacyInstallationFilesCompleted.
        GatewayAccess.GenerateLegacyInstallationFiles(productCodes, this.TargetRelease, executeCommandWhenFinished, GenerateLegacyInstallationFilesCompleted);

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformFileCreation");
      }
      catch (Exception ex)
      {
        // If the request cannot be started, Succeeded is set to false and the exception is logged,
        // not rethrown.
        Succeeded = false;
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "PerformFileCreation");
      }
    }

    /// <summary>
    /// Imports the tickets from CSV report file.
    /// </summary>
    private void ImportFromReport()
    {
      try
      {
        // The ticket strings are resolved only when GetTicketsFromReport returns true.
        if (UserInteraction.GetTicketsFromReport(out List<string> listTickets))
        {
          // Shares its completion handler with ticket-group lookups, since both return a list of
          // CmTicket.
          Tickets.GetTickets(listTickets, true, this.GetTicketsForTicketGroupOrFileCompleted);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ImportFromReport");
      }
    }

    private void GetTicketsForTicketGroupOrFileCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        // The as cast yields null when the result is not a List<CmTicket>, and then nothing is
        // added and the input field keeps its text.
        List<CmTicket> tickets = args.Result as List<CmTicket>;

        if (tickets != null && tickets.Count > 0)
        {
          foreach (CmTicket ticket in tickets)
          {
            // Each ticket goes through the duplicate check on its own, so a list with three
            // already-known product codes shows three message boxes.
            AddTicket(ticket);
          }

          // clean input field
          this.CurrentTicketInput = string.Empty;
          OnPropertyChanged("IsAnyLicenseAvailable");
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "GetTicketsForTicketGroupOrFileCompleted");
      }
    }

    private void AddTicket(CmTicket ticket)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "AddTicket");

        var ticketViewModel = new TicketViewModel(ticket);

        // Duplicates are judged by ProductCode, not Identification, so a second ticket for a
        // product that is already listed is rejected with a message.
        if (!this.innerLicenseCollection.Any(item => ticketViewModel.ProductCode == item.ProductCode))
        {
          // for convenience, check every ticket item added to list
          ticketViewModel.IsChecked = true;

          this.innerLicenseCollection.Add(ticketViewModel);
        }
        else
        {
          // Duplicates are reported but not thrown, so the calling loop continues with the next
          // ticket.
          UserInteraction.ShowMessageBox($"There is already an item with product code {ticketViewModel.ProductCode}.", "Ticket ignored", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
        }
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "AddTicket");
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "AddTicket");
      }
    }

    private void AddTickets()
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "AddTickets");

        // Invalid input does nothing, for example a plain ticket whose Identification is already
        // listed.
        if (CurrentTicketInputIsValid)
        {
          // A group key asks for every ticket in the group, while a single ticket is looked up by
          // itself, and each request has its own completion handler.
          if (CurrentTicketInputIsGroup)
          {
            // get tickets for ticket group
            Tickets.GetTicketsForTicketGroup(CurrentTicketInput, true, this.GetTicketsForTicketGroupOrFileCompleted);
          }
          else
          {
            // get ticket
            Tickets.GetTicket(CurrentTicketInput, true, this.GetTicketCompleted);
          }
        }

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "AddTickets");
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "AddTickets");
      }
    }

    private bool ContainsTicket(string ticketId)
    {
      // Compares Identification exactly, with case, so the same ticket typed in a different letter
      // case is not found here; AddTicket's product-code check still stops a second entry.
      if (this.innerLicenseCollection.Any(ticket => ticket.Identification == ticketId))
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    private void GetTicketCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        // Only a CmTicket result is added; any other result leaves the input field unchanged so
        // the user can edit it.
        if (args.Result is CmTicket ticket)
        {
          AddTicket(ticket);
          // clean input field
          this.CurrentTicketInput = string.Empty;
          OnPropertyChanged("IsAnyLicenseAvailable");
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "GetTicketCompleted");
      }
    }

    private void RemoveAllTickets()
    {
      // Clear raises a reset CollectionChanged event, which refreshes IsAnyLicenseAvailable and
      // therefore this command's own can-execute.
      this.innerLicenseCollection.Clear();
    }

    private void RemoveSelectedTickets()
    {
      try
      {
        // Selected items are gathered first because removing from the ObservableCollection while
        // enumerating it would throw InvalidOperationException.
        var selectedItems = new List<TicketViewModel>();

        // get selected items
        foreach (TicketViewModel ticket in this.innerLicenseCollection)
        {
          if (ticket.IsSelected)
          {
            selectedItems.Add(ticket);
          }
        }

        // remove selected items
        foreach (TicketViewModel selectedItem in selectedItems)
        {
          this.innerLicenseCollection.Remove(selectedItem);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "RemoveSelectedTickets");
      }
    }
    #endregion private methods

    #region protected methods

    /// <summary>
    /// See <see cref="LegacyInstallationStrategy"/>.
    /// </summary>
    /// <param name="selectionChangedEventArgs">Information about all currently selected license container items.</param>
    protected override void UpdateLicensesSelection(SelectionChangedEventArgs selectionChangedEventArgs)
    {
      try
      {
        if (selectionChangedEventArgs != null)
        {
          // The grid reports only changes, added and removed rows, so IsSelected on unaffected
          // rows is left as it was; items that are not TicketViewModel are ignored.
          foreach (var addedItem in selectionChangedEventArgs.AddedItems)
          {
            if (addedItem is TicketViewModel ticketViewModel)
            {
              ticketViewModel.IsSelected = true;
            }
          }

          foreach (var removedItem in selectionChangedEventArgs.RemovedItems)
          {
            if (removedItem is TicketViewModel ticketViewModel)
            {
              ticketViewModel.IsSelected = false;
            }
          }

          // Raised once after both loops, so RemoveSelectedTicketsCommand re-checks its
          // can-execute a single time per selection change.
          this.OnPropertyChanged("IsAnyLicenseSelected");
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "UpdateLicensesSelection");
      }
    }

    /// <summary>
    /// See <see cref="LegacyInstallationStrategy"/>.
    /// </summary>
    protected override void CheckAllLicenses()
    {
      try
      {
        // Changes only IsChecked; IsSelected and the grid selection stay as they are.
        foreach (TicketViewModel ticketViewModel in this.innerLicenseCollection)
        {
          ticketViewModel.IsChecked = true;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "CheckAllLicenses");
      }
    }

    /// <summary>
    /// See <see cref="LegacyInstallationStrategy"/>.
    /// </summary>
    protected override void UncheckAllLicenses()
    {
      try
      {
        foreach (TicketViewModel ticketViewModel in this.innerLicenseCollection)
        {
          ticketViewModel.IsChecked = false;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "UncheckAllLicenses");
      }
    }

    /// <summary>
    /// Toggles check state of selected <see cref="TicketViewModel"/> instances in the <see cref="Licenses"/> collection.
    /// </summary>
    protected override void ToggleSelectedLicenses()
    {
      try
      {
        // If any selected ticket is unchecked, all selected tickets become checked; if all are
        // checked, all become unchecked. Example: selected [checked, unchecked] gives true and
        // false, so both end up checked; [checked, checked] gives false, so both end up unchecked.
        // With nothing selected the loop does nothing.
        bool oneSelectedLicenseIsNotChecked = this.SelectedLicenses.Any(licenseViewModel => licenseViewModel.IsSelected && !licenseViewModel.IsChecked);
        bool allSelectedLicensesAreChecked = this.SelectedLicenses.All(licenseViewModel => licenseViewModel.IsSelected && licenseViewModel.IsChecked);

        foreach (TicketViewModel licenseViewModel in this.SelectedLicenses)
        {
          licenseViewModel.IsChecked = oneSelectedLicenseIsNotChecked && !allSelectedLicensesAreChecked;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ToggleSelectedLicenses");
      }
    }

    /// <summary>
    /// See <see cref="LicenseInstallationStrategy"/>.
    /// </summary>
    protected internal override void Reset()
    {
      base.Reset();
      // Sets the field directly, so no PropertyChanged is raised for CurrentTicketInput or
      // CurrentTicketInputIsValid.
      this.currentTicketInput = string.Empty;
    }

    /// <summary>
    /// See <see cref="LegacyInstallationStrategy"/>.
    /// </summary>
    protected override void Rescan()
    {

    }

    #endregion protected methods

    /// <summary>
    /// See <see cref="LegacyInstallationStrategy"/>.
    /// </summary>
    protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView)
    {
      // Only the step from the choose-tickets view to the finish view is intercepted, and only
      // while not Finished; every other navigation returns true and goes ahead.
      if ((navigationContext.Uri.OriginalString == "LegacyInstallationFinishView") && (navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "LegacyInstallationChooseTicketsView") && !this.Finished)
      {
        if (string.IsNullOrEmpty(this.TargetRelease))
        {
          UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SpecifydSPACERelease,
            Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_NodSPACEReleaseSelected,
            MessageBoxButton.OK, MessageBoxImage.Asterisk);
          return false;
        }

        // At least one checked ticket is required, since only checked tickets supply product codes
        // to the generator.
        if (this.CheckedLicenses.Count < 1)
        {
          UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SpecifyAtLeastOneLicense,
            Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_NoLicenseSelected,
            MessageBoxButton.OK, MessageBoxImage.Asterisk);
          return false;
        }

        {
          var folderBrowserDialog = new FolderBrowserDialog { Description = Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SelectTargetFolder };
          // Cancelling the folder dialog keeps the user on the current view.
          if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
          {
            return false;
          }

          // The two output files always have these fixed names inside the chosen folder.
          string installationFilePath = Path.Combine(folderBrowserDialog.SelectedPath, "keys.dsp");
          string licenseFilePath = Path.Combine(folderBrowserDialog.SelectedPath, "license.dsp");
          bool installationFileAlreadyExists = File.Exists(installationFilePath);
          bool licenseFileAlreadyExists = File.Exists(licenseFilePath);
          // Generation stops if either file already exists, so neither existing file is
          // overwritten.
          if (installationFileAlreadyExists || licenseFileAlreadyExists)
          {
            UserInteraction.ShowMessageBox(string.Format(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_FolderAlreadyContainsFiles, folderBrowserDialog.SelectedPath),
              Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_FilesAlreadyExist,
              MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            return false;
          }

          try
          {
            // Checks that the folder is writable by creating and deleting an empty keys.dsp; any
            // failure is logged and shown to the user instead of waiting until generation.
            File.WriteAllText(installationFilePath, string.Empty);
            File.Delete(installationFilePath);
          }
          catch (Exception ex)
          {
            SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ConfirmNavigationRequest");
            UserInteraction.ShowMessageBox(string.Format(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_CanNotCreateFileInFolder, folderBrowserDialog.SelectedPath),
              Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_ErrorCreatingFile,
              MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
          }

          if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_DoYouReallyWantToGenerateFiles,
              Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_GenerateFiles,
              MessageBoxButton.YesNo, MessageBoxImage.Question))
          {
            return false;
          }

          // The chosen paths are stored on the strategy before generation starts.
          this.InstallationFilePath = installationFilePath;
          this.LicenseFilePath = licenseFilePath;
          PerformFileCreation(navigateToNextView);
          // Returns false even after starting generation, so this request does not navigate; the
          // next-view command goes to PerformFileCreation instead.
          return false;
        }
      }

      return true;
    }
  }
}
