/*
 * Starts a setup session and prepares the entities for it. MasterSetupMain picks the session mode
 * from the stored state, the command-line flags and the aborted-setup flag, then checks that the
 * command line fits that mode. It then runs either the first-run path or
 * MasterSetupMaintenanceRun, logs the summaries and merges Add/Remove Programs (ARP) registry data
 * into every product feature through UpdateEntitiesFromArpData. The methods share session state:
 * SessionState, MsCmdLineStates, InstallSession, BootStrapperArpEntries and
 * MediaRequiredForUninstallRelease. The mode must be settled before the command-line checks run,
 * and InstallSession.Ready is set only at the end of a run in which every step succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;
using torneTec.SetupGen.MasterSetup.Helper.Registry;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.Helpers.Repair;
using torneTec.SetupGen.MasterSetup.Base.LogSummary;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    /// <summary>
    /// Class for MasterSetupSession
    /// </summary>
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        #region public methods

        /// <summary>
        /// Runs the steps in a fixed order and returns false at the first step that fails, after
        /// logging that failure. A later step depends on the state an earlier one leaves: the mode
        /// decides which command-line rules apply, and the run paths change the selection that the
        /// ARP merge reads.
        /// </summary>
        public virtual bool MasterSetupMain()
        {

            // globale Var überall setzen, sonst überschreibt uninstall den default

            bool rslt = true;
            // UpdateEntitiesFromArpData can only raise this flag to true, so it is cleared here
            // first. Without this, a value from an earlier call would carry over.
            MediaRequiredForUninstallRelease = false;

            // Delete backup file
            if (File.Exists(BackupFolderFile))
            {
                // A read-only file makes File.Delete throw UnauthorizedAccessException, so its
                // attributes are set to Normal before the delete.
                File.SetAttributes(BackupFolderFile, FileAttributes.Normal);
                File.Delete(BackupFolderFile);
            }

            // The branches below treat the flag values this way: 1 means a user cancellation, 2
            // means an error cancellation and 0 means no aborted setup. Any other positive value
            // only marks StartupAbortedState and leaves the mode at Modify.
            int _abortedSetup = GetAbortedFlag();

            // The mode is overridden only when a state is already stored. Default stays as it is
            // and leads to the first-run path. The order of precedence is --repair, then
            // --uninstall, then the aborted flag, then Modify.
            if (SessionState != InstallStateEnum.Default)
            {
                if (MsCmdLineStates.Repair)
                {
                    Logger.Instance.LogTraceMessage("Override MsInstallState by cmdline arg --repair");
                    SessionState = InstallStateEnum.Repair;
                }
                else if (MsCmdLineStates.Uninstall)
                {
                    Logger.Instance.LogTraceMessage("Override MsInstallState by cmdline arg --uninstall");
                    SessionState = InstallStateEnum.Uninstall;
                }
                else
                {
                    Logger.Instance.LogTraceMessage("Override MsInstallState by default: InstallStateEnum.Modify");

                    SessionState = InstallStateEnum.Modify;

                    // For example, a flag of 2 sets StartupAbortedState to true and the mode to
                    // CancelledError. A flag of 3 sets StartupAbortedState to true and keeps
                    // Modify.
                    if (_abortedSetup > 0)
                    {
                        StartupAbortedState = true;
                        if (_abortedSetup == 1)
                        {
                            Logger.Instance.LogTraceMessage("Found AbortedSetup CanceledUser. So override MsInstallState by: InstallStateEnum.CanceledUser");
                            SessionState = InstallStateEnum.CancelledUser;
                        }
                        else if (_abortedSetup == 2)
                        {
                            Logger.Instance.LogTraceMessage("Found AbortedSetup CanceledError. So override MsInstallState by: InstallStateEnum.CanceledError");
                            SessionState = InstallStateEnum.CancelledError;
                        }
                    }
                    else
                    {
                        // Bootstrapper results are cleared only when no aborted setup is found.
                        // After an abort they are kept as they are.
                        ResetBootStrapperResult();
                    }
                }
            }

            // This check has to come after the mode is chosen, because its second switch tests the
            // final SessionState.
            rslt = BlockForbiddenCmdLineParams();
            if (!rslt)
            {
                Logger.Instance.LogErrorMessage(string.Format("Error in CommandLine for Mode: {0}", SessionState));
                return false;
            }

            // Default takes the first-run path. Every other state, including the two cancelled
            // states, goes through the maintenance run.
            if (SessionState == InstallStateEnum.Default)
            {
                // firstrun
                rslt = MasterSetupFirstRun();
                if (!rslt)
                {
                    Logger.Instance.LogErrorMessage("Error occured in MasterSetupFirstRun.");
                    return false;
                }
            }
            else
            {
                // repair, modify or uninstall
                rslt = MasterSetupMaintenanceRun();
            }

            if (!rslt)
            {
                Logger.Instance.LogErrorMessage("Error occured in MasterSetupMaintenanceRun.");
                return false;
            }

            // The DVD and OS summaries are logged only after the chosen run path has succeeded.
            DvdConfigSummary logSum = new DvdConfigSummary();
            logSum.LogDvdSummary();
            logSum.LogOsInfoSummary();

            // This runs after the run paths, so the selection states it reads include any
            // selection applied from unattended data during the maintenance run.
            rslt = UpdateEntitiesFromArpData();
            if (!rslt)
            {
                Logger.Instance.LogErrorMessage("Error occured in UpdateEntitiesFromArpData!");
                return false;
            }

            // check if pathes exist with content only in unattended modes first run, modify
            if (MsCmdLineStates.Unattended)
            {
                // Only the first run and Modify check the target directories. Repair, uninstall
                // and the cancelled modes skip this check.
                if (SessionState == InstallStateEnum.Default || SessionState == InstallStateEnum.Modify)
                {
                    // Each key is followed by its blocked paths in the message. For example, key X
                    // with paths p1 and p2 adds a blank line, then "X:", then "'p1'" and "'p2'",
                    // each on its own line.
                    Dictionary<string, List<string>> blockedPathes = FindBlockedPathsBySelection(this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions);
                    if (blockedPathes.Any())
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, List<string>> kvp in blockedPathes)
                        {
                            sb.AppendLine();
                            sb.AppendLine(kvp.Key + ":");
                            foreach (string val in kvp.Value)
                            {
                                sb.AppendLine("'" + val + "'");
                            }
                        }

                        string message = string.Format(Base.Properties.Resources.DirectoriesAlreadyExistAndContainData2, sb.ToString());
                        Logger.Instance.LogErrorMessage(message);

                        // Returning here leaves InstallSession.Ready unset, so the session is not
                        // marked ready.
                        return false;
                    }
                }
            }

            // The repair node is removed and the session marked ready only after every earlier
            // step has succeeded.
            RepairOptimization.RemoveRepairNode();
            Logger.Instance.LogTraceMessage("this.InstallSession.Ready = true");
            this.InstallSession.Ready = true;

            return true;
        }

        /// <summary>
        /// Clears the stored action result and the skip flag of every bootstrapper session, so a
        /// new modify run starts without the outcome of an earlier one.
        /// </summary>
        private void ResetBootStrapperResult()
        {
            foreach (DsBootStrapperSession psi in this.InstallSession.DsBootStrapperSessions)
            {
                psi.InstallActionResult = 0;
                psi.InstallSkipped = false;
            }
        }

        /// <summary>
        /// Builds one lookup of ARP entries keyed by main product code. It then walks every feature
        /// of every product set instance and resets its ARP-derived values before filling them from
        /// the registry entry that matches its TransformedMpc. Along the way it builds one
        /// DsUIProduct per code per instance. It returns false when no MSI setups are configured or
        /// when any step in the loop throws.
        /// </summary>
        internal bool UpdateEntitiesFromArpData()
        {
            bool rslt = true;

            // check ARP registry for entries about pre installed stuff on the current machine and fill registry data in the entities.

            Logger.Instance.LogTraceMessage("Generating known torneTec installations for this torneTec Release");

            List<Guid> mpCsMultiInstance = new List<Guid>();
            Dictionary<Guid, ArpMainEntry> mpcSingleInstance = new Dictionary<Guid, ArpMainEntry>();

            // This map is rebuilt on each call. It gets an entry only for a code that some feature
            // actually matches in allArpEntries.
            BootStrapperArpEntries = new Dictionary<Guid, ArpMainEntry>();

            #region Add every MsiSetup to one of the two dictionaries

            // An empty setup list stops the method before the registry is queried.
            if (this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups.Count < 1)
            {
                Logger.Instance.LogErrorMessage("InstallSessionData.xml deserialization problem: this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups is empty.");
                return false;
            }

            Dictionary<Guid, ArpMainEntry> allArpEntries;

            foreach (DsMsiSetup msiSetup in this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups)
            {
                Logger.Instance.LogTraceMessage(string.Format("MSI Setup <{0}> MPC: <{1}>", msiSetup.DvdFolder, msiSetup.MainProductCode));
                // Multi-instance codes are passed as a list to the ARP lookup. Each
                // single-instance code gets an entry built directly from its GUID in braced,
                // upper-case form, for example {0A1B...}.
                if (msiSetup.IsMultiInstance)
                {
                    mpCsMultiInstance.Add(msiSetup.MainProductCode);
                }
                else
                {
                    // Writing through the indexer means a repeated MainProductCode replaces the
                    // earlier entry instead of throwing.
                    mpcSingleInstance[msiSetup.MainProductCode] = new ArpMainEntry(msiSetup.MainProductCode.ToString("B").ToUpper());
                }
            }

            #endregion Add every MsiSetup to one of the two dictionaries

            #region Create the Dictionary from the merge of both dictionaries

            // Concat puts the ARP lookup results ahead of the single-instance entries, and GroupBy
            // keeps that order. So when a key appears in both, First picks the ARP lookup entry,
            // and ToDictionary cannot fail on a duplicate key.
            allArpEntries = Arp.GetTornetecInstallationArpMainEntries(mpCsMultiInstance, false)
                .Concat(mpcSingleInstance)
                .GroupBy(d => d.Key)
                .ToDictionary(d => d.Key, d => d.First().Value);

            #endregion Create the Dictionary from the merge of both dictionaries

            #region Validate if a setup of a product already exists and update orphaned (or new) setups

            // Any exception inside the loop is logged and makes the method return false. Features
            // already processed keep the values they were given up to that point.
            try
            {
                foreach (DsProductSet curPsd in this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                {
                    foreach (DsProductSetInstance curPsi in curPsd.DsProductSetInstances)
                    {
                        // The product list is recreated for each instance on each call, so calling
                        // this method again does not pile up duplicates.
                        curPsi.Products = new List<DsUIProduct>();
                        foreach (DsProductFeature curPf in curPsi.DsProductFeatures)
                        {
                            // These defaults are reset for each feature first. A feature that has
                            // no ARP entry, or no registry data, therefore ends up with false and
                            // zero instead of values from an earlier call.
                            curPf.ReferenceCount = 0;
                            curPf.IgnoreDiscCostData = false;
                            curPf.UnselectOnUninstallAll = false;
                            List<string> referencedReleases = new List<string>();
                            string installLocation = string.Empty;

                            // The DVD product is looked up by MainProductCode, while every ARP
                            // lookup below uses TransformedMpc.
                            DsProduct currentProduct = this.InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curPf.MainProductCode];

                            // A missing code is only logged. The feature keeps its reset defaults,
                            // and no DsUIProduct is added for it.
                            if (!allArpEntries.ContainsKey(curPf.TransformedMpc))
                            {
                                Logger.Instance.LogTraceMessage(string.Format("curPf.TransformedMpc <{0}> not in this.BootStrapperArpEntries. (Maybe not on current installation media)", curPf.TransformedMpc));
                            }
                            else
                            {
                                // set data in pf for uninstall case
                                if (!BootStrapperArpEntries.ContainsKey(curPf.TransformedMpc))
                                {
                                    // The first feature with a given code stores the entry. Later
                                    // features with the same code reuse that same entry object.
                                    BootStrapperArpEntries[curPf.TransformedMpc] = allArpEntries[curPf.TransformedMpc];
                                }

                                // Without a registry key, the feature keeps its defaults. A
                                // DsUIProduct is still built below, with an empty install location
                                // and no referenced releases.
                                if (BootStrapperArpEntries[curPf.TransformedMpc].RegKeyExists)
                                {
                                    Logger.Instance.LogTraceMessage(string.Format("ARP exist for: <{0}>", curPf.TransformedMpc));

                                    // The reference counts are read from the registry again for
                                    // each feature and looked up by the feature's FeaturePath.
                                    var allFeatureRefCounts = BootStrapperArpEntries[curPf.TransformedMpc].GetAllFeatureRefCountsFromRegistry();
                                    //data from registry key "Features" if it exists
                                    if (!allFeatureRefCounts.ContainsKey(curPf.FeaturePath))
                                    {
                                        Logger.Instance.LogTraceMessage("No RefCount exist for: <" + curPf.FeaturePath + ">");
                                        curPf.IgnoreDiscCostData = false;
                                    }
                                    else
                                    {
                                        //only needed to determine if install cancel will change the ReferenceCount
                                        curPf.ReferenceCount = allFeatureRefCounts[curPf.FeaturePath];
                                        Logger.Instance.LogTraceMessage(string.Format("Refcount found: curPf.FeaturePath: <{0}> curPf.ReferenceCount: {1}", curPf.FeaturePath, curPf.ReferenceCount));

                                        Logger.Instance.LogTraceMessage("IgnoreDiscCostData");
                                        // A stored reference count means the feature counts as
                                        // present in the registry, so its disc cost data is
                                        // ignored.
                                        curPf.IgnoreDiscCostData = true;
                                    }

                                    //common data
                                    Logger.Instance.LogTraceMessage("getting Install location");
                                    curPf.InstallLocation = BootStrapperArpEntries[curPf.TransformedMpc].InstallLocation;
                                    installLocation = curPf.InstallLocation;
                                    Logger.Instance.LogTraceMessage("Install location: " + curPf.InstallLocation);
                                    // The 8.3 naming check runs only when a location is known.
                                    // Otherwise the property keeps whatever value it had before.
                                    if (!string.IsNullOrEmpty(curPf.InstallLocation))
                                    {
                                        curPf.InstallLocation8Dot3NamingEnabled = NameCreation.CheckIs8Dot3Enabled(curPf.InstallLocation);
                                        Logger.Instance.LogTraceMessage(string.Format("InstallLocation8Dot3NamingEnabled: {0}", curPf.InstallLocation8Dot3NamingEnabled));
                                    }

                                    // referencedReleases
                                    List<string> curReferencedReleases = BootStrapperArpEntries[curPf.TransformedMpc].GetReferencedRelasesFromRegistry();
                                    referencedReleases.AddRange(curReferencedReleases);

                                    // The release name is compared with its newlines replaced by
                                    // spaces. MasterSetupMaintenanceRun converts
                                    // DvdUiNameConverted the same way.
                                    if (curReferencedReleases.Contains(this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ')))
                                    {
                                        Logger.Instance.LogTraceMessage(string.Format("ARP referencedreleases contains name of the current release <{0}>", this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ')));
                                        // At this point referencedReleases holds exactly the
                                        // entries read from the registry. For example, with
                                        // releases [R1, current], three feature ref counts and an
                                        // instance that is InstalledAndSelected, the installation
                                        // media becomes required for uninstall.
                                        if (referencedReleases.Count > 1)
                                        {
                                            if (allFeatureRefCounts.Count > 1 && curPsi.SelectionState == SelectionStateEnum.InstalledAndSelected)
                                            {
                                                Logger.Instance.LogTraceMessage(
                                                    "Installation Media required for Uninstall Release because of ProductSet <"
                                                    + curPsi.UiName
                                                    + ">");
                                                MediaRequiredForUninstallRelease = true;
                                            }
                                        }
                                        else
                                        {
                                            // When the current release is the only one that
                                            // references the feature, and neither the feature nor
                                            // its instance is InstalledAndSelected, the feature is
                                            // flagged to be unselected when everything is
                                            // uninstalled.
                                            if (referencedReleases.Count == 1 && curPf.SelectionStatePf != SelectionStateEnum.InstalledAndSelected
                                                && curPsi.SelectionState != SelectionStateEnum.InstalledAndSelected)
                                            {
                                                curPf.UnselectOnUninstallAll = true;
                                            }
                                        }

                                        // This removes the first occurrence of the current
                                        // release, so the DsUIProduct lists only the other
                                        // releases.
                                        referencedReleases.Remove(this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '));
                                    }
                                }

                                // fill productsetinstance.DsUIProducts with known data from arp
                                if (curPsi.Products.FirstOrDefault(o => o.TransformedMpc.Equals(curPf.TransformedMpc)) == null)
                                {
                                    Logger.Instance.LogTraceMessage(string.Format("Generating new DsUIProduct: <{0}>", curPf.TransformedMpc));

                                    DsUIProduct dsUiProduct = new DsUIProduct
                                    {
                                        TransformedMpc = curPf.TransformedMpc,
                                        UiPath = installLocation,
                                        ReferencedReleases = referencedReleases,
                                        UiName = currentProduct.SetupInfoXml.DisplayName,
                                        UiBitSize = currentProduct.SetupInfoXml.MsiPlatform,
                                        UiSubFolder = currentProduct.SetupInfoXml.DefaultTargetDir,
                                        CpForceTargetdir = currentProduct.CpForceTargetDir,
                                        UseUnchangedInstallPath = currentProduct.UseUnchangedInstallPath

                                    };

                                    // Without an ARP location, the path falls back to the default
                                    // base directory plus the subfolder, for example C:\Base plus
                                    // Sub gives C:\Base\Sub. If the subfolder is rooted,
                                    // Path.Combine returns the subfolder as it is.
                                    if (String.IsNullOrEmpty(dsUiProduct.UiPath))
                                    {
                                        string baseDir = currentProduct.SetupInfoXml.DefaultTargetBaseDir;
                                        if (!String.IsNullOrEmpty(baseDir))
                                        {
                                            dsUiProduct.UiPath = Path.Combine(baseDir, dsUiProduct.UiSubFolder);
                                        }
                                    }

                                    Logger.Instance.LogTraceMessage(
                                        string.Format(
                                            "Adding Feature with TransformedMpc <{0}> to curPsi with UiName: <{1}>",
                                            curPf.TransformedMpc,
                                            curPsi.UiName
                                            )
                                        );

                                    curPsi.Products.Add(dsUiProduct);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorException(ex);
                Logger.Instance.LogErrorMessage(ex.StackTrace);
                rslt = false;
            }

            #endregion Validate if a setup of a product already exists and update orphaned (or new) setups

            return rslt;
        }

        /// <summary>
        /// Checks that both the EULA and the Readme files exist under the Resources folder and each
        /// have at least 10 characters of content. Every failure is logged and turned into a false
        /// result.
        /// </summary>
        private bool CheckResources()
        {
            try
            {
                var eulafi = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Resources\torneTec_EULA.rtf");
                if (!eulafi.Exists)
                {
                    throw new FileNotFoundException(Base.Properties.Resources.Fail_to_found_EULA_rtf);
                }

                // FileShare.ReadWrite lets the file open even while another process holds it open
                // for writing.
                using (FileStream fs = new FileStream(eulafi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        string eulaContent = sr.ReadToEnd();
                        // The length is counted in decoded characters, so a file holding 9
                        // characters fails here.
                        if (eulaContent.Length < 10)
                        {
                            throw new FileFormatException(Base.Properties.Resources.The_EULA_rtf_is_empty_or_not_readable);
                        }
                    }
                }

                var readmefi = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Resources\Readme.rtf");
                if (!readmefi.Exists)
                {
                    throw new FileNotFoundException(Base.Properties.Resources.Fail_to_found_Readme_rtf);
                }

                using (FileStream fs = new FileStream(readmefi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        string content = sr.ReadToEnd();
                        if (content.Length < 10)
                        {
                            throw new FileFormatException(Base.Properties.Resources.The_Readme_rtf_is_empty_or_not_readable);
                        }
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                Logger.Instance.LogErrorMessage(e.Message);
                return false;
            }
            catch (FileFormatException e)
            {
                Logger.Instance.LogErrorMessage(e.Message);
                return false;
            }
            catch (Exception e)
            {
                Logger.Instance.LogErrorException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks the forbidden cmd line parameters.
        /// </summary>
        /// <returns></returns>
        private bool BlockForbiddenCmdLineParams()
        {
            // The aborted-flag rules are checked first and the mode rules second. The first
            // forbidden parameter found is logged and makes the method return false. Flag values
            // other than 0, 1 and 2 skip this first switch.
            switch (this.GetAbortedFlag())
            {
                // When no setup was aborted, each of --install, --modify and --repair needs a
                // --load file.
                case 0: // no aborted setup
                    if (MsCmdLineStates.Install || MsCmdLineStates.Modify || MsCmdLineStates.Repair)
                    {
                        // --install --modify --repair require --load

                        if (string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
                        {
                            Logger.Instance.LogErrorMessage("Missing parameter --load in unattended maintenance mode.");
                            return false;
                        }
                    }
                    break;

                // Both cancelled modes reject the same five parameters, but in a different order.
                // The order only changes which message is logged when several of them are given.
                case 1: // cancel with restart (AbortedSetup CanceledUser)
                    if (MsCmdLineStates.Install)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledUser Mode: --install");
                        return false;
                    }

                    if (MsCmdLineStates.Modify)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledUser Mode: --modify");
                        return false;
                    }

                    if (MsCmdLineStates.Configonly)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledUser Mode: --configonly");
                        return false;
                    }

                    if (MsCmdLineStates.Multiinstance)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledUser Mode: --multiinstance");
                        return false;
                    }

                    if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledUser Mode: --load");
                        return false;
                    }

                    break;

                case 2: // cancel with restart (AbortedSetup CanceledError)
                    if (MsCmdLineStates.Install)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledError Mode: --install");
                        return false;
                    }

                    if (MsCmdLineStates.Modify)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledError Mode: --modify");
                        return false;
                    }

                    if (MsCmdLineStates.Configonly)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledError Mode: --configonly");
                        return false;
                    }

                    if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledError Mode: --load");
                        return false;
                    }

                    if (MsCmdLineStates.Multiinstance)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in CanceledError Mode: --multiinstance");
                        return false;
                    }

                    break;
            }

            // Uninstall, Default and the cancelled states have no mode-specific rules here.
            switch (this.SessionState)
            {
                case InstallStateEnum.Install:
                    if (MsCmdLineStates.Modify)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Install Mode: --modify");
                        return false;
                    }
                    if (MsCmdLineStates.Repair)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Install Mode: --repair");
                        return false;
                    }
                    if (MsCmdLineStates.Uninstall)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Install Mode: --uninstall");
                        return false;
                    }

                    if (!string.IsNullOrEmpty(MsCmdLineStates.Dvdroot))
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Install Mode: --dvdroot");
                        return false;
                    }

                    break;

                case InstallStateEnum.Modify:
                    if (MsCmdLineStates.Install)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Modify Mode: --install");

                        // For example, --load cfg.ini adds ": <cfg.ini>" to the hint, and without
                        // --load nothing is added.
                        string appnd = string.Empty;
                        if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
                        {
                            appnd = ": <" + MsCmdLineStates.LoadFileName + ">";
                        }

                        Logger.Instance.LogErrorMessage
                        (
                            "Important: " + "All " +
                            this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural.ToLower() +
                            " you need to be installed must be set = TRUE in the passed unattended configuration file " +
                            appnd + "!"
                        );

                        return false;
                    }

                    break;

                case InstallStateEnum.Repair:
                    if (MsCmdLineStates.Install)
                    {
                        Logger.Instance.LogErrorMessage("Parameter not allowed in Repair Mode: --install");
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Blocks the forbidden cmd line parameters.
        /// </summary>
        /// <returns></returns>
        private bool BlockForbiddenInstanceCmd()
        {
            // only error case: multiinstance installed, one instance selected and uninstall

            bool flg = false;
            StringBuilder info = new StringBuilder();

            foreach (DsProductSet psd in this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
            {
                foreach (DsProductSetInstance psi in psd.DsProductSetInstances)
                {
                    // Instance ids are compared as strings, so an id such as "01" counts as an
                    // additional instance.
                    if (!psi.InstanceId.Equals("0") && !psi.InstanceId.Equals("1")
                                                    && psi.SelectionState == SelectionStateEnum.InstalledAndSelected)
                    {
                        Logger.Instance.LogTraceMessage("Found additional InstalledAndSelected instance: " + psd.UiName + ", instance: " + psi.InstanceId);
                        info.Append("<" + psd.UiName + ", instance: " + psi.InstanceId + "> ");
                        flg = true;
                    }
                }
            }

            // --load is checked first, so when both parameters are given only the --load error is
            // logged.
            if (flg && !string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
            {
                Logger.Instance.LogErrorMessage(
                    "Parameter not allowed: --load. At least one other than the first instance of a multi instance "
                    + this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()
                    + " is installed: " + info.ToString()
                 );
                return false;
            }

            if (flg && MsCmdLineStates.Configonly)
            {
                Logger.Instance.LogErrorMessage(
                    "Parameter not allowed: --configonly. At least one other than the first instance of a multi instance "
                    + this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()
                    + " is installed: " + info.ToString()
                 );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Masters the setup maintenance run.
        /// </summary>
        /// <returns></returns>
        public virtual bool MasterSetupMaintenanceRun()
        {
            // set global:
            this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = false;

            // The stamp uses local time in a zero-padded year-month-day_hour-minute-second format
            // with no colons.
            this.InstallSession.ExecutionTime = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            DsBasicInformation.DvdUiNameConverted = this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ');

            // This rule is checked before the DVD root is resolved and before the configuration
            // file is read.
            if (!this.BlockForbiddenInstanceCmd())
            {
                return false;
            }

            // init dvdroot if missing
            if (MsCmdLineStates.Unattended)
            {
                // not in uninstall
                if (!MsCmdLineStates.Uninstall)
                {
                    // In an unattended run that is not an uninstall, failing to find the DVD root
                    // aborts the run. In an unattended uninstall the result is ignored, so the
                    // uninstall continues either way. Outside unattended mode the DVD root is not
                    // resolved here.
                    if (!this.GetDvdRoot())
                    {
                        Logger.Instance.LogErrorMessage("Error initializing DVD.");
                        return false;
                    }
                }
                else
                {
                    //ok let try it with and without 
                    this.GetDvdRoot();
                }
            }


            // A name made only of white space is skipped here, even though the IsNullOrEmpty
            // checks elsewhere treat it as present.
            if (!string.IsNullOrWhiteSpace(MsCmdLineStates.LoadFileName))
            {
                Logger.Instance.LogTraceMessage(Base.Properties.Resources.Reading_unattended_configuration_file);
                // The same resource text goes to both the log and the console.
                System.Console.WriteLine(Base.Properties.Resources.Reading_unattended_configuration_file);

                if (!this.ReadMasterSetupUnattendedIniFile(MsCmdLineStates.LoadFileName))
                {
                    Logger.Instance.LogErrorMessage("Could not initialize configuration data! torneTec Setup aborts.");
                    return false;
                }

                // unattended mode, selects the products from the configuration data
                if (MsCmdLineStates.Unattended)
                {
                    // Products are selected from the file only in unattended mode. In other modes
                    // the file is still read and the recorded-data flags are still set.
                    this.SelectProductsByUnattendedData(this.SessionState);
                }

                // Both flags are set only after the file has been read successfully.
                this.UseRecordedDataProductSetSelection = true;
                this.UseRecordedDataRunIm = true;
            }

            return true;
        }

        #endregion public methods
    }
}
