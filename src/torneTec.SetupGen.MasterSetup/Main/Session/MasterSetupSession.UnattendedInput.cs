/*
 * Reads an unattended-setup INI file into the install session, then applies the product-set
 * choices it recorded to the product-set definitions. ReadMasterSetupUnattendedIniFile checks that
 * the file exists, is UTF-8 and carries this DVD's DVDId. It logs the raw content, stores the
 * target directories and two global flags, and fills SelectionFromUnattendedFile keyed by unique
 * product-set name. SelectProductsByUnattendedData walks that dictionary and sets the selection
 * and UiActionState of each matching set's first instance, so it only sees entries written by an
 * earlier read. Failures are counted and logged through DsErrorState and Logger; in unattended
 * runs most of them make the read return false, while interactive runs show a dialog and carry on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Windows;
using torneTec.SetupGen.MasterSetup.Core;
using System.Linq;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Base.Services;
using torneTec.SetupGen.MasterSetup.Helper.IniFile;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Exceptions;
using torneTec.SetupGen.MasterSetup.Helper.Path;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// Returns false when the file can't be used; the missing-file, encoding and DVDId checks
        /// fail in every mode. Selection problems fail only when MsCmdLineStates.Unattended is set;
        /// otherwise a warning is shown and the result is true. Target directory and flag values
        /// stored before a later early return stay in the session.
        /// </summary>
        internal bool ReadMasterSetupUnattendedIniFile(string cfgFile)
        {
            // Only the catch blocks clear this; every other failure returns directly, so falling
            // off the end of the try means success.
            bool retVal = true;

            // A missing file is counted and logged but, unlike the later failures, not added to
            // the DsErrorState message list.
            if (!File.Exists(cfgFile))
            {
                DsErrorState.IncrementErrorCount();
                Logger.Instance.LogErrorMessage("torneTec Setup configuration INI-file not found: <" + cfgFile + ">");
                return false;
            }

            // Equals on UTF8Encoding also compares whether a byte order mark is emitted, so the
            // check passes only for an encoding equal to Encoding.UTF8, which matches the "UTF-8
            // BOM" wording of the error.
            System.Text.Encoding eEncoding = Encodings.GetEncoding(cfgFile);
            if (!Equals(eEncoding, System.Text.Encoding.UTF8))
            {
                DsErrorState.IncrementErrorCount();
                string strErrMsg = $"Wrong encoding of configuration file <{cfgFile}>: \"{eEncoding}\". Recommended encoding is \"UTF-8 BOM\"";
                Logger.Instance.LogErrorMessage(strErrMsg);
                DsErrorState.AddMessage(strErrMsg);
                return false;
            }

            try
            {
                // dump the ini file content to log files
                StringBuilder sbIniFileContent = new StringBuilder();

                // This read exists only to copy the file into the log; every value below is read
                // again by path through IniFile.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(cfgFile))
                {
                    // The leading empty line starts the dumped content on its own line, after the
                    // log prefix of the entry.
                    sbIniFileContent.AppendLine();
                    string strLine;
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        sbIniFileContent.AppendLine(strLine);
                    }
                }

                string strIniFileContent = sbIniFileContent.ToString();
                Logger.Instance.LogInfoMessage(@"--- start content of ini file <" + cfgFile + @"> ---");
                Logger.Instance.LogInfoMessage(strIniFileContent);
                Logger.Instance.LogInfoMessage(@"--- end content of ini file <" + cfgFile + @"> ---");

                string strDvdId = string.Empty;
                try
                {
                    // A failed DVDId read ends the whole read with false, in interactive mode as
                    // well.
                    strDvdId = IniFile.IniReadValue(cfgFile, "general", "DVDId");
                }
                catch (Exception ex)
                {
                    DsErrorState.IncrementErrorCount();
                    string strErrMsg = "Could not read DVDId from configuration file <" + cfgFile + ">. Reason: " + ex.Message;
                    Logger.Instance.LogErrorMessage(strErrMsg);
                    DsErrorState.AddMessage(strErrMsg);
                    return false;
                }

                // The string comparison is ordinal and case-sensitive, so a DVDId differing only
                // in letter case is rejected.
                if (InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId != strDvdId)
                {
                    DsErrorState.IncrementErrorCount();
                    string strErrMsg = "Incorrect DVDId for using configuration file <" + cfgFile + ">";
                    Logger.Instance.LogErrorMessage(strErrMsg);
                    DsErrorState.AddMessage(strErrMsg);
                    return false;
                }

                // The target directory is taken from the file only for Configonly or fresh
                // installs; Modify, Repair and the other states keep the directory already held in
                // the session.
                if (MsCmdLineStates.Configonly || Instance.SessionState == InstallStateEnum.Install)
                {
                    // check if all releases of the dvd do not allow target dir to be changed
                    if (InstallSession.DsReleaseDvd.DsProductSetupsOnDvd.All(
                            z => !string.IsNullOrEmpty(z.Value.SetupInfoXml.DefaultTargetBaseDir)))
                    {
                        // This is only a warning: TargetDirectory is still read and stored below.
                        // All is true on an empty collection, so a DVD with no setups also logs
                        // it.
                        Logger.Instance.LogWarningMessage("Ignoring TargetDirectory from configuration file because all Setups have unchangeable target directories!");
                    }

                    // The other-architecture directory is derived by swapping the Program Files
                    // prefix. For example, if ProgramFilesFolderPath64 is C:\Program Files and the
                    // value is C:\Program Files\App, X86 becomes the X86 folder plus \App. The
                    // 64-bit folder is tested first, so a value that matches both takes that
                    // branch.
                    string strTargetDir = IniFile.IniReadValue(cfgFile, "general", "TargetDirectory");
                    if (PathParse.IsPartOfPath(DsTargetSystemInformations.Instance.ProgramFilesFolderPath64, strTargetDir))
                    {
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = strTargetDir;
                        // Regex.Escape is needed because folder paths hold backslashes and can
                        // hold parentheses, which are pattern syntax. Regex.Replace swaps every
                        // case-insensitive occurrence, not just the leading one.
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 = Regex.Replace(strTargetDir, Regex.Escape(DsTargetSystemInformations.Instance.ProgramFilesFolderPath64), DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86, RegexOptions.IgnoreCase);
                    }
                    else if (PathParse.IsPartOfPath(DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86, strTargetDir))
                    {
                        // This is the mirror case: an X86 value produces the 64-bit path by
                        // replacing the X86 folder prefix.
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = Regex.Replace(strTargetDir, Regex.Escape(DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86), DsTargetSystemInformations.Instance.ProgramFilesFolderPath64, RegexOptions.IgnoreCase);
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 = strTargetDir;
                    }
                    else
                    {
                        // A directory outside both Program Files folders is used unchanged for
                        // both architectures.
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = strTargetDir;
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 = strTargetDir;
                    }
                }
                else
                {
                    Logger.Instance.LogInfoMessage("Ignoring TargetDirectory from configuration file in Maintenance mode. Using session data instead.");
                }

                string runInstallmanager = IniFile.IniReadValue(cfgFile, "general", "RunInstallationManager");

                // The flag is reset first so only a value of TRUE, in any letter case, turns it
                // on; empty, "1" or "yes" all leave it false.
                InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager = false;

                if (runInstallmanager.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                {
                    InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager = true;
                }

                // This follows the same rule as RunInstallationManager: it is reset to false and
                // set only for a case-insensitive TRUE.
                var strShutDownAfterSetupFinished = IniFile.IniReadValue(cfgFile, "general", "ShutDownAfterSetupFinished");
                InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = false;
                if (strShutDownAfterSetupFinished.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Instance.LogInfoMessage("Recorded data found: ShutDownAfterSetupFinished={0}", strShutDownAfterSetupFinished);
                    InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = true;
                }

                // read product set selection
                List<string> productSetsKeys = IniFile.GetKeys(cfgFile, "productset_selection").ToList();
                // The file must list exactly as many keys as the DVD defines product sets; for
                // example, 3 keys against 4 definitions is rejected. In interactive mode this
                // returns true before anything is written to SelectionFromUnattendedFile, so the
                // whole selection is ignored.
                if (productSetsKeys.Count != InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.Count)
                {
                    if (MsCmdLineStates.Unattended)
                    {
                        DsErrorState.IncrementErrorCount();
                        string strErrMsg = string.Format(Base.Properties.Resources.Invalid_number_of_Product_Sets_in_configuration_file___0, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower(), cfgFile);
                        Logger.Instance.LogErrorMessage(strErrMsg);
                        DsErrorState.AddMessage(strErrMsg);
                        return false;
                    }
                    else
                    {
                        string msg = string.Format(Base.Properties.Resources.MasterSetupSession_ReadMasterSetupUnattendedIniFile_IngoreSelection, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower(), cfgFile, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower());
                        Logger.Instance.LogWarningMessage(msg);
                        // The dialog is marshalled through DsUiDispatcher and skipped when no
                        // application is hosting UI, so headless runs only log the warning.
                        if (DsUiDispatcher.HasApplication)
                        {
                            DsUiDispatcher.Invoke(delegate ()
                            {
                                return DsModernDialog.ShowMessage(msg, InstallSession.InstallSessionFinalLogDir, Base.Properties.Resources.torneTec_Setup, MessageBoxButton.OK);
                            });
                        }
                    }
                    return true;
                }

                // These accumulators drive the final outcome. Unknown names are reported first,
                // then rejected selections, then the case where nothing was selected.
                bool isAtLeastOneReleaseSelected = false;
                List<string> selectionNotAccepted = new List<string>();
                List<string> notFoundInSetup = new List<string>();

                // Each key is matched against every definition by exact, case-sensitive name.
                foreach (string productSetKey in productSetsKeys)
                {
                    // read value from ini file
                    string strValue = IniFile.IniReadValue(cfgFile, "productset_selection", productSetKey);

                    bool bPfdIsPartOfDsRelease = false;
                    foreach (DsProductSet dsp in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                    {
                        //find corresponding dspPfd by checking the name
                        if (dsp.UniqueProductSetName.Equals(productSetKey))
                        {
                            // Only a case-insensitive TRUE selects; any other value, including
                            // empty, is treated as a deselection request.
                            bool isPfdSelectedFromUnattendedData = strValue.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
                            bPfdIsPartOfDsRelease = true;
                            // Only instance [0] is read or changed, both here and in
                            // SelectProductsByUnattendedData. A set with no instances throws, and
                            // one of the catch blocks below then decides the result.
                            Logger.Instance.LogTraceMessage($"{dsp.UniqueProductSetName} (unique name): {dsp.DsProductSetInstances[0].SelectionState}");
                            if (isPfdSelectedFromUnattendedData)
                            {
                                // A locked set, one with a non-empty UiProdSetLockMessage, can't
                                // be newly selected. The request is also refused on Repair when
                                // the set is already selected. A refused set gets no dictionary
                                // entry.
                                if (!string.IsNullOrEmpty(dsp.UiProdSetLockMessage))
                                {
                                    // check if this can be selected
                                    if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.NotInstalledAndNotSelected
                                        || (MsCmdLineStates.Repair
                                            && dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.SelectedForInstallation))
                                    {
                                        selectionNotAccepted.Add($"'{dsp.UiName}', reason: {dsp.UiProdSetLockMessage}");
                                        Logger.Instance.LogWarningMessage("Could not select " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower() + ": '" + dsp.UiName + "'!");
                                        Logger.Instance.LogWarningMessage($"'{dsp.UiName}', reason: {dsp.UiProdSetLockMessage}");
                                        Logger.Instance.LogWarningMessage($"'{dsp.UiName}', reason details: {dsp.UiProdSetLockMessageDetails}");
                                        // The continue moves to the next definition, not the next
                                        // key; bPfdIsPartOfDsRelease is already true, so the key
                                        // is not also reported as unknown.
                                        continue;
                                    }
                                }
                                // Locked sets in any other state fall through and are recorded as
                                // selected.
                                SelectionFromUnattendedFile[productSetKey] = true;
                                isAtLeastOneReleaseSelected = true;
                            }
                            else
                            {
                                // If locked: Uninstall not supported without active msi on target system!
                                if (!string.IsNullOrEmpty(dsp.UiProdSetLockMessage)
                                    && dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.SelectedForInstallation
                                    && MsCmdLineStates.Unattended
                                    && MsCmdLineStates.Modify)
                                {
                                    // Deselecting a locked set that is currently selected is
                                    // refused only in unattended Modify runs. In every other case
                                    // the deselection is recorded below.
                                    selectionNotAccepted.Add($"'{dsp.UiName}', reason: {dsp.UiProdSetLockMessage}");
                                    Logger.Instance.LogErrorMessage("Could not deselect " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower() + ": '" + dsp.UiName + "'!");
                                    Logger.Instance.LogErrorMessage($"'{dsp.UiName}', reason: {dsp.UiProdSetLockMessage}");
                                    Logger.Instance.LogErrorMessage($"'{dsp.UiName}', reason details: {dsp.UiProdSetLockMessageDetails}");
                                }
                                else
                                {
                                    SelectionFromUnattendedFile[productSetKey] = false;
                                }
                            }
                        }
                    }
                    // When no definition carried the key's name, the key is unknown to this setup.
                    if (!bPfdIsPartOfDsRelease)
                    {
                        notFoundInSetup.Add(productSetKey);
                        Logger.Instance.LogWarningMessage(@"Not found in this setup: '" + productSetKey + @"'");

                        // Unattended runs stop on the first unknown key. Interactive runs log it
                        // and keep going, so every unknown key is collected for one dialog.
                        if (MsCmdLineStates.Unattended)
                        {
                            string strErrMsg = string.Format(Base.Properties.Resources.Unknown_Product_Set___0___found_in_configuration_file___1, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower(), productSetKey, cfgFile);
                            DsErrorState.IncrementErrorCount();
                            Logger.Instance.LogErrorMessage(strErrMsg);
                            DsErrorState.AddMessage(strErrMsg);
                            return false;
                        }
                        else
                        {
                            string strWarning = string.Format(Base.Properties.Resources.Invalid_Product_Set___0___found_in_configuration_file___1____Ignoring_selection, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower(), productSetKey, cfgFile);
                            Logger.Instance.LogWarningMessage(strWarning);
                        }
                    }
                }

                if (notFoundInSetup.Any())
                {
                    StringBuilder sb1 = new StringBuilder();
                    foreach (string str in notFoundInSetup)
                    {
                        sb1.AppendLine(str ?? "");
                    }

                    // The collected names, one per line, fill the third placeholder of the
                    // resource message.
                    string strMsg = string.Format(Base.Properties.Resources.MasterSetupSession_ReadMasterSetupUnattendedIniFile_, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower(), cfgFile, sb1, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower());
                    StringBuilder sb2 = new StringBuilder();
                    sb2.AppendLine(strMsg);

                    if (!MsCmdLineStates.Unattended)
                    {
                        Logger.Instance.LogWarningMessage(strMsg);
                        if (DsUiDispatcher.HasApplication)
                        {
                            DsUiDispatcher.Invoke(delegate ()
                            {
                                return DsModernDialog.ShowMessage(sb2.ToString(), InstallSession.InstallSessionFinalLogDir, Base.Properties.Resources.torneTec_Setup, MessageBoxButton.OK);
                            });
                        }
                        // Interactive mode still succeeds here. Entries already written to
                        // SelectionFromUnattendedFile for the known keys stay in place.
                        return true;
                    }
                    else
                    {
                        Logger.Instance.LogErrorMessage(strMsg);
                        return false;
                    }
                }
                else if (selectionNotAccepted.Any())
                {
                    StringBuilder sb1 = new StringBuilder();
                    foreach (string str in selectionNotAccepted)
                    {
                        sb1.AppendLine(str ?? "");
                    }

                    // Each entry of selectionNotAccepted already holds the set's UI name and its
                    // lock reason, one per line.
                    string strMsg = $"The following {InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower()} "
                        + $"of configuration file: <{cfgFile}> could not be selected:" + '\n' + sb1 + "\n\n"
                        + $"Ignoring the {InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()} selection. See log files for more details.";
                    StringBuilder sb2 = new StringBuilder();
                    sb2.AppendLine(strMsg);

                    if (!MsCmdLineStates.Unattended)
                    {
                        Logger.Instance.LogWarningMessage(strMsg);
                        if (DsUiDispatcher.HasApplication)
                        {
                            DsUiDispatcher.Invoke(delegate ()
                            {
                                return DsModernDialog.ShowMessage(sb2.ToString(), InstallSession.InstallSessionFinalLogDir, Base.Properties.Resources.torneTec_Setup, MessageBoxButton.OK);
                            });
                        }
                        // Interactive mode returns true even though some requests were refused;
                        // accepted entries remain recorded.
                        return true;
                    }
                    else
                    {
                        Logger.Instance.LogErrorMessage(strMsg);
                        return false;
                    }
                }
                else if (!isAtLeastOneReleaseSelected)
                {
                    if (MsCmdLineStates.Unattended)
                    {
                        // if no release are found
                        string strErrMsg = string.Format(Base.Properties.Resources.No_selected_Product_Set_found_in_configuration_file___0____At_least_one_Product_Set_must_be_selected__If_you_want_to_remove_all_Product_Sets__unistall_this_torneTec_Release_, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower(), cfgFile, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower());
                        DsErrorState.IncrementErrorCount();
                        Logger.Instance.LogErrorMessage(strErrMsg);
                        DsErrorState.AddMessage(strErrMsg);
                        return false;
                    }
                    else
                    {
                        // if no release are found
                        string msg = string.Format(Base.Properties.Resources.No_selected_Product_Set_found_in_configuration_file___0____Applying_default_values__If_you_want_to_remove_all_Product_Sets__unistall_this_torneTec_Release_, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower(), cfgFile, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower());
                        Logger.Instance.LogWarningMessage(msg);

                        if (DsUiDispatcher.HasApplication)
                        {
                            DsUiDispatcher.Invoke(delegate ()
                            {
                                // This overload takes no log directory, unlike the dialogs above.
                                // Afterwards control falls to the end and the method returns true.
                                return DsModernDialog.ShowMessage(msg, Base.Properties.Resources.torneTec_Setup, MessageBoxButton.OK, false);
                            });
                        }
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // ArgumentException is caught before the general Exception handler, so interactive
                // runs treat it as a soft failure. They show a warning and return true, while
                // unattended runs fail.
                if (MsCmdLineStates.Unattended)
                {
                    DsErrorState.IncrementErrorCount();
                    // The brackets hold the exception message, not the file path.
                    Logger.Instance.LogErrorMessage("Error reading configuration file <" + ex.Message + ">");
                    retVal = false;
                }
                else
                {
                    string msg = string.Format(Base.Properties.Resources.Error_reading_configuration_file___0____Applying_default_values, cfgFile);
                    Logger.Instance.LogWarningMessage(msg);
                    Logger.Instance.LogWarningMessage("Reason: " + ex.Message);
                    if (DsUiDispatcher.HasApplication)
                    {
                        DsUiDispatcher.Invoke(delegate ()
                        {
                            return DsModernDialog.ShowMessage(msg, Base.Properties.Resources.torneTec_Setup, MessageBoxButton.OK, false);
                        });
                    }
                    return true;
                }
            }
            catch (MsEntityValidationException ex)
            {
                // A validation failure ends the read with false in every mode.
                DsErrorState.IncrementErrorCount();
                Logger.Instance.LogErrorMessage("Could not validate entity: <" + ex.Message + ">");
                retVal = false;
            }
            catch (Exception ex)
            {
                // Any other exception also ends the read with false in every mode.
                DsErrorState.IncrementErrorCount();
                Logger.Instance.LogErrorMessage("Could not read torneTec Setup configuration INI-file: <" + ex.Message + ">");
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Applies SelectionFromUnattendedFile to the product-set definitions; Uninstall sessions
        /// skip it entirely. For each recorded name, locked sets only have an already-selected
        /// instance made read-only for uninstall. Unlocked sets take Install or NoChanges from the
        /// recorded value and have SetSelectionState run, then Modify and Repair adjust the
        /// resulting UiActionState.
        /// </summary>
        public void SelectProductsByUnattendedData(InstallStateEnum sessionState)
        {
            if (sessionState == InstallStateEnum.Uninstall)
            {
                Logger.Instance.LogTraceMessage(string.Format("Skip using unattended data for mode: {0}", sessionState));
            }
            else
            {
                Logger.Instance.LogTraceMessage(string.Format("InstallStateEnum State is: {0}", sessionState));

                // The outer loop walks the recorded names and the inner loop searches all
                // definitions, so the cost is entries times definitions. Names with no definition
                // are passed over silently.
                foreach (KeyValuePair<string, bool> kvp in SelectionFromUnattendedFile)
                {
                    foreach (DsProductSet dsp in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                    {
                        //find corresponding dspPfd by checking the name
                        if (dsp.UniqueProductSetName.Equals(kvp.Key))
                        {
                            // For locked sets the recorded value is ignored. A set that is
                            // selected for installation becomes read-only for uninstall, and any
                            // other state keeps its current action.
                            if (!string.IsNullOrEmpty(dsp.UiProdSetLockMessage))
                            {
                                // Check for Uninstall: Locked product set only valid if msi unique identifier product code still present on the target system
                                if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.SelectedForInstallation)
                                {
                                    dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Uninstall_Unavailable_Read_Only;
                                }
                                // Uninstall corner case: Nothing to do. Locked but uninstalled: Stay on "No changes".
                            }
                            else
                            {
                                // A recorded true maps to Install, and false maps to NoChanges.
                                dsp.DsProductSetInstances[0].UiActionState = kvp.Value ? InstallationActionStateEnum.Install : InstallationActionStateEnum.NoChanges;
                                Logger.Instance.LogInfoMessage(@"--- " + dsp.UniqueProductSetName + " ---");
                                Logger.Instance.LogInfoMessage(@"Update selection by unattended file for ProductSet: <" + dsp.UniqueProductSetName + ">");
                                // The instance is passed to its own method together with
                                // Configonly and with whether the session is Modify or Repair.
                                dsp.DsProductSetInstances[0].SetSelectionState(dsp.DsProductSetInstances[0], MsCmdLineStates.Configonly, sessionState == InstallStateEnum.Modify, sessionState == InstallStateEnum.Repair);

                                Logger.Instance.LogInfoMessage(@"Update UiActionState for dialog for ProductSet: <" + dsp.UniqueProductSetName + ">");
                                // The line labelled UiActionState actually logs SelectionState;
                                // the next line logs the real UiActionState.
                                Logger.Instance.LogInfoMessage($"UiActionState before: <{dsp.DsProductSetInstances[0].SelectionState}>");
                                Logger.Instance.LogInfoMessage($"dsp.DsProductSetInstances[0].UiActionState before: <{dsp.DsProductSetInstances[0].UiActionState}>");
                                // Only Modify and Repair have cases. Install and every other state
                                // keep the action set above and whatever SetSelectionState
                                // produced.
                                switch (sessionState)
                                {
                                    case InstallStateEnum.Modify:
                                        Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 1.");
                                        // In Modify, a set selected only through the file becomes
                                        // a read-only install, and an already selected set becomes
                                        // a read-only uninstall. Other states are left as they
                                        // are.
                                        if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.NotInstalledButSelectedViaUnattended)
                                        {
                                            Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 1.1");
                                            dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Install_Unavailable_Read_Only;
                                        }
                                        else if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.SelectedForInstallation)
                                        {
                                            Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 1.2");
                                            dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Uninstall_Unavailable_Read_Only;
                                        }
                                        break;
                                    case InstallStateEnum.Repair:
                                        Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 2");
                                        // In Repair, a set that is selected for installation is
                                        // reinstalled.
                                        if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.SelectedForInstallation)
                                        {
                                            Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 2.1");
                                            dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Reinstall;
                                        }
                                        else if (dsp.DsProductSetInstances[0].SelectionState == SelectionStateEnum.InstalledButNotSelected)
                                        {
                                            // An installed but unselected set is reinstalled only
                                            // in Configonly runs; otherwise it is set to
                                            // NoChanges.
                                            if (MsCmdLineStates.Configonly)
                                            {
                                                Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 2.2");
                                                dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Reinstall;
                                            }
                                            else
                                            {
                                                Logger.Instance.LogTraceMessage("SelectProductsByUnattendedData case: 2.3");
                                                dsp.DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.NoChanges;
                                            }

                                        }
                                        break;
                                }

                                Logger.Instance.LogInfoMessage($"UiActionState after: <{dsp.DsProductSetInstances[0].SelectionState}>");
                                Logger.Instance.LogInfoMessage($"dsp.DsProductSetInstances[0].UiActionState after: <{dsp.DsProductSetInstances[0].UiActionState}>");

                                Logger.Instance.LogInfoMessage(@"--------------------------------");
                            }
                        }
                    }
                }
            }
        }
    }
}
