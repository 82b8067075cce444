/*
 * Drives the per-product bootstrapper step of the master setup. It builds one bootstrapper session
 * per product code and instance from the DVD selection, then either runs each session's external
 * setup or only updates reference counts. CreateBootStrapperSessionsRepair fills
 * InstallSession.DsBootStrapperSessions, choosing Repair or RefCountHandlingOnly from the feature
 * selection states, and the Prepare methods wrap session creation with error counting.
 * PerformBootStrapper takes one session, reads its ARP entry for the uninstall string, has the DVD
 * setup entry build the argument line for the chosen action and starts the bootstrapper. Its
 * result feeds the return code, the shared error count, the aborted flag and the repair
 * optimization registry values.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Shell;
using FirstFloor.ModernUI.Windows.Navigation;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.Helpers.Repair;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.CmdLine;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Main.Execute;
using torneTec.SetupGen.MasterSetup.Main.Navigation;

#endregion

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// Runs one bootstrapper session and returns a code. The code is 0 on success or when
        /// nothing had to run, and the bootstrapper's own result on failure. An escaping
        /// FileNotFoundException adds -2, any other exception in the run adds -1, and a failure
        /// outside the inner try gives -3. abortedState matters only in a Repair session, where it
        /// lets a failure set the aborted flag; in an Uninstall session any failure sets the flag.
        /// </summary>
        internal int PerformBootStrapper(DsBootStrapperSession bsSession, bool abortedState)
        {
            Logger.Instance.LogTraceMessage($"----------------Start--<{bsSession.InstanceGuid}>-----------");
            Logger.Instance.LogTraceMessage($"Performing BootStrapper with InstanceGuid <{bsSession.InstanceGuid}>");
            // Accumulates rather than assigns. On a failed run, rc += result makes it equal the
            // result. An exception thrown later still adds to it, so a failed run returning 5
            // followed by a general exception ends as 4.
            int rc = 0;

            try
            {
                // The product lookup sits outside the inner try. If it throws, the outer catch
                // returns -3 and nothing is run.
                string productName = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].SetupInfoXml.DisplayName;
                try
                {
                    Logger.Instance.LogTraceMessage(
                        $"Executing session: <{bsSession.MainProductCode}> Action type: {bsSession.BsInstallAction}");

                    string message = string.Empty;
                    // ARP entries are addressed by the instance GUID in braced upper-case "B"
                    // format, the same form used in every log line and ARP lookup here.
                    ArpMainEntry arpMe = new ArpMainEntry(bsSession.InstanceGuid.ToString("B").ToUpper());

                    switch (bsSession.BsInstallAction)
                    {
                        // Refcount-only sessions never start the bootstrapper. They trim the
                        // increment list, write ref counts and the referenced release name, and
                        // return 0.
                        case BsInstallActionEnum.RefCountHandlingOnly:
                            message = "Preparing " + productName;
                            Logger.Instance.LogTraceMessage(message);

                            Logger.Instance.LogTraceMessage(
                                $"BootStrapper execution not required because bsSession.BsInstallAction is <{bsSession.BsInstallAction}>. Only RefCount Handling.");

                            ArpMainEntry arpMainEntry = new ArpMainEntry(bsSession.InstanceGuid.ToString("B").ToUpper());
                            var existingReferencedReleases = arpMainEntry.GetReferencedRelasesFromRegistry();

                            // The release name is the DVD UI name with line breaks turned into
                            // spaces, the same value later handed to ManageReferencedReleases. If
                            // this release is already recorded, a feature whose stored ref count
                            // equals the number of recorded releases already counts it and is not
                            // incremented again. For example, with two recorded releases a count
                            // of 2 drops the feature, while a count of 1 keeps it.
                            if (existingReferencedReleases.Contains(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ')))
                            {
                                List<string> removeFromList = new List<string>();
                                foreach (string curFeaturePath in bsSession.IncrementList)
                                {
                                    if (arpMainEntry.GetFeatureRefCountFromRegistry(curFeaturePath) ==
                                        existingReferencedReleases.Count)
                                    {
                                        removeFromList.Add(curFeaturePath);
                                        Logger.Instance.LogTraceMessage("No RefCount increment required for <" + curFeaturePath + ">, referenced release name of this release already found in ARP.");
                                    }
                                }

                                // Removal is done in a second loop, since changing a collection
                                // while a foreach walks it invalidates the enumerator for standard
                                // collections.
                                foreach (string curFeaturePath in removeFromList)
                                {
                                    bsSession.IncrementList.Remove(curFeaturePath);
                                }
                            }

                            // The trimming above has to come first so these calls see the reduced
                            // IncrementList.
                            bsSession.ManageRefCounts();
                            bsSession.ManageReferencedReleases(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '));

                            Logger.Instance.LogTraceMessage($"------------------End--<{bsSession.InstanceGuid}>-----------");
                            return rc;

                        case BsInstallActionEnum.Install:
                            message = "Start install of: " + productName;
                            Logger.Instance.LogTraceMessage(message);
                            Console.WriteLine(message);
                            // The generated argument line isn't captured here; the same setup
                            // entry is later handed to RunBootStrapper. Install needs no ARP
                            // entry, unlike the three actions below.
                            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].GenerateBootStrapperArgumentLineInstall(MsCmdLineStates.Logfolder);
                            break;
                        case BsInstallActionEnum.Modify:
                            message = "Start modify of: " + productName;
                            Logger.Instance.LogTraceMessage(message);
                            Console.WriteLine(message);

                            // Modify, Repair and Uninstall all need the installed product's ARP
                            // uninstall string. Without it the session is skipped with only a
                            // warning and returns 0, so it adds neither to the error count nor to
                            // rc.
                            if (String.IsNullOrEmpty(arpMe.UninstallString))
                            {
                                Logger.Instance.LogWarningMessage(
                                    "No ARP Uninstall String found for Modify <" +
                                    bsSession.InstanceGuid.ToString("B").ToUpper() + ">");
                                Logger.Instance.LogTraceMessage($"------------------End--<{bsSession.InstanceGuid}>-----------");
                                return rc;
                            }

                            // Modify and Repair also pass the instance GUID, while Uninstall
                            // passes only the uninstall string and log folder.
                            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].GenerateBootStrapperArgumentLineModify(arpMe.UninstallString, bsSession.InstanceGuid, MsCmdLineStates.Logfolder);
                            break;
                        case BsInstallActionEnum.Repair:
                            message = "Start repair of: " + productName;
                            Logger.Instance.LogTraceMessage(message);
                            Console.WriteLine(message);

                            if (String.IsNullOrEmpty(arpMe.UninstallString))
                            {
                                Logger.Instance.LogWarningMessage(
                                    "No ARP Uninstall String found for Repair: <" +
                                    bsSession.InstanceGuid.ToString("B").ToUpper() + ">");
                                Logger.Instance.LogTraceMessage($"------------------End--<{bsSession.InstanceGuid}>-----------");
                                return rc;
                            }

                            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].GenerateBootStrapperArgumentLineRepair(arpMe.UninstallString, bsSession.InstanceGuid, MsCmdLineStates.Logfolder);
                            break;
                        case BsInstallActionEnum.Uninstall:
                            message = "Start uninstall of: " + productName;
                            Logger.Instance.LogTraceMessage(message);
                            Console.WriteLine(message);

                            if (String.IsNullOrEmpty(arpMe.UninstallString))
                            {
                                Logger.Instance.LogWarningMessage(
                                    "No ARP Uninstall String found for Uninstall <" +
                                    bsSession.InstanceGuid.ToString("B").ToUpper() + ">");
                                Logger.Instance.LogTraceMessage($"------------------End--<{bsSession.InstanceGuid}>-----------");
                                return rc;
                            }

                            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].GenerateBootStrapperArgumentLineUninstall(arpMe.UninstallString, MsCmdLineStates.Logfolder);
                            break;
                    }

                    // Only a returned value of 0 is treated as success; any other value, positive
                    // or negative, takes the failure branch.
                    int result = BootStrapper.RunBootStrapper(InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode]);
                    Logger.Instance.LogTraceMessage("--> Installer action result: " + result);
                    Console.WriteLine($"Installer action result: {result}");

                    // Used only to point the logs at the bootstrapper's own logfile, on both
                    // success and failure.
                    string logFileDir = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].GetBsLoggingDir(bsSession.InstanceGuid);

                    if (result != 0)
                    {
                        // Listeners get the failing code as text before the error count and logs
                        // are updated.
                        RaiseInstallationSequenceErrorBase(new ValueEventArgs(result.ToString()));

                        rc += result;

                        DsErrorState.IncrementErrorCount();
                        var errorMessage = $"Error performing torneTec BootStrapper: <{InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].ProductDvdBsFullName}>. BootStrapper returns: {rc}.";
                        Logger.Instance.LogErrorMessage(errorMessage);
                        Logger.Instance.LogErrorMessage("See BootStrapper logfile for details: <" + logFileDir + ">");

                        // Only a failed uninstall inside an uninstall session checks whether the
                        // product's ARP key still exists. If it does,
                        // UninstallBootStrapperIncomplete is set, matching the logged message that
                        // the master setup will not be uninstalled.
                        if (bsSession.BsInstallAction == BsInstallActionEnum.Uninstall && SessionState == InstallStateEnum.Uninstall)
                        {
                            var masterSetupEntry = new ArpMainEntry(bsSession.InstanceGuid.ToString("B").ToUpper());

                            if (masterSetupEntry.RegKeyExists)
                            {
                                Logger.Instance.LogErrorMessage("Could not uninstall and ARP entry of Setup still exists. Master Setup will not be uninstalled.");
                                Logger.Instance.LogErrorMessage("Uninstall incomplete.");
                                UninstallBootStrapperIncomplete = true;
                            }
                        }
                        // A failure in an Uninstall session always marks the run aborted, and in a
                        // Repair session only when abortedState is true. Other session states
                        // don't set the flag here. The same rule is repeated in both inner
                        // catches.
                        if (SessionState == InstallStateEnum.Uninstall || ((SessionState == InstallStateEnum.Repair) && abortedState))
                        {
                            SetAbortedFlag(2);
                        }

                    }
                    else
                    {
                        // Success of a repair or install is recorded under the session's
                        // RepairOptimizationValueName with the matching ActionLevel. A successful
                        // modify or uninstall records nothing.
                        if (bsSession.BsInstallAction == BsInstallActionEnum.Repair)
                        {
                            RepairOptimization.AddRegValue(bsSession.RepairOptimizationValueName, ActionLevel.RepairSuccessful);
                        }
                        if (bsSession.BsInstallAction == BsInstallActionEnum.Install)
                        {
                            RepairOptimization.AddRegValue(bsSession.RepairOptimizationValueName, ActionLevel.InstallSuccessful);
                        }
                        message = "torneTec BootStrapper succeeded: <" + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[bsSession.MainProductCode].ProductDvdBsFullName + ">";
                        Logger.Instance.LogTraceMessage("See BootStrapper logfile for details: <" + logFileDir + ">");
                        Logger.Instance.LogTraceMessage(message);
                        Console.WriteLine(message);
                    }

                    // A fixed five-second pause follows every bootstrapper run, successful or not,
                    // before any ref-count bookkeeping.
                    Thread.Sleep(5 * 1000);

                    // Ref counts and the referenced release are updated for every action except
                    // Uninstall, including after a failed run.
                    if (bsSession.BsInstallAction != BsInstallActionEnum.Uninstall)
                    {
                        bsSession.ManageRefCounts();
                        bsSession.ManageReferencedReleases(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '));
                    }
                }

                catch (FileNotFoundException ex)
                {
                    // Covers a FileNotFoundException from argument generation, the run or the
                    // bookkeeping. It adds -2 to rc and applies the same aborted-flag rule as a
                    // failed result.
                    Logger.Instance.LogErrorMessage("Could not run Setup! Reason FileNotFound: " + ex.Message);
                    Logger.Instance.LogErrorMessage(ex.StackTrace);
                    if (SessionState == InstallStateEnum.Uninstall || ((SessionState == InstallStateEnum.Repair) && abortedState))
                    {
                        SetAbortedFlag(2);
                    }
                    rc += -2;
                }

                catch (Exception ex)
                {
                    // Any other exception in the inner block adds -1 under the same aborted-flag
                    // rule.
                    Logger.Instance.LogErrorMessage("Could not run Setup! Reason: " + ex.Message);
                    Logger.Instance.LogErrorMessage(ex.StackTrace);
                    if (SessionState == InstallStateEnum.Uninstall || ((SessionState == InstallStateEnum.Repair) && abortedState))
                    {
                        SetAbortedFlag(2);
                    }
                    rc += -1;
                }
            }
            catch (Exception ex)
            {
                // Reached when code outside the inner try throws, such as the product lookup or
                // logging inside the inner catches. It overwrites rc with -3 and sets no aborted
                // flag.
                Logger.Instance.LogErrorMessage("Could not run Setup sequence! Reason: " + ex.Message);
                Logger.Instance.LogErrorMessage(ex.StackTrace);
                rc = -3;
            }

            Logger.Instance.LogTraceMessage($"------------------End--<{bsSession.InstanceGuid}>-----------");
            return rc;
        }

        /// <summary>
        /// Builds the bootstrapper sessions for an install, modify or uninstall run. A failure is
        /// logged, counted in DsErrorState and returned as false.
        /// </summary>
        internal bool PrepareBootStrapperInstallModify()
        {
            Logger.Instance.LogTraceMessage("Preparing BootStrapper.");
            if (!CreateBootStrapperSessionsInstallModifyUninstall())
            {
                Logger.Instance.LogErrorMessage("Error Creating BS Sessions.");
                DsErrorState.IncrementErrorCount();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repair counterpart of PrepareBootStrapperInstallModify, built on
        /// CreateBootStrapperSessionsRepair with the same error counting.
        /// </summary>
        internal bool PrepareBootStrapperRepair()
        {
            Logger.Instance.LogTraceMessage("Preparing BootStrapper.");
            if (!CreateBootStrapperSessionsRepair())
            {
                Logger.Instance.LogErrorMessage("Error Creating BS Sessions.");
                DsErrorState.IncrementErrorCount();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds InstallSession.DsBootStrapperSessions for a repair from the DVD's product-set
        /// selection, grouping features into one session per MainProductCode and InstanceId. A
        /// session becomes Repair once any of its features is HalfyChecked, otherwise
        /// RefCountHandlingOnly. Returns false when the session list is null or any step throws.
        /// After a throw, the list keeps whatever was added before it.
        /// </summary>
        internal bool CreateBootStrapperSessionsRepair()
        {
            // Mapping von Produktinformationen und Setups
            try
            {
                if (InstallSession.DsBootStrapperSessions == null)
                {
                    Logger.Instance.LogErrorMessage("InstallSession.DsBootStrapperSessions is null");
                    return false;
                }

                // Clearing first keeps sessions from an earlier call from stacking up with the new
                // ones.
                InstallSession.DsBootStrapperSessions.Clear();

                foreach (DsProductSet curProdSet in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                {
                    Logger.Instance.LogTraceMessage("=========== Start PS ================");
                    Logger.Instance.LogTraceMessage("curProdSet.UiName <" + curProdSet.UiName + ">");

                    foreach (DsProductSetInstance curInstance in curProdSet.DsProductSetInstances)
                    {
                        Logger.Instance.LogTraceMessage("------------ Start Instance --------------");
                        Logger.Instance.LogTraceMessage(
                            $"curInstance.InstanceId <{curInstance.InstanceId}> curInstance.SelectionState: {curInstance.SelectionState}");

                        // The warn message is only logged, and only for instances not fully
                        // checked; it doesn't change which sessions are built.
                        if (!String.IsNullOrWhiteSpace(curProdSet.UiProdSetWarnMessage))
                        {
                            if (curInstance.SelectionState == SelectionStateEnum.HalfyChecked || curInstance.SelectionState == SelectionStateEnum.UnChecked)
                            {
                                Logger.Instance.LogWarningMessage("UIName: <" + curInstance.UiName + "> Warn Message: " + curProdSet.UiProdSetWarnMessage);
                            }
                        }

                        foreach (DsProductFeature curProdFeature in curInstance.DsProductFeatures)
                        {
                            Logger.Instance.LogTraceMessage("------------ Start Feature --------------");
                            Logger.Instance.LogTraceMessage(
                                    $"Before: curProdFeature.FeaturePath: <{curProdFeature.FeaturePath}> curProdFeature.SelectionStatePf: {curProdFeature.SelectionStatePf}");

                            // Sessions are matched on both product code and instance, so features
                            // of one product in different instances end up in separate sessions.
                            DsBootStrapperSession curBsSession =
                                InstallSession.DsBootStrapperSessions.FirstOrDefault(
                                    curBsSession1 =>
                                        curBsSession1.MainProductCode.Equals(curProdFeature.MainProductCode) &&
                                        curBsSession1.InstanceId.Equals(curInstance.InstanceId));

                            if (curBsSession != null)
                            {
                                // The first feature seen for a path is kept, unless a later
                                // feature with that path is HalfyChecked, which overwrites it just
                                // below.
                                if (!curBsSession.SetupFeatures.ContainsKey(curProdFeature.FeaturePath))
                                {
                                    curBsSession.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;
                                }

                                // Repair is sticky once any HalfyChecked feature sets it, and
                                // later features of other states leave it unchanged. A session
                                // that never sees a HalfyChecked feature ends as
                                // RefCountHandlingOnly.
                                if (SelectionStateEnum.HalfyChecked == curProdFeature.SelectionStatePf)
                                {
                                    curBsSession.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;
                                    curBsSession.BsInstallAction = BsInstallActionEnum.Repair;
                                }

                                else if (curBsSession.BsInstallAction != BsInstallActionEnum.Repair)
                                {
                                    curBsSession.BsInstallAction = BsInstallActionEnum.RefCountHandlingOnly;
                                }
                            }
                            else
                            {
                                // A new session copies the product's media data from the DVD setup
                                // entry. NotOnMedia is the inverse of IsOnMediaDvd, and IsGrSetup
                                // is true only for SetupKind Gr.
                                var newBsSession = new DsBootStrapperSession
                                {
                                    MainProductCode = curProdFeature.MainProductCode,
                                    InstanceId = curInstance.InstanceId,
                                    NotOnMedia = !InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].IsOnMediaDvd,
                                    IsGrSetup = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].SetupInfoXml.SetupKind == SetupKindEnum.Gr,
                                    MsiProductCode = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].MsiProductCode,
                                    MsiProductVersion = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].MsiProductVersion,
                                    MediaLocationMsi = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].DvdProductPath,
                                    CpForcetargetDir = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].CpForceTargetDir
                                };
                                newBsSession.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;

                                if (SelectionStateEnum.HalfyChecked == curProdFeature.SelectionStatePf)
                                {
                                    newBsSession.BsInstallAction = BsInstallActionEnum.Repair;
                                }
                                else
                                {
                                    newBsSession.BsInstallAction = BsInstallActionEnum.RefCountHandlingOnly;
                                }
                                // The instance GUID is the main product code in braced upper-case
                                // form with its trailing "0}" replaced by the InstanceId. For
                                // example, a code ending in AB0} with InstanceId 2 gives AB2}. A
                                // code not ending in 0 is left unchanged, so the instance GUID
                                // equals the product code. An InstanceId that isn't a single hex
                                // digit breaks the GUID format, the constructor throws and the
                                // method returns false.
                                newBsSession.InstanceGuid = new Guid(newBsSession.MainProductCode.ToString("B").ToUpper().Replace("0}", newBsSession.InstanceId + "}"));

                                InstallSession.DsBootStrapperSessions.Add(newBsSession);
                            }

                            Logger.Instance.LogTraceMessage(
                                $"After: curProdFeature.FeaturePath: <{curProdFeature.FeaturePath}> curProdFeature.SelectionStatePf: {curProdFeature.SelectionStatePf}");
                            Logger.Instance.LogTraceMessage("------------ End Feature --------------");
                        }

                        Logger.Instance.LogTraceMessage("------------ End Instance --------------");
                    }
                    Logger.Instance.LogTraceMessage("=========== End PS =================");
                }

                Logger.Instance.LogTraceMessage($"DsBootStrapperSessions.Count: {InstallSession.DsBootStrapperSessions.Count}");
            }

            catch (Exception ex)
            {
                // Only the message is logged here, not the stack trace; PrepareBootStrapperRepair
                // adds the error count when it sees false.
                Logger.Instance.LogErrorMessage(ex.Message);
                return false;
            }
            return true;
        }
    }
}
