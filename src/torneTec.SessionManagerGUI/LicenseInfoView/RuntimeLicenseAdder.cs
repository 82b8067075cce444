/*
 * Adds runtime licenses from source license files into the license files of the chosen
 * installation sets. For each set and source file, RenewAndAddLicenses makes a working copy of the
 * source and passes it to RuntimeLicensePromoter.RenewLicensesByFileImpl. It then loads that copy
 * once for each license file of the set and adds the entries whose dongle number is selected, as
 * the strategy allows, through RuntimeLicenseViewModel.AddContent. A lookup built from the view
 * models already bound to the target file stops an entry from being added twice. After each source
 * file, the registered clone files are copied again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerInterfaces;
using System.Collections.ObjectModel;
using torneTec.SessionManagerGUI.UserMessages;

using RenewAndAddStrategy = torneTec.SessionManagerGUI.LicenseInfoView.RuntimeLicenseViewModel.RenewAndAddStrategy;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    internal static class RuntimeLicenseAdder
    {

        internal static bool RenewAndAddLicenses(List<string> selectedLicenseIDs, List<IInstallationSet> selectedInstallationSets, List<string> licenseFiles, RenewAndAddStrategy strategy, ObservableCollection<RuntimeLicenseViewModel> rtLicVmItems)
        {
            // Combined with &=, so later files are still processed after a failure. A failed
            // working copy, however, returns false at once, and the sets already handled keep
            // their changes.
            bool success = true;
            foreach (var instSet in selectedInstallationSets)
            {
                foreach (var licenseFilePath in licenseFiles)
                {
                    string newLicenseFilePath;
                    // A new working copy is made for every pair of set and source file, so one
                    // source is copied once per selected set.
                    if (!RuntimeLicFileCopyCreator.PrepareWorkingCopy(licenseFilePath, out newLicenseFilePath))
                    {
                        return false;
                    }
                    success &= RuntimeLicensePromoter.RenewLicensesByFileImpl(selectedLicenseIDs, newLicenseFilePath, rtLicVmItems);
                    foreach (var instSetLicPath in instSet.LicenseFilePaths)
                    {
                        success &= AddLicensesByFileImpl(strategy, newLicenseFilePath, instSetLicPath, instSet,selectedLicenseIDs, rtLicVmItems);
                    }
                    // Refreshed after each source file, so the clone targets pick up the licenses
                    // just added.
                    RcpHilLicenseFileCloner.Instance.UpdateRcpHilLicFileClone();
                }
            }
            return success;
        }

        /// <summary>
        /// Matches by Location, ignoring case under the current culture, so paths differing only in
        /// letter case count as the same file.
        /// </summary>
        private static List<RuntimeLicenseViewModel> GetRuntimeLicensesContainedByFile(string licenseFilePath, ObservableCollection<RuntimeLicenseViewModel> rtLicVmItems)
        {
            List<RuntimeLicenseViewModel> result = new List<RuntimeLicenseViewModel>();
            foreach (RuntimeLicenseViewModel rtLicVmItem in rtLicVmItems)
            {
                if (rtLicVmItem.Location.Equals(licenseFilePath, StringComparison.CurrentCultureIgnoreCase))
                {
                    result.Add(rtLicVmItem);
                }
            }
            return result;
        }
        private static bool AddLicensesByFileImpl(
            RenewAndAddStrategy strategy,
            string newLicenseFilePath, 
            string licenseFilePath,
            IInstallationSet instSet, 
            List<string> selectedLicenseIDs,
            ObservableCollection<RuntimeLicenseViewModel> rtLicVmItems)
        {
            // Never changes: the method returns true even when the working copy fails to load, and
            // that failure is only logged.
            bool success = true;
            List<RuntimeLicenseViewModel> containedByFile = GetRuntimeLicensesContainedByFile(licenseFilePath, rtLicVmItems);
            RuntimeLicenseFileAccessor rlfa = new RuntimeLicenseFileAccessor();
            if (rlfa.TryLoad(newLicenseFilePath))
            {
                rlfa.RemoveDuplicates(); // not really required, because the existing file shouldn't contain duplicates and we do add license by license ID
                RuntimeLicenseLookup map = new RuntimeLicenseLookup();
                // The lookup holds the entries already in the target file, so they can be told
                // apart from new ones by name, version, dongle, type string and expiry.
                map.Fill(containedByFile);
                AddLicensesAccordingStrategy(instSet, licenseFilePath, containedByFile, rlfa, map,strategy, selectedLicenseIDs);
            }
            else
            {
                MessageHandler.Instance.WriteToLog(
                    string.Format("Adding licenses failed for file '{0}'", newLicenseFilePath),
                    true);
            }
            return success;
        }

        private static void AddLicensesAccordingStrategy(IInstallationSet instSet, string licenseFilePath, List<RuntimeLicenseViewModel> containedByFile, RuntimeLicenseFileAccessor rlfa, RuntimeLicenseLookup map, RenewAndAddStrategy strategy, List<string> selectedLicenseIDs)
        {
            bool success = true;
            RuntimeLicenseFileAccessor rlfaToBeManipulated = null;
            // Reusing an existing row's accessor sends the additions into the same loaded file
            // object that those rows use. Only a target with no rows is loaded fresh.
            if (containedByFile.Count > 0)
            {
                rlfaToBeManipulated = containedByFile[0].Accessor;
            }
            else
            {//is checked in LicenseInfoView, so it should not be an issue...keep code
                rlfaToBeManipulated = new RuntimeLicenseFileAccessor();
                success = rlfaToBeManipulated.TryLoad(licenseFilePath);
            }
            if (success)
            {
                var items = rlfa.RuntimeLicenseItems;
                foreach (var item in items)
                {
                    string name = item.Name;
                    string version = item.Version;
                    string dongleNumber = item.DongleNumber;
                    string latestdate = item.TypeAsString;
                    string exp = item.ExpirationDate;
                    // Entries whose dongle number was not selected are skipped, whatever the
                    // strategy.
                    if (!selectedLicenseIDs.Contains(dongleNumber))
                    {
                        continue;
                    }
                    switch (strategy)
                    {
                        // Adds only where the target already has a license with the same name and
                        // version, e.g. the same product on a newly selected dongle. An exact
                        // match on all five fields is skipped.
                        case RenewAndAddStrategy.AddAccordingInstalledLicense:
                            if (item.Valid && !item.IsExpired)
                            {
                                if (map.Exists(name, version))
                                {
                                    if (!map.Exists(name, version, dongleNumber, latestdate, exp))//does not exist yet
                                    {
                                        RuntimeLicenseViewModel rvm = RuntimeLicenseViewModel.AddContent(instSet, rlfaToBeManipulated, item);
                                        // Recorded at once, so an identical entry later in the
                                        // same source file is not added a second time.
                                        map.Add(name, version, dongleNumber, latestdate, exp, rvm);
                                    }
                                }
                            }

                            break;
                        // Adds every valid, unexpired entry that is not in the lookup yet, even if
                        // the target has no license with that name and version.
                        case RenewAndAddStrategy.ForceAddAll:
                            if (item.Valid && !item.IsExpired)
                            {
                                if (!map.Exists(name, version, dongleNumber, latestdate, exp))//does not exist yet
                                {
                                    RuntimeLicenseViewModel rvm = RuntimeLicenseViewModel.AddContent(instSet, rlfaToBeManipulated, item);
                                    map.Add(name, version, dongleNumber, latestdate, exp, rvm);
                                }
                            }
                            break;
                        default:
                            // An unknown strategy is only logged, so nothing is added for that
                            // entry.
                            MessageHandler.Instance.WriteToLog("Unknown strategy when adding licenses: " + strategy.ToString() + " " + licenseFilePath, true);
                            break;
                    }
                }
            }
            else
            {
                // A target that fails to load is only logged. The caller still counts the call as
                // a success.
                MessageHandler.Instance.WriteToLog("Failed parsinging license file for add and renew: " + licenseFilePath, true);
            }
        }
    }
}
