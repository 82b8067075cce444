/*
 * Runs the create-container wizard after its start page: it can save a bundled WibuCmLif file,
 * lets the user pick a WibuCmRaC context file, and turns it into an update file through the
 * server. ConfirmNavigationRequest guards the step to CreateContainerFinishView: it validates the
 * context file, starts an asynchronous analysis through GatewayAccess, asks for a target file and
 * starts generation, blocking navigation each time. Both completion callbacks store their results
 * in the fields and then run ParentViewModel.NextCommand, which calls ConfirmNavigationRequest
 * again; this time the contextFileExamined or Finished flag lets the check pass. The cached firm
 * code, the examined flag and Finished are the state shared by these calls.
 */
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Regions;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using LP = torneTec.InstallationManager.Licensing.Properties.Resources;
using SMLP = torneTec.SessionManager.Licensing.Properties.Resources;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public sealed class CreateContainerViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
  {
    private string contextFilePath = string.Empty;
    /// <summary>
    /// The firm code and serial come from the last analysis; contextFileExamined says whether they
    /// belong to the current ContextFilePath.
    /// </summary>
    private uint contextFileFirmCode = 0;
    private bool contextFileExamined = false;
    private string contextFileSerial = string.Empty;
    private string updateFilePath = string.Empty;
    /// <summary>
    /// True when the update file did not exist before the placeholder was opened, so only such a
    /// file is deleted after a failure; for example, a new path gives true and a file that already
    /// existed gives false.
    /// </summary>
    private bool updateFileCreated = false;
    private string lifFilePath = String.Empty;

    #region Constructors

    public CreateContainerViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel)
        : base(parentViewModel)
    {
      SaveLifFileCommand = new DelegateCommand(SaveLifeFile);
      BrowseContextFileCommand = new DelegateCommand(BrowseContextFile);
    }

    #endregion // Constructors

    #region Overrides

    public string DisplayNameCreateAndPrepareContainer => LP.CreateContainerViewModel_DisplayCreateAndPrepareContainer;

    public override string DisplayNameFinish
    {
      get
      {
        // Chooses the finish title from Failed, which the completion callback sets before moving
        // on to the finish view.
        if (Failed)
        {
          return LP.Failed_to_Generate_Update_File;
        }
        else
        {
          return LP.DisplayNameFinish_Update_File_Generation_Completed;
        }
      }
    }

    public string LongDescriptionCreateNewContainer => LP.CreateContainerViewModel_LongDescriptionCreateNewContainer;
    public string LongDescriptionPrepareExistingContainer => LP.CreateContainerViewModel_LongDescriptionPrepareExistingContainer;

    #endregion // Overrides

    #region Commands

    public ICommand SaveLifFileCommand { get; }

    public ICommand BrowseContextFileCommand { get; }

    #endregion // Commands

    #region Properties

    public string ContextFilePath
    {
      get { return contextFilePath; }
      set
      {
        // Only a real change clears the cached analysis, so the next try to finish analyzes the
        // new file; setting the same path keeps the earlier result.
        if (contextFilePath != value)
        {
          contextFilePath = value;

          contextFileFirmCode = 0;
          contextFileExamined = false;
          contextFileSerial = string.Empty;

          OnPropertyChanged(nameof(ContextFilePath));
        }
      }
    }

    public string LifFilePath
    {
      get
      {
        return lifFilePath;
      }
      // Raises the notification on every set, even when the value does not change.
      set
      {
        lifFilePath = value;
        OnPropertyChanged(nameof(LifFilePath));
      }
    }

    public string UpdateFilePath
    {
      get { return updateFilePath; }
      // The private setter is only used after the update-file dialog succeeds or when the path is
      // cleared.
      private set
      {
        updateFilePath = value;
        OnPropertyChanged(nameof(UpdateFilePath));
      }
    }

    #endregion // Properties

    #region Methods

    /// <summary>
    /// If the dialog is cancelled nothing changes; otherwise the path is set first, so it stays set
    /// even when writing the file throws and is only logged.
    /// </summary>
    private void SaveLifeFile()
    {
      try
      {
        var saveFileDialog = new SaveFileDialog();
        saveFileDialog.Filter = "WibuCmRaU files (*.WibuCmLif)|*.WibuCmLif";
        saveFileDialog.RestoreDirectory = true;
        saveFileDialog.FileName = "torneTec Activation Container.WibuCmLif";

        if (saveFileDialog.ShowDialog() == true)
        {
          LifFilePath = saveFileDialog.FileName;
          // WibuCmLif-File bereitstellen
          byte[] lifByteArray;
          // Chooses between two embedded byte arrays by comparing Constants.FirmCode with this
          // fixed value.
          if (Constants.FirmCode == 6000010u)
          {
            lifByteArray = SMLP.torneTec_Activation_Container_TestUfc;
          }
          else
          {
            lifByteArray = SMLP.torneTec_Activation_Container;
          }

          File.WriteAllBytes(LifFilePath, lifByteArray);
        }
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(SaveLifeFile));
      }
    }

    private void BrowseContextFile()
    {
      string fileName;

      // Cancelling the dialog keeps the previous path and its cached analysis.
      if (UserInteraction.BrowseContextFile(out fileName))
      {
        ContextFilePath = fileName;
      }
    }

    /// <summary>
    /// Returns the dialog's result and sets UpdateFilePath only when it is true; the context file
    /// path is passed to the dialog as well.
    /// </summary>
    private bool BrowseUpdateFile()
    {
      string fileName;

      var result = UserInteraction.BrowseUpdateFile(out fileName, ContextFilePath);

      if (result)
      {
        UpdateFilePath = fileName;
      }

      return result;
    }

    /// <summary>
    /// Sends the whole text of the context file to the server; the result comes back later in
    /// ActivateProductCodeTornetecCompleted.
    /// </summary>
    private void GenerateUpdateFile()
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(GenerateUpdateFile));

        // The file was opened or created in ConfirmNavigationRequest. If it is gone, no request is
        // sent, Finished stays false and the wizard stays on this step.
        if (File.Exists(UpdateFilePath))
        {
          // Produktcode mit nobD generieren lassen
          GatewayAccess.ActivateProductCodeTornetec(File.ReadAllText(ContextFilePath), ActivateProductCodeTornetecCompleted);
        }

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(GenerateUpdateFile));
      }
      catch (Exception e)
      {
        // Only exceptions thrown before the asynchronous call returns land here; errors of the
        // call itself arrive in ActivateProductCodeTornetecCompleted.
        Failed = true;
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(GenerateUpdateFile));
      }
    }

    /// <summary>
    /// Expects an object array of exactly four entries, with the CallResult at index 2 and the
    /// update string at index 3; any other shape, an error result or an empty string counts as
    /// failure. For example, a three-entry array leaves ok false and the message is built from a
    /// fresh CallResult.
    /// </summary>
    private void ActivateProductCodeTornetecCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
    {
      try
      {
        var ok = false;
        var result = new CallResult();

        var rarr = args.Result as object[];
        if (rarr != null && rarr.Length == 4)
        {
          result = rarr[2] as CallResult;
          var updateString = rarr[3] as string;
          ok = result != null && result.Type == CallResultType.NoError && !string.IsNullOrEmpty(updateString);

          if (ok)
          {
            // Overwrites the empty placeholder with the text returned by the server.
            File.WriteAllText(UpdateFilePath, updateString);
          }
        }

        if (ok)
        {
          Result = LP.CreateContainerViewModel_ActivateProductCodeTornetec;
        }
        else
        {
          Result = CallResult.GenerateMessageString(result, LP.CreateContainerViewModel_ActivateProductCodeTornetecCompleted_Error, false);

          // Removes the empty placeholder created before the request, so a failed run leaves no
          // file behind; a file that existed before is kept.
          if (updateFileCreated && File.Exists(UpdateFilePath))
          {
            try
            {
              File.Delete(UpdateFilePath);
            }
            catch (Exception e)
            {
              SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(ActivateProductCodeTornetecCompleted));
            }
          }

          // Clears the path so the finish view does not show a file that was not written.
          UpdateFilePath = string.Empty;
        }

        // Failed and Finished must be set before NextCommand runs: with Finished true,
        // ConfirmNavigationRequest lets the finish view through, and it shows the failure title
        // when Failed is true.
        Failed = !ok;
        Finished = true;

        ParentViewModel.NextCommand.Execute(null);
      }
      catch (Exception e)
      {
        // If anything above throws, Finished stays false and the wizard stays on this step.
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(ActivateProductCodeTornetecCompleted));
      }
    }

    /// <summary>
    /// Reads the result array at fixed positions 2 to 5; an array of another shape throws, and the
    /// catch shows a message box and leaves contextFileExamined unchanged.
    /// </summary>
    private void GetContextInformationCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
    {
      try
      {
        var result = (object[])args.Result;

        var callResult = (CallResult)result[2];
        contextFileFirmCode = (uint)result[3];
        var contextFileCmActID = (uint)result[4];
        contextFileSerial = (string)result[5];

        // The file counts as examined even when the call reported an error, so the next try goes
        // straight to the firm code comparison.
        contextFileExamined = true;

        if (callResult.Type != CallResultType.NoError)
        {
          var message = CallResult.GenerateMessageString(callResult, "An error occurred while trying to analyze context file '" + ContextFilePath + "'.", false);
          UserInteraction.ShowMessageBox(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else if (Constants.FirmCode != contextFileFirmCode)
        {
          // A firm code that does not match is only logged here; the next try to finish shows the
          // wrong-type message from ConfirmNavigationRequest.
          SessionManagerLogging.WriteErrorLogEntry(GetType(), $"The context file does not represent a supported CmContainer. Data of the underlying CmContainer: FirmCode='{contextFileFirmCode}', CmActID='{contextFileCmActID}', Serial='{contextFileSerial}'.", nameof(GetContextInformationCompleted));
        }
        else
        {
          // Moves on again; since the file is now examined and the firm code matches,
          // ConfirmNavigationRequest goes on to ask for the update file.
          ParentViewModel.NextCommand.Execute(null);
        }
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(GetContextInformationCompleted));

        UserInteraction.ShowMessageBox("The following error occurred while trying to analyze the specified WibuCmRaC file: '" + e.Message + "'.", "Could Not Analyze File", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    #endregion // Methods

    /// <summary>
    /// The ContextFilePath setter clears the cache only when the path changes, so the cache fields
    /// are cleared here as well for the case where the path is already empty.
    /// </summary>
    protected internal override void Reset()
    {
      try
      {
        Result = string.Empty;
        ContextFilePath = string.Empty;

        contextFileFirmCode = 0;
        contextFileExamined = false;
        contextFileSerial = string.Empty;

        UpdateFilePath = string.Empty;
        LifFilePath = string.Empty;

        Failed = false;
        Finished = false;

        // An empty property name tells WPF bindings that all properties of this object have
        // changed.
        OnPropertyChanged(string.Empty);
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(Reset));
      }
    }

    /// <summary>
    /// Checks only navigation to CreateContainerFinishView before Finished is set; every other
    /// target, and the finish view once the run is done, is allowed at the end. Each path through
    /// it calls continuationCallback exactly once and then returns.
    /// </summary>
    public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
    {
      // Prüfen, ob der aktuelle Schritt ein gültiger ist, wenn der "Finish"-Schritt angezeigt werden soll
      if (navigationContext.Uri.OriginalString == "CreateContainerFinishView" && !Finished)
      {
        // keine Datei angegeben?
        if (string.IsNullOrEmpty(ContextFilePath))
        {
          UserInteraction.ShowMessageBox("Specify a WibuCmRaC file.", "No File Specified", MessageBoxButton.OK, MessageBoxImage.Information);
          continuationCallback(false);
          return;
        }

        // falscher Dateityp?
        if (!ContextFilePath.EndsWith("WibuCmRaC"))
        {
          UserInteraction.ShowMessageBox("Specify a WibuCmRaC file.", "Incorrect File Type", MessageBoxButton.OK, MessageBoxImage.Information);
          continuationCallback(false);
          return;
        }

        // Datei existiert nicht?
        if (!File.Exists(ContextFilePath))
        {
          UserInteraction.ShowMessageBox("The specified file does not exist. Enter a valid file path.", "File Does Not Exist", MessageBoxButton.OK, MessageBoxImage.Information);
          continuationCallback(false);
          return;
        }

        if (!contextFileExamined)
        {
          // Cleared so that only the firm code from this analysis can pass the comparison below.
          contextFileFirmCode = 0;

          // Blocks for now; if the analysis succeeds, its callback runs NextCommand and this
          // method is entered again with the file examined.
          GatewayAccess.GetContextInformation(ContextFilePath, GetContextInformationCompleted);

          continuationCallback(false);   // aktuell nicht weiterschalten
          return;
        }

        // falscher Containertyp?
        if (Constants.FirmCode != contextFileFirmCode)
        {
          UserInteraction.ShowMessageBox("The specified WibuCmRaC file is not a torneTec Activation Container.", "Incorrect CmContainer Type", MessageBoxButton.OK, MessageBoxImage.Error);
          continuationCallback(false);
          return;
        }

        // auszuwertende Datei bestimmen
        if (BrowseUpdateFile())
        {
          try
          {
            // Opens or creates the target at once without changing its contents, which proves it is
            // writable before the server is asked and gives GenerateUpdateFile a file to find.
            updateFileCreated = !File.Exists(UpdateFilePath);
            // The empty using block only opens and closes the file.
            using (File.Open(UpdateFilePath, FileMode.OpenOrCreate, FileAccess.Write)) { }
          }
          catch (Exception e)
          {
            SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(ConfirmNavigationRequest));
            UserInteraction.ShowMessageBox("An error occurred while trying to write the specified file. Please choose another file path.", "Error", MessageBoxButton.OK);
            continuationCallback(false);   // aktuell nicht weiterschalten
            return;
          }
        }
        else
        {
          continuationCallback(false);   // aktuell nicht weiterschalten
          return;
        }

        // jetzt ggf. die Erzeugung wirklich anstoßen
        if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox("Do you really want to generate an update file for the specified context file?", "Generate file?", MessageBoxButton.YesNo, MessageBoxImage.Question))
        {
          continuationCallback(false);   // aktuell nicht weiterschalten
          return;
        }

        // Datei erzeugen (setzt bei Erfolg Finished auf true nach einem Callback)
        GenerateUpdateFile();

        // Refreshes every binding after generation has started.
        OnPropertyChanged(string.Empty);

        // Always blocks here; the completion callback sets Finished and runs NextCommand, and the
        // next call then reaches the final allow.
        continuationCallback(false);   // auf jeden Fall hier blockieren, der erfolgreiche oder nicht erfolgreiche Update-File-Aufruf findet an anderer Stelle statt
        return;
      }

      continuationCallback(true);    // in allen anderen Fällen weiterschalten zulassen
    }
  }
}
