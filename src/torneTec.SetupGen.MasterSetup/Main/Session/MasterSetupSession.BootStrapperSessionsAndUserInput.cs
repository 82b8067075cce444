/*
 * Groups the features of the selected product sets into bootstrapper sessions and seeds the user
 * input with default target directories. CreateBootStrapperSessionsInstallModifyUninstall rebuilds
 * InstallSession.DsBootStrapperSessions from scratch. It walks every product set, instance and
 * feature, makes one session per main product code and instance id, and settles each feature's
 * selection state along the way. PrepareInitialUserInput wraps InitUserInputFirstRun, turning an
 * exception into a false result and a raised error count. InitUserInputFirstRun first adds one
 * user input product per MSI setup and sets the global target directories. It then writes the DVD
 * id and a target directory into the bootstrapper properties of each product on the DVD, so that
 * list must already hold a matching entry for every product.
 */
using System;
using System.Collections.Generic;
using CommandLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using System.Linq;
using System.IO;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Core.Enums;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// Returns false if the session list is null or if any step throws; otherwise true. Because
        /// the list is cleared before the loops, a failure partway through leaves it partly
        /// rebuilt.
        /// </summary>
        internal bool CreateBootStrapperSessionsInstallModifyUninstall()
        {
            try
            {
                if (InstallSession.DsBootStrapperSessions == null)
                {
                    Logger.Instance.LogErrorMessage("InstallSession.DsBootStrapperSessions is null");
                    return false;
                }
                // Clearing first means each call rebuilds the sessions from the current selection.
                // The feature objects stored in them are the same instances the product sets hold,
                // and their SelectionStatePf is changed in place.
                InstallSession.DsBootStrapperSessions.Clear();
                foreach (var curProdSet in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                {
                    //list all ProductSets and their features

                    Logger.Instance.LogTraceMessage("=========== Start PS ================");
                    Logger.Instance.LogTraceMessage("curProdSet.UiName <" + curProdSet.UiName + ">");
                    foreach (var curInstance in curProdSet.DsProductSetInstances)
                    {
                        Logger.Instance.LogTraceMessage("------------ Start Instance --------------");
                        Logger.Instance.LogTraceMessage($"curInstance.InstanceId <{curInstance.InstanceId}> curInstance.SelectionState: {curInstance.SelectionState}");

                        // The product set's warning is logged only when the set has a message and
                        // this instance is Selected or ImplicitSelected.
                        if (!string.IsNullOrWhiteSpace(curProdSet.UiProdSetWarnMessage))
                        {
                            if (curInstance.SelectionState == SelectionStateEnum.ImplicitSelected ||
                                curInstance.SelectionState == SelectionStateEnum.Selected)
                            {
                                Logger.Instance.LogWarningMessage("UIName: <" + curInstance.UiName + "> Warn Message: " + curProdSet.UiProdSetWarnMessage);
                            }
                        }
                        foreach (var curProdFeature in curInstance.DsProductFeatures)
                        {
                            Logger.Instance.LogTraceMessage("------------ Start Feature --------------");
                            Logger.Instance.LogTraceMessage($"Before: curProdFeature.FeaturePath: <{curProdFeature.FeaturePath}> curProdFeature.SelectionStatePf: {curProdFeature.SelectionStatePf}");

                            // Sessions are keyed by main product code together with instance id.
                            // Two instances of one product get separate sessions, while features
                            // with the same product code and instance id from different product
                            // sets land in the same session.
                            var curBsSession = InstallSession.DsBootStrapperSessions.FirstOrDefault(bsSession => bsSession.MainProductCode.Equals(curProdFeature.MainProductCode) && bsSession.InstanceId.Equals(curInstance.InstanceId));
                            if (curBsSession != null)
                            {
                                // When this feature path is new to the existing session, the merge
                                // works from the feature's own current state.
                                if (!curBsSession.SetupFeatures.ContainsKey(curProdFeature.FeaturePath))
                                {
                                    // During uninstall, a feature flagged UnselectOnUninstallAll
                                    // is forced to ExplicitUnselected and skips the merge. The
                                    // same rule is repeated in the two branches below.
                                    if (SessionState == InstallStateEnum.Uninstall && curProdFeature.UnselectOnUninstallAll)
                                    {
                                        Logger.Instance.LogTraceMessage("explicit unselect because orphan installation case 1.1");
                                        curProdFeature.SelectionStatePf = SelectionStateEnum.ExplicitUnselected;
                                    }
                                    else
                                    {
                                        curProdFeature.SelectionStatePf = MergeSelectionState(curProdFeature.SelectionStatePf, curProdFeature);
                                    }
                                    curBsSession.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;
                                }
                                else
                                {
                                    if (SessionState == InstallStateEnum.Uninstall && curProdFeature.UnselectOnUninstallAll)
                                    {
                                        Logger.Instance.LogTraceMessage("explicit unselect because orphan installation case 1.2");
                                        curProdFeature.SelectionStatePf = SelectionStateEnum.ExplicitUnselected;
                                    }
                                    else
                                    {
                                        // When the path is already present, the merge starts from
                                        // the state of the feature stored earlier. The current
                                        // feature then replaces that entry, so the last feature
                                        // object for a path wins and carries the merged state.
                                        curProdFeature.SelectionStatePf = MergeSelectionState(curBsSession.SetupFeatures[curProdFeature.FeaturePath].SelectionStatePf, curProdFeature);
                                    }
                                    curBsSession.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;
                                }
                            }
                            else
                            {
                                // A new session takes its media, setup kind, MSI code, MSI version
                                // and forced target directory from the DVD's setup entry for this
                                // main product code.
                                var bsSessionToAdd = new DsBootStrapperSession()
                                {
                                    MainProductCode = curProdFeature.MainProductCode,
                                    InstanceId = curInstance.InstanceId,
                                    NotOnMedia = !InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].IsOnMediaDvd,
                                    IsGrSetup = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].SetupInfoXml.SetupKind == SetupKindEnum.Grs,
                                    MsiProductCode = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].MsiProductCode,
                                    MsiProductVersion = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].MsiProductVersion,
                                    CpForcetargetDir = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curProdFeature.MainProductCode].CpForceTargetDir
                                };

                                if (SessionState == InstallStateEnum.Uninstall && curProdFeature.UnselectOnUninstallAll)
                                {
                                    Logger.Instance.LogTraceMessage("explicit unselect because orphan installation case 1.3");
                                    curProdFeature.SelectionStatePf = SelectionStateEnum.ExplicitUnselected;
                                }
                                else
                                {
                                    curProdFeature.SelectionStatePf = MergeSelectionState(curProdFeature.SelectionStatePf, curProdFeature);
                                }

                                bsSessionToAdd.SetupFeatures[curProdFeature.FeaturePath] = curProdFeature;


                                // The instance GUID comes from the product code in braced form,
                                // uppercased, with the closing "0}" replaced by the instance id
                                // and "}". For example, a code ending in "...ABC0}" with instance
                                // id 3 gives "...ABC3}". If the code does not end in 0, nothing is
                                // replaced and the GUID equals the product code. An id that does
                                // not fit as one hex digit makes the Guid constructor throw, and
                                // the catch below then returns false.
                                bsSessionToAdd.InstanceGuid = new Guid(bsSessionToAdd.MainProductCode.ToString("B").ToUpper().Replace("0}", bsSessionToAdd.InstanceId + "}"));

                                InstallSession.DsBootStrapperSessions.Add(bsSessionToAdd);

                                Logger.Instance.LogTraceMessage($"curProdFeature.ReferenceCount: <{curProdFeature.ReferenceCount}>, bsSessionToAdd.SetupFeatures[curProdFeature.FeaturePath].FeaturePath: <{bsSessionToAdd.SetupFeatures[curProdFeature.FeaturePath].FeaturePath}>");
                                Logger.Instance.LogTraceMessage($"bsSessionToAdd.InstanceGuid: <{bsSessionToAdd.InstanceGuid}>, bsSessionToAdd.InstanceId: <{bsSessionToAdd.InstanceId}>");
                            }
                            Logger.Instance.LogTraceMessage($"After: curProdFeature.FeaturePath: <{curProdFeature.FeaturePath}> curProdFeature.SelectionStatePf: {curProdFeature.SelectionStatePf}");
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
                // Exceptions are logged and swallowed here; callers see only the false result.
                Logger.Instance.LogErrorMessage(ex.Message);
                Logger.Instance.LogErrorMessage(ex.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the first-run initialisation with updateChangedPath false. Unlike the session
        /// builder, a failure here also increments the shared error count.
        /// </summary>
        internal bool PrepareInitialUserInput()
        {
            var result = true;
            try
            {
                InitUserInputFirstRun();
            }
            catch (Exception ex)
            {
                result = false;
                DsErrorState.IncrementErrorCount();
                Logger.Instance.LogErrorMessage("Error while initializing default input data. Reason: " + ex.Message);
                Logger.Instance.LogErrorMessage("Stack trace: " + ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// With updateChangedPath true, product seeding and the global directories are skipped.
        /// Only the per-product DSTARGETDIR and _BS_DVDID values are recomputed from the current
        /// global directories. With false, each call appends another set of user input products,
        /// and the lookup below then finds only the first match.
        /// </summary>
        internal void InitUserInputFirstRun(bool updateChangedPath = false)
        {
            try
            {
                if (!updateChangedPath)
                {
                    InstallSession.DsMasterSetupInput.DvdId = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId;
                    foreach (var curMsiSetup in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups)
                    {
                        var newInputProduct = new DsUserInputProduct();
                        newInputProduct.MainProductCode = curMsiSetup.MainProductCode;
                        InstallSession.DsUserInputProducts.Add(newInputProduct);

                    }


                    // Without a default subfolder, the 64-bit global directory is the bare 64-bit
                    // program files path; otherwise the subfolder is appended, e.g. program files
                    // path plus "Sub" gives "...\Sub".
                    if (string.IsNullOrEmpty(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DefaultTargetSubFolder))
                    {
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = DsTargetSystemInformations.Instance.ProgramFilesFolderPath64;
                    }
                    else
                    {
                        InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = Path.Combine(DsTargetSystemInformations.Instance.ProgramFilesFolderPath64, InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DefaultTargetSubFolder);
                    }
                    // The x86 global directory never gets the default subfolder appended.
                    InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 = DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86;
                    InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath = DsBasicInformation.InitialDvdRoot;
                }
                foreach (var curProd in InstallSession.DsReleaseDvd.DsProductSetupsOnDvd)
                {
                    // The match uses the MainProductCode from the setup info XML, not the
                    // dictionary key.
                    var index = InstallSession.DsUserInputProducts.FindIndex(x => x.MainProductCode.Equals(curProd.Value.SetupInfoXml.MainProductCode));
                    // A DVD product with no user input entry stops the whole initialisation. The
                    // exception goes up through the catch below to PrepareInitialUserInput.
                    if (index < 0)
                    {
                        throw new IndexOutOfRangeException($"User Input data not found in InstallSession.DsUserInputProducts for: {curProd.Value.SetupInfoXml.MainProductCode} of DsReleaseDvd.DsProductSetupsOnDvd");
                    }

                    var installDir = string.Empty;

                    // The 64-bit global directory is used only when the platform string equals
                    // "x64" exactly and the OS is 64-bit. An x64 product on a 32-bit OS falls back
                    // to the x86 directory.
                    if (curProd.Value.SetupInfoXml.MsiPlatform.Equals("x64") && DsTargetSystemInformations.Instance.OsBitSize == 64)
                    {
                        // A non-empty DefaultTargetBaseDir overrides the global directory in both
                        // branches. Path.Combine also discards the base if DefaultTargetDir is
                        // itself a rooted path.
                        if (string.IsNullOrEmpty(curProd.Value.SetupInfoXml.DefaultTargetBaseDir))
                        {
                            installDir = Path.Combine(InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64, curProd.Value.SetupInfoXml.DefaultTargetDir);
                        }
                        else
                        {
                            installDir = Path.Combine(curProd.Value.SetupInfoXml.DefaultTargetBaseDir, curProd.Value.SetupInfoXml.DefaultTargetDir);
                        }

                    }
                    else
                    {
                        if (string.IsNullOrEmpty(curProd.Value.SetupInfoXml.DefaultTargetBaseDir))
                        {
                            installDir = Path.Combine(InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86, curProd.Value.SetupInfoXml.DefaultTargetDir);
                        }
                        else
                        {
                            installDir = Path.Combine(curProd.Value.SetupInfoXml.DefaultTargetBaseDir, curProd.Value.SetupInfoXml.DefaultTargetDir);
                        }
                    }

                    // The properties are set by key, so repeated runs overwrite them instead of
                    // adding duplicates.
                    InstallSession.DsUserInputProducts[index].DsBootStrapperProperties["_BS_DVDID"] = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId;
                    InstallSession.DsUserInputProducts[index].DsBootStrapperProperties["DSTARGETDIR"] = installDir;

                }

            }
            catch (Exception ex)
            {
                // Only the stack trace is logged here. The bare throw rethrows the exception with
                // its original stack, and PrepareInitialUserInput logs the message.
                Logger.Instance.LogErrorMessage("Stack trace: " + ex.StackTrace);
                throw;
            }
        }
    }
}
