/*
 * Writes an unattended INI configuration file from the current install session. It also computes
 * per-product compatibility flags and, from them, the lock and warning texts for each product set.
 * Finally it runs a test install sequence that reports its progress through events.
 * SetCompatibilityFlags first queries inactive-installation state in a child AppDomain, then sets
 * per-product flags, then builds the product-set messages that read those flags. The methods share
 * InstallSession, the DsErrorState error counter and SessionState, which AbortInstall sets and
 * TestInstall checks at its end.
 */
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.Exceptions;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.IniFile;
using Tornetec.SetupGen.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
  public partial class MasterSetupSession : MsEvents, IMasterSetupSession
  {
    /// <summary>
    /// Writes TargetDirectory, DVDId, RunInstallationManager and ShutDownAfterSetupFinished to the
    /// general section, plus one productset_selection entry per product set. Returns false on an
    /// empty path, on the first failed write (it stops right there) or on any exception, and true
    /// otherwise.
    /// </summary>
    public bool WriteMasterSetupUnattendedIniFile(string cfgFile)
    {
      // Only the catch blocks clear this; the early returns skip the success message by leaving
      // the method directly.
      bool flag = true;
      if (string.IsNullOrEmpty(cfgFile))
      {
        Logger.Instance.LogWarningMessage("cfgFile must not be null or empty");
        return false;
      }

      try
      {
        string text = "Creating configuration file: <" + cfgFile + ">";
        Logger.Instance.LogTraceMessage(text);
        Console.WriteLine(text);
        // The old file is removed so the new one holds only the keys written below. The attribute
        // reset comes first because File.Delete refuses read-only files.
        if (File.Exists(cfgFile))
        {
          File.SetAttributes(cfgFile, FileAttributes.Normal);
          File.Delete(cfgFile);
        }

        string configValueContent3 = string.Empty;
        // Only the x64 target directory is written as TargetDirectory.
        configValueContent3 = InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64;
        if (!IniFile.IniWriteValue(cfgFile, true, "general", "TargetDirectory", configValueContent3))
        {
          Logger.Instance.LogErrorMessage("Could not write ini data \"TargetDirectory\" to unattended configuration file <" + cfgFile + ">.");
          return false;
        }

        string dvdId = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId;
        if (!IniFile.IniWriteValue(cfgFile, true, "general", "DVDId", dvdId))
        {
          Logger.Instance.LogErrorMessage("Could not write ini data \"DVDId\" to unattended configuration file <" + cfgFile + ">.");
          return false;
        }

        // Selection is read from the first instance only: Selected or Locked becomes TRUE, every
        // other state FALSE. A set with no instances makes the [0] index throw, and the general
        // catch below handles it.
        foreach (DsProductSet dsProdSet in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
        {
          string productSetSelection = string.Empty;
          if (torneTec.SetupGen.MasterSetup.Core.Enums.SelectionStateEnum.Selected == dsProdSet.DsProductSetInstances[0].SelectionState || torneTec.SetupGen.MasterSetup.Core.Enums.SelectionStateEnum.Locked == dsProdSet.DsProductSetInstances[0].SelectionState)
          {
            productSetSelection = "TRUE";
          }
          else
          {
            productSetSelection = "FALSE";
          }

          if (!IniFile.IniWriteValue(cfgFile, true, "productset_selection", dsProdSet.UniqueProductSetName, productSetSelection))
          {
            Logger.Instance.LogErrorMessage("Could not write ini data \"productset_selection\" to unattended configuration file <" + cfgFile + ">.");
            return false;
          }
        }

        // Booleans are written as the uppercase strings TRUE and FALSE, the same form used for the
        // product set selection.
        string installationManager = "FALSE";
        if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager)
        {
          installationManager = "TRUE";
        }

        if (!IniFile.IniWriteValue(cfgFile, true, "general", "RunInstallationManager", installationManager))
        {
          Logger.Instance.LogErrorMessage("Could not write ini data \"RunInstallationManager\" to unattended configuration file <" + cfgFile + ">.");
          return false;
        }

        string shutDownAfterSetup = "FALSE";
        if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished)
        {
          shutDownAfterSetup = "TRUE";
        }

        if (!IniFile.IniWriteValue(cfgFile, true, "general", "ShutDownAfterSetupFinished", shutDownAfterSetup))
        {
          Logger.Instance.LogErrorMessage("Could not write ini data \"ShutDownAfterSetupFinished\" to unattended configuration file <" + cfgFile + ">.");
          return false;
        }
      }
      catch (MsEntityValidationException ex)
      {
        DsErrorState.IncrementErrorCount();
        Logger.Instance.LogErrorMessage("Could not validate entity: <" + ex.Message + ">");
        flag = false;
      }
      catch (Exception ex2)
      {
        DsErrorState.IncrementErrorCount();
        Logger.Instance.LogErrorMessage("torneTec Setup configuration file. Reason: <" + ex2.Message + ">.");
        flag = false;
      }

      // Reached with flag still true only when no exception was caught, because every failed write
      // has already returned.
      if (flag)
      {
        string text3 = "unattended configuration file created: <" + cfgFile + ">";
        Logger.Instance.LogTraceMessage(text3);
        Console.WriteLine(text3);
      }

      return flag;
    }

    /// <summary>
    /// The order matters: inactive-installation state is fetched for all products first, then flags
    /// are set per product. Messages are built last because SetUiProdSetMessages reads
    /// IsDifferentCreationTimestampInstalled, IsOnMediaDvd and the other flags. Any exception
    /// counts one error and returns false.
    /// </summary>
    internal virtual bool SetCompatibilityFlags()
    {
      try
      {
        MarkIsInActiveInformation();
        foreach (KeyValuePair<Guid, DsProduct> item in InstallSession.DsReleaseDvd.DsProductSetupsOnDvd)
        {
          Logger.Instance.LogTraceMessage($"--- Key: {item.Key}, name: {item.Value.SetupInfoXml.DisplayName}");
          item.Value.SetPreconditionFlags();
          Logger.Instance.LogTraceMessage($"Check IsInactiveInstallation: {item.Key}");
          Logger.Instance.LogTraceMessage("IsInactiveInstallation: {0}", item.Value.IsInactiveInstallation);
          Logger.Instance.LogTraceMessage($"Check IsDifferentCreationTimestampInstalled SetupInfoXml.MainProductCode: <{item.Value.SetupInfoXml.MainProductCode}>");
          // The timestamp and install-path checks run only for products present on the media; the
          // other products keep their previous values for these two flags.
          if (item.Value.IsOnMediaDvd)
          {
            item.Value.IsDifferentCreationTimestampInstalled = CheckDifferentCreationTimeStamps(item.Value);
            item.Value.UseUnchangedInstallPath = CheckUnchangedInstallPath(item.Value);
          }
        }

        SetUiProdSetMessages();
      }
      catch (KeyNotFoundException ex)
      {
        Console.WriteLine("Error applying compatibility flags! Reason: " + ex.Message);
        Logger.Instance.LogErrorMessage("Error applying compatibility flags! Reason: " + ex.Message);
        Logger.Instance.LogErrorMessage("Trace: " + ex.StackTrace);
        Logger.Instance.LogErrorMessage("Maybe inconsistent data in <DsReleaseDvd.MsiSetups> on DVDInfo.xml and existing msi setups on dvd.");
        DsErrorState.IncrementErrorCount();
        return false;
      }
      catch (Exception ex2)
      {
        Console.WriteLine("Error applying compatibility flags! Reason: " + ex2.Message);
        Logger.Instance.LogErrorMessage("Error applying compatibility flags! Reason: " + ex2.Message);
        Logger.Instance.LogErrorMessage("Trace: " + ex2.StackTrace);
        DsErrorState.IncrementErrorCount();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Creates the adapter type inside a separate AppDomain and asks it, product by product,
    /// whether each product is in an inactive installation set. A failure is logged as a warning
    /// and swallowed, so the caller continues. Products not reached keep whatever
    /// IsInactiveInstallation value they had.
    /// </summary>
    private void MarkIsInActiveInformation()
    {
      string logMessageFromAppDomain = "Init";
      // The domain is always unloaded below, on success and failure alike, so the loaded adapter
      // assembly does not stay in the process.
      AppDomain appDomain = AppDomain.CreateDomain("MasterSetupChildDomain");
      string domainName = "torneTec.SetupGen.MasterSetup.SessionManagerAdapter";
      try
      {
        IInstallationSetConnector installSetConnector = (IInstallationSetConnector)appDomain.CreateInstanceAndUnwrap(domainName, "torneTec.SetupGen.MasterSetup.SessionManagerAdapter.InstallationSetConnector");
        // LogMessage is read after each call, so the final trace shows the adapter's last message.
        // It shows "Init" if the adapter could not be created.
        logMessageFromAppDomain = installSetConnector.LogMessage;
        foreach (KeyValuePair<Guid, DsProduct> item in InstallSession.DsReleaseDvd.DsProductSetupsOnDvd)
        {
          // Reset before the query so that, if the call throws, this product stays false rather
          // than keeping a stale true.
          item.Value.IsInactiveInstallation = false;
          item.Value.IsInactiveInstallation = installSetConnector.IsInActiveInstallationSet(item.Key);
          logMessageFromAppDomain = installSetConnector.LogMessage;
          Logger.Instance.LogTraceMessage($"logMessageFromAppDomain: {item.Key} - {item.Value.SetupInfoXml.DisplayName}: {logMessageFromAppDomain}");
        }

        logMessageFromAppDomain = installSetConnector.LogMessage;
      }
      catch (Exception ex)
      {
        Logger.Instance.LogTraceMessage("Could not initialize SessionManagerAdapter! Reason: " + ex.Message);
        if (ex.InnerException != null)
        {
          Logger.Instance.LogTraceMessage("Reason: " + ex.InnerException.Message);
        }

        Logger.Instance.LogWarningMessage("Maybe torneTec Installation Manager is not installed but will be installed by BootStrapper.");
      }

      try
      {
        // Errors from unloading are ignored so that they cannot replace the result of the queries
        // above.
        AppDomain.Unload(appDomain);
      }
      catch (Exception)
      {
      }

      Logger.Instance.LogTraceMessage("logMessageFromAppDomain: " + logMessageFromAppDomain);
    }
    
    /// <summary>
    /// Returns true if any installed ARP entry for the product has a non-empty CreationTimestamp
    /// that differs from the one in the first MSI file on the media. Missing registry keys are
    /// skipped, and entries without a timestamp are only logged.
    /// </summary>
    private bool CheckDifferentCreationTimeStamps(DsProduct prod)
    {
      bool flag = false;
      Logger.Instance.LogTraceMessage("CreationTimestamp from MSI file on media is: <" + prod.FirstMsiFile.CreationTimestamp + ">");
      char[] array;
      // Multi-instance products are probed with fifteen variants of the product code, last digit 1
      // to F. Other products are probed with the code unchanged, since replacing 0 with 0 changes
      // nothing.
      if (prod.IsMultiinstance)
      {
        array = new char[15]
        {
          '1',
          '2',
          '3',
          '4',
          '5',
          '6',
          '7',
          '8',
          '9',
          'A',
          'B',
          'C',
          'D',
          'E',
          'F'
        };
      }
      else
      {
        array = new char[1]
        {
          '0'
        };
      }

      foreach (char value in array)
      {
        // Example: for {12345678-ABCD-EF01-2345-6789ABCDEF00} and value 'A', the text becomes
        // {12345678-ABCD-EF01-2345-6789ABCDEF0A}. ToUpper makes the braced form uniform before the
        // match. A code whose last digit is not 0 has no "0}" to replace, so every variant equals
        // the original.
        Guid product = new Guid(prod.SetupInfoXml.MainProductCode.ToString("B").ToUpper().Replace("0}", value + "}"));
        ArpMainEntry arpMainEntry = new ArpMainEntry(product.ToString("B").ToUpper());
        if (!arpMainEntry.RegKeyExists)
        {
          continue;
        }

        if (!string.IsNullOrEmpty(arpMainEntry.CreationTimestamp))
        {
          Logger.Instance.LogTraceMessage("CreationTimestamp from ARP is: <" + arpMainEntry.CreationTimestamp + ">");
          // An ordinal, case-sensitive comparison, so any textual difference in the stored
          // timestamp counts as a different build.
          if (!prod.FirstMsiFile.CreationTimestamp.Equals(arpMainEntry.CreationTimestamp))
          {
            Logger.Instance.LogWarningMessage("Setup: <" + arpMainEntry.RegistryKeyName + "> installed at <" + arpMainEntry.InstallLocation + "> with CreationTimestamp: <" + arpMainEntry.CreationTimestamp + "> differs from current msi file: <" + prod.FirstMsiFile.MsiFileName + "> with CreationTimestamp <" + prod.FirstMsiFile.CreationTimestamp + "> of this Release DVD.");
            flag = true;
          }
        }
        else
        {
          Logger.Instance.LogTraceMessage("Setup: " + arpMainEntry.RegistryKeyName + " (installed at <" + arpMainEntry.InstallLocation + ">) has no CreationTimestamp value (maybe older version).");
        }
      }

      return flag;
    }

    /// <summary>
    /// For each product set it clears the old texts, then checks each feature of the first instance
    /// against its product on the DVD. Lock texts come from OS incompatibility, a missing setup and
    /// a different MSI timestamp; warning texts come from OS warnings and 8.3 naming. The Contains
    /// checks keep a message from being added twice when several features trigger it. A feature
    /// whose product code is unknown throws KeyNotFoundException.
    /// </summary>
    public void SetUiProdSetMessages()
    {
      foreach (DsProductSet item in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
      {
        item.UiProdSetLockMessage = string.Empty;
        item.UiProdSetLockMessageDetails = string.Empty;
        item.UiProdSetWarnMessage = string.Empty;
        item.UiProdSetWarnMessageDetails = string.Empty;
        item.NotOnMedia = false;
        foreach (DsProductFeature prodFeature in item.DsProductSetInstances[0].DsProductFeatures)
        {
          Guid key = prodFeature.MainProductCode;
          Logger.Instance.LogTraceMessage($"MainProductCode: <{key}>");
          if (!InstallSession.DsReleaseDvd.DsProductSetupsOnDvd.ContainsKey(key))
          {
            throw new KeyNotFoundException($"MAINPRODUCTCODE not found in DsProductSetupsOnDvd (SetupInfo or msi): {key}");
          }

          if (!InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].IsOsCompatible)
          {
            // This assignment replaces the whole lock text, while the details are appended. The
            // continue below skips every other check for this feature.
            if (!item.UiProdSetLockMessage.Contains(Base.Properties.Resources.SetUiProdSetMessages_Unsupported_operating_system_or_service_pack_))
            {
              item.UiProdSetLockMessage = Base.Properties.Resources.SetUiProdSetMessages_Unsupported_operating_system_or_service_pack_;
              item.UiProdSetLockMessageDetails = MergeProductSetMessageDetails(item.UiProdSetLockMessageDetails, "[b]" + Base.Properties.Resources.SetUiProdSetMessages_Unsupported_operating_system_or_service_pack_ + "[/b]" + Environment.NewLine + string.Format(Base.Properties.Resources.SetUiProdSetMessages_Unsupported_operating_system_or_service_pack_Details, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()));
            }

            continue;
          }

          // No continue here, so a product missing from the media still goes through the
          // timestamp, OS-warning and 8.3 checks.
          if (!InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].IsOnMediaDvd)
          {
            Logger.Instance.LogTraceMessage("A Setup that is required for " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower() + ": " + item.UiName + " does not exist: " + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].SetupInfoXml.DisplayName);
            if (!item.UiProdSetLockMessage.Contains(Base.Properties.Resources.SetUiProdSetMessages_Setup_cannot_be_found_on_media_))
            {
              item.UiProdSetLockMessage = MergeProductSetMessage(item.UiProdSetLockMessage, Base.Properties.Resources.SetUiProdSetMessages_Setup_cannot_be_found_on_media_);
              // NotOnMedia is set only when this lock text is first added to the set; it was reset
              // to false at the start of the set.
              item.NotOnMedia = true;
              item.UiProdSetLockMessageDetails = MergeProductSetMessageDetails(item.UiProdSetLockMessageDetails, "[b]" + Base.Properties.Resources.SetUiProdSetMessages_Setup_cannot_be_found_on_media_ + "[/b]" + Environment.NewLine + string.Format(Base.Properties.Resources.SetUiProdSetMessages_Setup_cannot_be_found_on_media_Details, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower(), InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()));
            }
          }

          // Only MSI-kind setups are checked, using the flag that CheckDifferentCreationTimeStamps
          // set in SetCompatibilityFlags.
          if (SetupKindEnum.MSI == InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].SetupInfoXml.SetupKind && InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].IsDifferentCreationTimestampInstalled && !item.UiProdSetLockMessage.Contains(string.Format(Base.Properties.Resources.SetUiProdSetMessages_Different_CreationTimestamp, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower())))
          {
            item.UiProdSetLockMessage = MergeProductSetMessage(item.UiProdSetLockMessage, string.Format(Base.Properties.Resources.SetUiProdSetMessages_Different_CreationTimestamp, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()));
            item.UiProdSetLockMessageDetails = MergeProductSetMessageDetails(item.UiProdSetLockMessageDetails, "[b]" + string.Format(Base.Properties.Resources.SetUiProdSetMessages_Different_CreationTimestamp, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular) + "[/b]" + Environment.NewLine + string.Format(Base.Properties.Resources.SetUiProdSetMessages_Different_CreationTimestamp_Details, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()));
          }

          if (InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].OsWarn && !item.UiProdSetWarnMessage.Contains(Base.Properties.Resources.SetUiProdSetMessages_Operating_system_or_service_pack_officially_not_supported))
          {
            item.UiProdSetWarnMessage = MergeProductSetMessage(item.UiProdSetWarnMessage, Base.Properties.Resources.SetUiProdSetMessages_Operating_system_or_service_pack_officially_not_supported);
            item.UiProdSetWarnMessageDetails = MergeProductSetMessageDetails(item.UiProdSetWarnMessageDetails, "[b]" + Base.Properties.Resources.SetUiProdSetMessages_Operating_system_or_service_pack_officially_not_supported + "[/b]" + Environment.NewLine + string.Format(Base.Properties.Resources.SetUiProdSetMessages_Operating_system_or_service_pack_officially_not_supported_Details, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()));
          }

          bool flag = !DsTargetSystemInformations.Instance.SystemPartition8Dot3NamingEnabled;
          Logger.Instance.LogInfoMessage($"DsTargetSystemInformations.Instance.SystemPartition8Dot3NamingEnabled: {DsTargetSystemInformations.Instance.SystemPartition8Dot3NamingEnabled}");
          // A feature with its own install location is judged by that location's 8.3 setting;
          // otherwise the target partition's setting decides. A true flag means 8.3 naming is
          // disabled there.
          if (!string.IsNullOrEmpty(prodFeature.InstallLocation))
          {
            flag = !prodFeature.InstallLocation8Dot3NamingEnabled;
            Logger.Instance.LogInfoMessage($"cProdFeature.InstallLocation8Dot3NamingEnabled: {prodFeature.InstallLocation8Dot3NamingEnabled}");
          }
          else
          {
            flag = !DsTargetSystemInformations.Instance.TargetPartition8Dot3NamingEnabled;
            Logger.Instance.LogInfoMessage($"DsTargetSystemInformations.Instance.TargetPartition8Dot3NamingEnabled: {DsTargetSystemInformations.Instance.TargetPartition8Dot3NamingEnabled}");
          }

          // Warns only when the product needs 8.3 names and the relevant drive has them disabled.
          if (InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[key].Is8Dot3NamingRequired && flag && !item.UiProdSetWarnMessage.Contains(Base.Properties.Resources.SetUiProdSetMessages__8_3_name_creation_disabled_for_system_or_target_drive_))
          {
            item.UiProdSetWarnMessage = MergeProductSetMessage(item.UiProdSetWarnMessage, Base.Properties.Resources.SetUiProdSetMessages__8_3_name_creation_disabled_for_system_or_target_drive_);
            item.UiProdSetWarnMessageDetails = MergeProductSetMessageDetails(item.UiProdSetWarnMessageDetails, "[b]" + Base.Properties.Resources.SetUiProdSetMessages__8_3_name_creation_disabled_for_system_or_target_drive_ + "[/b]" + Environment.NewLine + Base.Properties.Resources.SetUiProdSetMessages__8_3_name_creation_disabled_for_system_or_target_drive_Details);
          }
        }

        Logger.Instance.LogTraceMessage("UniqueProductSetName: " + item.UniqueProductSetName + ", LockMessage: " + item.UiProdSetLockMessage + ", WarnMessage: " + item.UiProdSetWarnMessage);
      }
    }

    /// <summary>
    /// Separates detail blocks with a blank line. For example, existing "A" plus "B" gives "A", two
    /// newlines, then "B". An empty or null existing value returns just "B".
    /// </summary>
    private string MergeProductSetMessageDetails(string existingMessage, string additionalMessage)
    {
      if (!string.IsNullOrEmpty(existingMessage))
      {
        existingMessage = existingMessage + Environment.NewLine + Environment.NewLine;
      }

      return existingMessage + additionalMessage;
    }

    /// <summary>
    /// Like MergeProductSetMessageDetails but with a single newline, so each short message sits on
    /// its own line.
    /// </summary>
    private string MergeProductSetMessage(string existingMessage, string additionalMessage)
    {
      if (!string.IsNullOrEmpty(existingMessage))
      {
        existingMessage += Environment.NewLine;
      }

      return existingMessage + additionalMessage;
    }

    /// <summary>
    /// SessionState is always set to CancelledUser. The aborted flag is raised to 1 only if it is
    /// still below 1 and the install session exists and is ready.
    /// </summary>
    public void AbortInstall()
    {
      Logger.Instance.LogInfoMessage("AbortInstall was called.");
      SessionState = InstallStateEnum.CancelledUser;
      if (GetAbortedFlag() < 1 && InstallSession != null && InstallSession.Ready)
      {
        SetAbortedFlag(1);
      }
    }

    /// <summary>
    /// Prepares the bootstrapper for Install or Modify, then serializes the session, runs
    /// TestPerformBootStrapper, refreshes the selection and serializes again. Serialization is
    /// skipped for Repair, Uninstall and config-only runs. Failures before the bootstrapper end
    /// with Failure, and those after it end with Error. Returns true only after raising Success.
    /// </summary>
    public bool TestInstall(InstallStateEnum state)
    {
      Logger.Instance.LogTraceMessage(Base.Properties.Resources.MasterSetupSession_DoInstall_Preparing_installations___);
      Logger.Instance.LogTraceMessage("MsInstallState is: " + state);
      Console.WriteLine(Base.Properties.Resources.MasterSetupSession_DoInstall_Preparing_installations___);
      RaiseInstallationStepChangedBase(new ValueEventArgs(Base.Properties.Resources.MasterSetupSession_DoInstall_Preparing_installations___));
      RaiseInstallationSequenceDisableAbort(new ValueEventArgs(true));
      try
      {
        // State is set on Instance, not on this object, before any step runs.
        Instance.SessionState = state;
        if (state == InstallStateEnum.Install || InstallStateEnum.Modify == state)
        {
          if (!PrepareBootStrapperInstallModify())
          {
            Logger.Instance.LogErrorMessage("Error preparing BootStrapper.");
            RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
            return false;
          }
        }

        // The && chain means SerializeInstallSession is called only when none of the skip
        // conditions hold.
        if (InstallStateEnum.Repair != state && InstallStateEnum.Uninstall != state && !MsCmdLineStates.Configonly && !SerializeInstallSession())
        {
          Logger.Instance.LogErrorMessage("Error serializing installsession! torneTec Setup aborts.");
          RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
          return false;
        }

        RaiseInstallationStepChangedBase(new ValueEventArgs(Base.Properties.Resources.Running_preinstallations));
        Console.WriteLine(Base.Properties.Resources.Running_preinstallations);
        string text = Base.Properties.Resources.Statustext_Running_installations;
        RaiseInstallationStepChangedBase(new ValueEventArgs(text));
        Console.WriteLine(text);
        TestPerformBootStrapper();
        if (InstallStateEnum.Repair != state && InstallStateEnum.Uninstall != state && !MsCmdLineStates.Configonly)
        {
          RefreshSelectionStateAfterInstall();
          if (!SerializeInstallSession())
          {
            Logger.Instance.LogErrorMessage("Error serializing installsession! torneTec Setup aborts.");
            RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Error));
            DsErrorState.IncrementErrorCount();
            return false;
          }
        }

        // If AbortInstall ran meanwhile, the aborted event is raised; the code then still goes on
        // to the Success event below.
        if (SessionState == InstallStateEnum.CancelledUser)
        {
          RaiseInstallationSequenceAborted();
        }
      }
      catch (Exception ex)
      {
        Logger.Instance.LogErrorMessage("Error calling installations! Reason: " + ex.Message);
        Logger.Instance.LogErrorMessage("{0}", ex.StackTrace);
        DsErrorState.IncrementErrorCount();
        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Error));
        return false;
      }

      Console.WriteLine(Base.Properties.Resources.Installation_ended);
      RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Success));
      return true;
    }
  }
}
