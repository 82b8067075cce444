/*
 * Compares the setup on the DVD with releases already listed in the HKLM Add/Remove Programs
 * uninstall registry, and starts cascaded uninstalls of older master setups. Older releases are
 * gathered from uninstall subkeys that pass five filters: a marker value, the uninstaller name, an
 * update flag, a referenced release name and a version check. The main product's own uninstall key
 * is compared with the DVD's display version to report a newer or older install. Every lookup keys
 * on the first MSI setup's main product code and turns errors into empty results. Child processes
 * run synchronously, with -99 as the failure status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Helper;
using Tornetec.SetupGen.Logging;
using Microsoft.Win32;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// Starts unsignaled in auto-reset mode, so each Set releases a single waiting thread and
        /// the event then resets itself.
        /// </summary>
        public static readonly AutoResetEvent AutoResetEvent = new AutoResetEvent(false);

        #region Singleton

        private static MasterSetupSession instance;
        // ReSharper disable once InconsistentNaming
        private static readonly object SingletonLock = new object();

        #endregion

        /// <summary>
        /// Collects uninstall entries of older releases, keyed by uninstall subkey name. A key
        /// qualifies only if it has a torneTecCreated value, its UninstallString names
        /// torneTec.MasterSetup.exe, UpdateSetup is exactly "1", its DisplayName is among the
        /// current main product's referenced releases, and its DisplayVersion is strictly lower
        /// than the DVD version.
        /// </summary>
        private Dictionary<string, ArpEntry> FindOldMasterSetupInstallations()
        {
            var arpCandidates = new Dictionary<string, ArpEntry>();

            try
            {
                // Guards the InstallSession reads below, so an uninitialized session gives callers
                // an empty dictionary instead of an exception.
                if (!IsInitialized)
                {
                    Logger.Instance.LogTraceMessage("Not initialized");
                    return new Dictionary<string, ArpEntry>();
                }

                // Only the first MSI setup is used. An empty MsiSetups list throws here and ends
                // in the outer catch with an empty result.
                var mainProdcode = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups[0].MainProductCodeS;

                // Format "B" gives the braced GUID form {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx},
                // upper-cased for the ARP lookup.
                ArpMainEntry di = new(mainProdcode.ToString("B").ToUpper());

                // Without the main product's ARP entry there is no list of referenced releases, so
                // the empty dictionary is returned.
                if (di.RegKeyExists)
                {
                    Logger.Instance.LogTraceMessage("ARP node found");

                    List<string> referencedReleasesName = di.GetReferencedRelasesFromRegistry();

                    using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false))
                    {
                        if (uninstallKey == null)
                        {
                            Logger.Instance.LogErrorMessage("Could not open ARP Registry!");
                            return new Dictionary<string, ArpEntry>();
                        }

                        foreach (string keyName in uninstallKey.GetSubKeyNames())
                        {
                            using RegistryKey uninstalSubKey = uninstallKey.OpenSubKey(keyName, false);
                            if (uninstalSubKey == null)
                            {
                                continue;
                            }

                            // Keys without a torneTecCreated value, whatever its content, are
                            // skipped before anything is logged.
                            if (!uninstalSubKey.GetValueNames().Any(valueName => valueName == "torneTecCreated"))
                                continue;

                            Logger.Instance.LogTraceMessage("Checking " + keyName);

                            string uninstallString = (string)uninstalSubKey.GetValue("UninstallString");

                            // Both sides are upper-cased, so the substring test ignores case and a
                            // path ending in TORNETEC.MASTERSETUP.EXE also matches.
                            if (string.IsNullOrEmpty(uninstallString) || (!uninstallString.ToUpper().Contains("torneTec.MasterSetup.exe".ToUpper())))
                            {
                                Logger.Instance.LogTraceMessage("Skipping: No Master Setup ARP");
                                continue;
                            }

                            string updateSetup = (string)uninstalSubKey.GetValue("UpdateSetup");
                            // Only the exact string "1" passes. A non-string value makes the cast
                            // throw, and the outer catch then discards the whole scan.
                            if (string.IsNullOrEmpty(updateSetup) || (!updateSetup.Equals("1")))
                            {
                                Logger.Instance.LogTraceMessage("Skipping: No UpdateSetup ARP");
                                continue;
                            }

                            string displayName = (string)uninstalSubKey.GetValue("DisplayName");

                            if (string.IsNullOrEmpty(displayName))
                            {
                                Logger.Instance.LogTraceMessage("Skipping: No DisplayName found");
                                continue;
                            }

                            // Try to find a master setup with the same referenced release. 
                            if (!referencedReleasesName.Contains(displayName))
                            {
                                Logger.Instance.LogTraceMessage("Skipping: Not in ARP ReferencedReleases of current setup.");
                                continue;
                            }

                            string displayVersion = (string)uninstalSubKey.GetValue("DisplayVersion");

                            torneTec.SetupGen.Helpers.MsiVersion foundVersion;
                            torneTec.SetupGen.Helpers.MsiVersion currentVersion;
                            if (!string.IsNullOrEmpty(displayVersion))
                            {
                                foundVersion = new torneTec.SetupGen.Helpers.MsiVersion(displayVersion);
                                Logger.Instance.LogTraceMessage("foundVersion: " + foundVersion.ToString());

                                currentVersion = new torneTec.SetupGen.Helpers.MsiVersion(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDVersion);
                                Logger.Instance.LogTraceMessage("currentVersion: " + currentVersion.ToString());

                                if (foundVersion >= currentVersion)
                                {
                                    Logger.Instance.LogTraceMessage("Skipping: DisplayVersion found: " + foundVersion.ToString() + ", current setup " + currentVersion.ToString() + " is equal or older");
                                    continue;
                                }
                            }
                            else
                            {
                                Logger.Instance.LogTraceMessage("Skipping: No DisplayVersion found");
                                continue;
                            }

                            ArpEntry arpEntry;
                            try
                            {
                                // A key that passed every filter but cannot become an ArpEntry is
                                // dropped on its own, and the scan continues.
                                arpEntry = new ArpEntry(keyName);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.LogTraceMessage("Could not create object of key: " + keyName + ". Reason: " + ex.Message);
                                continue;
                            }

                            Logger.Instance.LogTraceMessage("Found older arp: " + keyName);
                            arpCandidates[keyName] = arpEntry;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the inner try, such as a bad cast or a version parse error,
                // discards the candidates gathered so far.
                Logger.Instance.LogErrorMessage("Cold not find old releases. Reason: " + ex.Message);
                return new Dictionary<string, ArpEntry>();
            }
            return arpCandidates;
        }

        /// <summary>
        /// Runs another uninstallation from the ARP entry.
        /// </summary>
        /// <param name="exeFullPath">The executable full path.</param>
        /// <returns>Exit code of the program</returns>
        public int RunMasterSetupCascadedUninstall(string exeFullPath)
        {
            // -99 stands for every failure here: an empty path, a missing file, a null process or
            // a launch exception.
            int Status = -99;

            if (string.IsNullOrEmpty(exeFullPath))
                return Status;

            if (!File.Exists(exeFullPath))
                return Status;

            ProcessStartInfo startInfo = new()
            {
                UseShellExecute = false,
                FileName = exeFullPath
            };

            startInfo.EnvironmentVariables["SEE_MASK_NOZONECHECKS"] = "1";

            if (MsCmdLineStates.VerboseCmd)
            {
                // The fixed uninstall flags are passed to the other master setup, and --verbose is
                // appended only when this run is itself verbose.
                startInfo.Arguments = "--uninstall --ignorependingreboot --noreboot --verbose";
            }
            else
            {
                startInfo.Arguments = "--uninstall --ignorependingreboot --noreboot";
            }

            try
            {
                Logger.Instance.LogTraceMessage("Executing FileName: <" + startInfo.FileName + ">");
                Logger.Instance.LogTraceMessage("Commandline Arguments: <" + startInfo.Arguments + ">");

                using (Process exeProcess = Process.Start(startInfo))
                {
                    if (exeProcess != null)
                    {
                        // Waits without a timeout, so a child that hangs also blocks this session.
                        exeProcess.WaitForExit();

                        // Retrieve the app's exit code
                        Status = exeProcess.ExitCode;
                    }
                    else
                    {
                        Logger.Instance.LogErrorMessage("Could not create process for: " + startInfo.FileName);
                        Status = -99;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike RunBootStrapper, a launch exception is only logged as a warning and is
                // reported through the -99 status, not rethrown.
                Logger.Instance.LogWarningMessage("Could not create process for: " + startInfo.FileName + " Reason: " + ex.Message);
            }

            return Status;
        }

        /// <summary>
        /// Returns the installed DisplayVersion of the main product when it is strictly higher than
        /// the DVD product's DisplayVersion. Otherwise it returns an empty string, which also
        /// covers a missing key, a missing marker, a missing main ARP entry and any exception.
        /// </summary>
        public string FindNewerGrVersionInstalled()
        {
            string newerVersionString = string.Empty;

            try
            {
                string productCode = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups[0].MainProductCodeS.ToString("B").ToUpper();
                Guid increaseItemGuid = new Guid(productCode);
                // The DVD version comes from the product setup keyed by the same main product
                // code. If that lookup or the cast throws, the catch below returns empty.
                string prodinfoDisplayVersion = ((DsSetupBase)InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[increaseItemGuid]).DisplayVersion;

                string uNinstallRegEntry = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode;
                Logger.Instance.LogTraceMessage("Searching for newer version in ARP: " + uNinstallRegEntry);

                using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey(uNinstallRegEntry, false))
                {
                    if (installKey != null)
                    {
                        // Both the marker value on the key and an existing ArpMainEntry are
                        // required. If either is missing, the result stays empty.
                        if (installKey.GetValueNames().Any(valueName => valueName == "torneTecCreated") && new ArpMainEntry(productCode).RegKeyExists)
                        {
                            string displayVersion = (string)installKey.GetValue("DisplayVersion");

                            if (!string.IsNullOrEmpty(displayVersion))
                            {
                                MsiVersion installedVersion = new MsiVersion(displayVersion);
                                Logger.Instance.LogTraceMessage("installedVersion: " + installedVersion.ToString());

                                MsiVersion currentVersion = new MsiVersion(prodinfoDisplayVersion);
                                Logger.Instance.LogTraceMessage("currentVersion: " + currentVersion.ToString());

                                // The test is strictly greater: installed 3.1.0 against DVD 3.0.0
                                // returns "3.1.0", while equal versions return empty.
                                if (installedVersion > currentVersion)
                                {
                                    newerVersionString = displayVersion;

                                    Logger.Instance.LogTraceMessage("Newer version found: " + newerVersionString);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Instance.LogTraceMessage("Setup " + productCode + " is not installed.");
                    }
                }
            }
            catch (Exception)
            {
                newerVersionString = string.Empty;
            }

            return newerVersionString;
        }

        /// <summary>
        /// Works like FindNewerGrVersionInstalled with the comparison reversed, returning the
        /// installed DisplayVersion only when it is strictly lower than the DVD's.
        /// </summary>
        public string FindOlderGrVersionInstalled()
        {
            string olderVerionString = string.Empty;

            try
            {
                string productCode = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups[0].MainProductCodeS.ToString("B").ToUpper();
                Guid increaseItemGuid = new Guid(productCode);
                string prodinfoDisplayVersion = ((DsSetupBase)InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[increaseItemGuid]).DisplayVersion;

                string uNinstallRegEntry = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode;
                Logger.Instance.LogTraceMessage("Searching for older version in ARP: " + uNinstallRegEntry);

                using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey(uNinstallRegEntry, false))
                {
                    if (installKey != null)
                    {
                        if (installKey.GetValueNames().Any(valueName => valueName == "torneTecCreated") && new ArpMainEntry(productCode).RegKeyExists)
                        {
                            string displayVersion = (string)installKey.GetValue("DisplayVersion");

                            if (!string.IsNullOrEmpty(displayVersion))
                            {
                                MsiVersion installedVersion = new MsiVersion(displayVersion);
                                Logger.Instance.LogTraceMessage("installedVersion: " + installedVersion.ToString());

                                MsiVersion currentVersion = new MsiVersion(prodinfoDisplayVersion);
                                Logger.Instance.LogTraceMessage("currentVersion: " + currentVersion.ToString());

                                // For example, installed 2.9 against DVD 3.0 returns "2.9", and
                                // equal versions return empty.
                                if (installedVersion < currentVersion)
                                {
                                    olderVerionString = displayVersion;

                                    Logger.Instance.LogTraceMessage("Older version found: " + olderVerionString);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Instance.LogTraceMessage("Setup " + productCode + " is not installed.");
                    }
                }
            }
            catch (Exception)
            {
                // Lookup and parse failures are reported the same way as no older install, so
                // callers cannot tell an error apart from an absent version.
                olderVerionString = string.Empty;
            }

            return olderVerionString;
        }

        /// <summary>
        /// True only for SetupKindInformation products whose MSI product code already reports an
        /// installed version. Every other setup kind returns false.
        /// </summary>
        bool CheckUnchangedInstallPath(DsProduct product)
        {
            if (product.SetupInfoXml.SetupKind == SetupKindEnum.SetupKindInformation)
            {
                // Only if some product of the package is already installed
                if (!string.IsNullOrEmpty(MsiHelper.InternalMsiHelper.GetInstalledProductVersion(product.MsiProductCode)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
