using System;
using System.Collections.Generic;
using torneTec.SetupGen.Bootstrapper.ErrorStates;
using torneTec.SetupGen.Helpers.MsInstallerInterface;
using torneTec.SetupGen.Helpers.MsiGuid;
using System.IO;
using System.Text;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.Helpers.Arp;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using torneTec.SetupGen.Helpers.MsiFileAccess;
using torneTec.SetupGen.Helpers;
using System.Collections;
using System.Collections.ObjectModel;
using torneTec.SetupGen.Helpers.Parser;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// Manages MSI files and associated bootstrapper information.
    /// </summary>
    public class InstallerFileStore
    {
        #region Members

        private IList<InstallerFile> m_InstallerFiles = new List<InstallerFile>(); // list of InstallerFile objects in the same order as they are within the msi sequence
        private IList<InstallerFileInfo> m_InstallerFileInfos = new List<InstallerFileInfo>(); // list of InstallerFileInfos objects in the same order as they are within the msi sequence
        private byte[] m_PackageDbData;
        private byte[] m_ActionDbData;
        #endregion

        #region Properties

        internal IList<InstallerFile> InstallerFiles
        {
            get { return m_InstallerFiles; }
        }

        internal IList<InstallerFileInfo> InstallerFileInfos
        {
            get { return m_InstallerFileInfos; }
            private set { m_InstallerFileInfos = value; }
        }

        internal byte[] PackageDbData
        {
            get { return m_PackageDbData; }
            private set { m_PackageDbData = value; }
        }

        internal byte[] ActionDbData
        {
            get { return m_ActionDbData; }
            set { m_ActionDbData = value; }
        }
        /// <summary>
        /// Holds the install information of a single MSI file.
        /// </summary>
        public class InstallerFileInfo
        {
           #region Members

            private string pathName;			// the path with filename for this msi file
            private string productCode;			// the product code GUID for this msi file
            private uint installSequence;		// for importance of install sequence we also keep in here the install sequence number of this msi file
            private IList<Guid> featureGuids;	// the Guids for all available features in this package (in the order for install sequence)
            private IList<string> featureIds;   // the Ids for all available features in this package (is the same order as the Guids) - we need the ids as we don't know which feature Guids are installable product-features
            #endregion

            #region Properties

            internal string PathName
            {
                get { return pathName; }
                set { pathName = value; }
            }

            internal string ProductCode
            {
                get { return productCode; }
                set { productCode = value; }
            }

            internal uint InstallSequence
            {
                get { return installSequence; }
                set { installSequence = value; }
            }

            internal IList<Guid> FeatureGuids
            {
                get { return featureGuids; }
                set { featureGuids = value; }
            }

            internal IList<string> FeatureIds
            {
                get { return featureIds; }
                set { featureIds = value; }
            }

            #endregion

        }

        #endregion

        #region CTOR



        /// <summary>
        /// Initializes an instance of the InstallerFileStore class.
        /// </summary>
        /// <param name="searchPath">The path where MSI files are located.</param>
        /// <param name="wildcard">The MSI file wildcard.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="searchPath"/> or <paramref name="wildcard"/> is null or an empty string.</exception>
        /// <exception cref="MsInstallerInterface.MsiAccessException">
        /// Thrown if the files satisfying the search criteria could not be found, could not be opened, or database access failed.
        /// In the event that the MSI files could not be found this exception is wrapped around an exception of type <see cref="System.IO.IOException"/>
        /// that explains in more detail why no MSI files are accessible.
        /// </exception>
        internal InstallerFileStore(string searchPath, string wildcard)
        {
            if (string.IsNullOrEmpty(searchPath))
            {
                throw new ArgumentNullException("searchPath", "searchPath must not be empty.");
            }

            if (string.IsNullOrEmpty(wildcard))
            {
                throw new ArgumentNullException("wildcard", "wildcard must not be empty.");
            }

            Logger.Instance.LogTraceMessage("Collecting MSI files from path \"{0}\", MSI wildcard: \"{1}\"", searchPath, wildcard);

            string[] filePaths;

            try
            {
                filePaths = Directory.GetFiles(searchPath, wildcard, SearchOption.AllDirectories);

                //we need the same number of entries in InstallerFiles and InstallerFileInfos as msi-files are avaiiable
                //we also need the entries already before we open the msi's as we are using the msi-install-sequences to resort the lists
                for (int i = 0; i < filePaths.Length; i++)
                {
                    InstallerFiles.Add(null);
                    InstallerFileInfos.Add(null);
                }

                Logger.Instance.LogTraceMessage("Found the following MSI files:");

                foreach (string filePath in filePaths)
                {
                    Logger.Instance.LogTraceMessage("    {0}", filePath);
                }
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("Error collecting MSI files in path \"{0}{1}\", exception: \"{2}\".", searchPath, wildcard,
                                                ex.Message);
                Logger.Instance.LogFatalMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));

                throw new MsiAccessException("Error collecting MSI files in path \"" + searchPath + wildcard + "\".", ex);
            }

            foreach (string path in filePaths)
            {
                Logger.Instance.LogTraceMessage("Processing MSI file \"{0}\".", path);

                InstallerFile msiFile = null;
                try
                {
                    msiFile = new InstallerFile(path);
                }
                catch (NotImplementedException ex)
                {
                    Logger.Instance.LogErrorMessage(ex.Message);
                    // This type is logged and rethrown unchanged, and is not wrapped in
                    // MsiAccessException as other open failures are.
                    throw;
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogFatalMessage("Error opening MSI file \"{0}\", exception: \"{1}\".", path, ex.Message);
                    Logger.Instance.LogFatalMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));

                    // CR-8788 clean up any msi files already open
                    foreach (InstallerFile cleanupMsiFile in InstallerFiles)
                    {
                        if (cleanupMsiFile != null)
                        {
                            cleanupMsiFile.Dispose();
                        }
                    }
                    InstallerFiles.Clear();
                    throw new MsiAccessException("Error opening MSI file \"" + path + "\".", ex);
                }

                // Get common properties of next msi as needed for later install the first msi in sequence witch recieves all info needed...

                string str;
                // The install sequence is read from the package's own info table, not taken from
                // file order; Directory.GetFiles returns paths in no guaranteed order.
                if (!msiFile.InfoStore.Info.TryGetValue("MsiInstallSequence", out str))
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    string error = "No msi install sequence found in MSI file \"" + path + "\".";
                    Logger.Instance.LogErrorMessage(error);
                    throw new MsiAccessException();
                }

                int instSeq;
                try
                {
                    instSeq = int.Parse(str);
                    // The range check sits inside the try, so the exception thrown here is caught
                    // and wrapped together with parse failures.
                    if (1 > instSeq)
                    {
                        throw new MsiAccessException("Invalid msi install sequence value in Table CT_BS_Info: must not be less than 1");
                    }
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogFatalMessage("Invalid msi install sequence value \"{0}\" found in MSI file \"{1}\", exception: \"{2}\".", str, path, ex.Message);
                    Logger.Instance.LogFatalMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));

                    throw new MsiAccessException("Invalid msi install sequence value \"" + str + "\" found in MSI file \"" + path + "\".", ex);
                }

                // Valid sequences run from 1 to the number of files found. For example, with 3
                // files, a package that claims sequence 4 means a file is missing and the run is
                // aborted. The 0 > instSeq test can never be true here, because values below 1
                // were already rejected above.
                if (0 > instSeq || filePaths.Length < instSeq)
                {
                    string error = string.Format("Msi install sequence value (\"{1}\") out of range in MSI file \"{0}\". Maybe one or more recommended .msi files are missing!",
                                                 path, str);

                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogErrorMessage(error);
                    throw new MsiAccessException(error);
                }

                // Check if sequence number is not yet in use ... 
                if (null != InstallerFiles[instSeq - 1])
                {
                    string error = string.Format("Duplicate sequence number \"{0}\" found in MSI file \"{1}\".", instSeq, path);

                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogErrorMessage(error);
                    throw new MsiAccessException(error);
                }

                // ... and then insert entries in lists according to their installsequence
                InstallerFiles[instSeq - 1] = msiFile;

                // Only the package with sequence 1 supplies the suite-wide ProductCode,
                // UpgradeCode, cached database blobs and timestamp. MsiSeqCount is the list
                // length, which equals the file count because of the pre-fill.
                if (instSeq == 1) // secure other generel data of first msi
                {
                  Globals.Properties.AddProperty("ProductCode", InstallerFiles[0].ProductCode);
                  Globals.Properties.AddProperty("UpgradeCode", InstallerFiles[0].UpgradeCode);
                  // cache this msi's PackageDbData here for later use in package export
                  // added CR-8506: save this cabinet for later extraction of version information in package export
                  PackageDbData = InstallerFiles[0].GetPackageDbData();
                  ActionDbData = InstallerFiles[0].GetActionDbData();
                  Globals.Properties.AddProperty("CreationTimestamp", InstallerFiles[0].CreationTimeStamp);
                  Globals.Properties.AddProperty("MsiSeqCount", this.InstallerFiles.Count.ToString());
                }

                // Every package also publishes its own codes under a numbered key. For example,
                // sequence 2 writes ProductCode_Seq2 and UpgradeCode_Seq2.
                Globals.Properties.AddProperty("ProductCode_Seq" + instSeq, InstallerFiles[instSeq - 1].ProductCode);
                Globals.Properties.AddProperty("UpgradeCode_Seq" + instSeq, InstallerFiles[instSeq - 1].UpgradeCode);

                InstallerFileInfo instFileInfo = new InstallerFileInfo();
                instFileInfo.PathName = path;
                instFileInfo.ProductCode = msiFile.ProductCode;
                instFileInfo.InstallSequence = (uint)instSeq;
                instFileInfo.FeatureGuids = new List<Guid>();
                instFileInfo.FeatureIds = new List<string>();

                Logger.Instance.LogTraceMessage("Collecting installable features from the msi-features.");

                foreach (MsiFeature msiFeature in msiFile.MsiFeatures.Features)
                {
                    Guid featureGuid;
                    // Only features whose ID converts to a Guid are treated as installable. Others
                    // are dropped, so FeatureGuids and FeatureIds stay index-aligned.
                    if (MsiFeature.FeatureIdToGuid(msiFeature.FeatureID, out featureGuid))
                    {
                        Logger.Instance.LogTraceMessage( "Found feature \"{0}\", ID \"{1}\".", featureGuid, msiFeature.FeatureID);
                        instFileInfo.FeatureGuids.Add(featureGuid);
                        instFileInfo.FeatureIds.Add(msiFeature.FeatureID);
                    }
                    else
                    {
                        Logger.Instance.LogTraceMessage( "MsiFileStore: Ignoring feature \"{0}\" that does not have a valid Guid in its name.", msiFeature.FeatureID);
                    }
                }

                Logger.Instance.LogTraceMessage("Finished collecting installable features from the msi-features.");

                InstallerFileInfos[instSeq - 1] = instFileInfo;

                Logger.Instance.LogTraceMessage("Finished processing MSI file \"{0}\".", path);
                Logger.Instance.LogTraceMessage("Disposing the msi database interface.");
                // The database is closed once its details are copied into InstallerFileInfo. Later
                // install, repair and uninstall work from that info and from product codes, not
                // from open handles.
                msiFile.CloseMsiFile();
            }
            // InstallerFiles was pre-filled with one entry per path, so this count is zero only
            // when the search found no files.
            if (0 == InstallerFiles.Count)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("No MSI file found in path \"" + searchPath + wildcard + "\".");
                throw new MsiAccessException("No MSI file found in path \"" + searchPath + wildcard + "\".");
            }
        }

        /// <summary>
        /// Initializes an instance of the InstallerFileStore class from a MSI file info list string. We need this as we can't keep the info of our msi-files open between our BSBs!
        /// </summary>
        /// <param name="msiFileInfoString">MSI file info list as compact string from a previous file store instance.</param>
        internal InstallerFileStore(string msiFileInfoString)
        {
            // This constructor rebuilds only InstallerFileInfos from saved text. InstallerFiles
            // stays empty and the database blobs stay null, so code that needs open packages
            // cannot use an instance built this way.
            InstallerFileInfoListFromString(msiFileInfoString);
        }

        /// <summary>
        /// Initializes an empty InstallerFileStore instance.
        /// </summary>
        private InstallerFileStore()
        {
            
        }

        #endregion

        #region Public methods

        ///<summary>
        ///Installs products in all MSI files.
        ///</summary>
        ///<remarks>
        /// The installFeatureGuids list must contain all features that should be installed.
        /// Features which are not the installFeatureGuids list will be uninstalled.
        /// If the list is null then all features will be installed.
        ///</remarks>
        ///<param name="mainProductCode">Product code of the main product. This is used to identify the Arp entry for later ARP updates.</param>
        ///<param name="transactionName">MSI transaction name for install rollback.</param>
        ///<param name="installProperties">MSI install properties.</param>
        ///<param name="installFeatureGuids">Guids of Msi features to install.</param>
        ///<param name="bootstrapperPathName">Path and filename of the bootstrapper that performed the install operation. This is written to the Arp entry.</param>
        ///<returns>Unique identifier of the ARP entry containing information about the products installed by this invokation of MsiInstall</returns>
        ///<exception cref="System.ArgumentNullException">Thrown if <paramref name="mainProductCode"/> or <paramref name="transactionName"/> is null or an empty string; or <paramref name="bootstrapperPathName"/> is null.</exception>
        ///<exception cref="MsInstallerInterface.MsiAccessException">
        /// Thrown if the Arp entry for this MSI file cannot be determined. This exception is wrapped around an exception explaining in more detail why
        /// the Arp entry could not be determined.
        /// </exception>
        ///<exception cref="MsInstallerInterface.MsiInstallException">Thrown if any MSI operation failed. Further exception details are retrieved from the MSI error record.</exception>
        internal static string Install(string mainProductCode, string transactionName, IDictionary<string, string> installProperties, ICollection<Guid> installFeatureGuids, string bootstrapperPathName)
        {
            // This is the same dictionary object the caller passed, not a copy, so the removals
            // below also change the caller's dictionary. Removing ProductCode and UpgradeCode
            // keeps caller properties from overriding the per-package codes.
            var installPropertiesForSecurity = installProperties;
            installPropertiesForSecurity.Remove("ProductCode");     // don't allow installProperties to override the product code for single products of the package
            installPropertiesForSecurity.Remove("UpgradeCode");

            // Only on success all MSIs will write this property: thus nonzero indicates error
            Globals.Properties.AddProperty("_BsMsiInstallFailed", "1");

            if (string.IsNullOrEmpty(mainProductCode))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                throw new ArgumentNullException("mainProductCode", "mainProductCode must not be empty.");
            }

            // The install works from the global store's file infos, not from this instance. An
            // empty list is rejected, but the exception names transactionName.
            if (null == Globals.InstallerFiles.InstallerFileInfos || 0 == Globals.InstallerFiles.InstallerFileInfos.Count)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                throw new ArgumentNullException("transactionName", "transactionName must not be empty.");
            }

            if (string.IsNullOrEmpty(transactionName))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                throw new ArgumentNullException("transactionName", "transactionName must not be empty.");
            }

            if (null == bootstrapperPathName)
            {
                throw new ArgumentNullException("bootstrapperPathName", "bootstrapperPathName must not be null.");
            }
            bool createArpEntry = false;
            bool success = true;
            bool commit = true;
            // Because null is rejected just above, newInstall depends only on whether the path is
            // non-empty. An empty path means maintenance of an existing instance, and it also
            // suppresses the ARP entry below.
            bool newInstall = null != bootstrapperPathName && 0 != bootstrapperPathName.Length;
            // The last digit of the main product code selects the instance. '0' or the null char
            // means the default instance, for which no instance properties or product code
            // rewriting are applied.
            char instanceDigit = InstanceGuids.GetLastDigit(mainProductCode);

            StringBuilder properties = PropertiesToString(installPropertiesForSecurity, mainProductCode);

            uint transactionId;
            var msiResult = MsiBeginTransaction(transactionName, out transactionId);
            if (msiResult != 0)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                Logger.Instance.LogFatalMessage("Can't begin MSI installation sequence. The returned error was: {0} (0x{0:x8}).", msiResult);
                Logger.Instance.LogFatalMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));
                throw new MsiInstallException(string.Format("Can't begin MSI installation sequence. The returned error was: {0} (0x{0:x8}).", msiResult));
            }

            // The path extension value is set before the transaction work and removed in the
            // finally block below, so a throw still removes it.
            Helpers.SetPathExtensionRegistryValue();
            string arpEntryGuid;
            
            try
            {
                ICollection<string> allInstalledFeatures = new Collection<string>();
                foreach (InstallerFileInfo fileInfo in Globals.InstallerFiles.InstallerFileInfos)
                {
                    Logger.Instance.LogInfoMessage("Processing msi file \"{0}\".", fileInfo.PathName);
                    StringBuilder msiProperties = new StringBuilder();
                    // Instance properties are prepended to each package's command line. In
                    // maintenance, the package's product code has its last digit replaced with the
                    // instance digit so the right installed instance is addressed.
                    if ('0' != instanceDigit && (char)0 != instanceDigit)
                    {
                        string newInnerInstanceProductCode = null;
                        if (!newInstall)
                        {
                            // not install: we are maintaining and have to set correct main product code in property store
                            // we need for use later in ARP creation
                            newInnerInstanceProductCode = InstanceGuids.ReplaceLastDigit(fileInfo.ProductCode, instanceDigit);
                        }

                        CreateInstanceCommandLineProperties(msiProperties, instanceDigit, newInstall, newInnerInstanceProductCode);
                    }

                    ICollection<string> msiFeaturesToInstall = new Collection<string>();
                    ICollection<string> msiFeaturesToUninstall = new Collection<string>();

                    // A package with no feature to add or remove is skipped entirely and does not
                    // count toward creating the ARP entry.
                    if (!CollectFeaturesToInstall(fileInfo, installFeatureGuids, ref msiFeaturesToInstall, ref msiFeaturesToUninstall, ref allInstalledFeatures))
                    {
                        Logger.Instance.LogInfoMessage("Skipping msi file \"{0}\", because no feature needs to be installed or uninstalled.", fileInfo.PathName);
                        continue;
                    }

                    Logger.Instance.LogInfoMessage("Installing msi file \"{0}\".", fileInfo.PathName);
                    //
                    // we have something to install
                    // 
                    createArpEntry = true;
                    try
                    {
                        msiResult = MsiInstall(fileInfo, msiProperties.ToString() + properties.ToString(), msiFeaturesToInstall, msiFeaturesToUninstall);
                    }
                    catch (Exception ex)
                    {
                        ErrorState.PreMsiErrorLevel_3 = -100;

                        Logger.Instance.LogErrorMessage("Failed to call MsiInstall. Reason: {0}", ex.Message);
                        throw;
                    }

                    if (msiResult == 0)
                    {
                        Logger.Instance.LogInfoMessage("MsiInstallProduct(): successful");
                        continue;
                    }
                    // Any nonzero result stops the loop and ends the transaction with a rollback.
                    // 0xA0000003 is the value MsiInstall returns after it has already logged an
                    // exception, so it skips the second round of logging.
                    commit = false;

                    if (0xA0000003u == msiResult)
                    {
                        break;
                    }

                    ErrorState.PreMsiErrorLevel_3 = -100;
                    Logger.Instance.LogErrorMessage("MsiInstallProduct() for MSI file \"{0}\" returned error code: {1} (0x{1:x8})", fileInfo.PathName, msiResult);
                    Logger.Instance.LogErrorMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));
                    Logger.Instance.LogErrorMessage("See msi logs for more details.");
                    break;
                }
                LogNotInstalledRequestedFeatures(installFeatureGuids, allInstalledFeatures);
                // This is reached after the loop finishes or breaks, and commits only when no
                // package failed.
                msiResult = MsiEndTransaction(commit);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogErrorMessage("Exception occurred during install: {0}", ex.Message);
                Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                commit = false;
                // unconditional rollback. Even if commit set to true. 
                // In this case commit is intended for ARP. We don't want to fill the ARP after this exception.
                msiResult = MsiEndTransaction(commit);	// check returned error code will overwrite success var
            }
            finally
            {
                // msiResult holds the last value assigned: the end-transaction result, or the
                // begin result if the first step threw. A reboot code from end transaction has
                // already been mapped to 0.
                success = (msiResult == 0);				// msi install errorlevel value overwrites the success variable
                // Put RemovePathExtension in finally block as an exception in transaction should also trigger this
                Helpers.RemovePathExtensionRegistryValue();
            }

            ///
            /// Write ARP entry
            /// 
            
            arpEntryGuid = String.Empty;  // reset 
            // The ARP entry is written only if at least one package was processed, the transaction
            // committed, and this is a new install with a bootstrapper path. Maintenance with an
            // empty path never writes it.
            if (createArpEntry && success && commit && (0 != bootstrapperPathName.Length))
            {
                Logger.Instance.LogTraceMessage("Create ARP entry.");

                string releaseVersion = Globals.Properties.GetProperty("RELEASEVERSION");
                if (null != releaseVersion)
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"ReleaseVersion\" property to \"" + releaseVersion + "\".");
                    Globals.InfoStore.Info["ReleaseVersion"] = releaseVersion;
                }

                string creationTimeStamp = Globals.Properties.GetProperty("CreationTimestamp");
                if (!string.IsNullOrEmpty(creationTimeStamp))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"CreationTimestamp\" property.");
                    Globals.InfoStore.Info["CreationTimestamp"] = creationTimeStamp;
                }

                string preRelease = Globals.Properties.GetProperty("PRERELEASE");
                // GetProperty must return non-null for PRERELEASE here, because Equals is called
                // on the result without a null check.
                if (preRelease.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"PreRelease\" property.");
                    Globals.InfoStore.Info["PreRelease"] = preRelease;
                }

                Logger.Instance.LogInfoMessage("Setting the ARP \"SystemComponent\" property to \"1\".");
                // SystemComponent=1 is the standard Windows uninstall value that hides this entry
                // from the Add/Remove Programs list.
                Globals.InfoStore.Info["SystemComponent"] = "1";

                // Path to a bootstrapper of this particular release
                string displayIcon = Globals.Properties.GetProperty("InstalledBootstrapperPath");
                if (!string.IsNullOrEmpty(displayIcon))
                {
                    displayIcon = Path.Combine(displayIcon, "BootStrapper.exe");
                    Logger.Instance.LogInfoMessage("Setting the ARP \"DisplayIcon\" property to \"" + displayIcon + "\".");
                    Globals.InfoStore.Info["DisplayIcon"] = displayIcon;
                }

                string instanceName = Globals.Properties.GetProperty("INSTANCE");
                if (!string.IsNullOrEmpty(instanceName))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"INSTANCE\" property to \"" + instanceName + "\".");
                    Globals.InfoStore.Info["INSTANCE"] = instanceName;
                }

                string dSTargetDir = Globals.Properties.GetProperty("DSTARGETDIR");
                if (!string.IsNullOrEmpty(dSTargetDir))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"InstallLocation\" property to \"" + dSTargetDir + "\".");
                    Globals.InfoStore.Info["InstallLocation"] = dSTargetDir;
                }
                else
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogErrorMessage("The global \"DSTARGETDIR\" property is not set. Can't set the \"InstallLocation\" value in the ARP entry.");
                }

                Logger.Instance.LogTraceMessage(string.Format("Setting the ARP \"{0}\" property to \"{1}\".", "InstallProperties",
                                                              properties));
                Globals.InfoStore.Info["InstallProperties"] = properties.ToString();

                // For a non-default instance, the display name gets the instance suffix and the
                // main product code is stored, so separate instances can be told apart in ARP.
                if ('0' != instanceDigit && (char)0 != instanceDigit)
                {
                    // change Display name

                    string displayName;
                    if (!Globals.InfoStore.Info.TryGetValue("DisplayName", out displayName))
                    {
                        Logger.Instance.LogInfoMessage("No \"DisplayName\" value found. Can't adjust for instance installation.");
                    }
                    else
                    {
                        string suffix = Helpers.GetDisplayInstanceName(mainProductCode);
                        if (!string.IsNullOrEmpty(suffix))
                        {
                            displayName = displayName + " " + suffix;
                        }
                        Globals.InfoStore.Info["DisplayName"] = displayName;
                    }

                    Globals.InfoStore.Info["MAINPRODUCTCODE"] = mainProductCode;
                }

                List<string> installedMsiProductCodes = new List<string>();
                // Each package's product code is recorded once, rewritten to the instance's code
                // when an instance digit applies. Uninstall and repair later read this list back
                // from the ARP entry.
                foreach (InstallerFileInfo fileInfo in Globals.InstallerFiles.InstallerFileInfos)
                {
                    // The duplicate check compares the untransformed code against stored codes,
                    // which are transformed for an instance. Under an instance digit it may
                    // therefore not catch repeats.
                    if (installedMsiProductCodes.Contains(fileInfo.ProductCode))
                    {
                        continue;
                    }
                    var installedProductCode = fileInfo.ProductCode;
                    if ('0' != instanceDigit && (char)0 != instanceDigit)
                    {
                        installedProductCode = InstanceGuids.ReplaceLastDigit(installedProductCode, instanceDigit);
                    }
                    installedMsiProductCodes.Add(installedProductCode);
                }

                var arpEntry = new ArpMainEntry(mainProductCode, Globals.InfoStore.Info, installedMsiProductCodes);

                // keep install: add refCounter register to ARP data
                string keepInstallProperty = Globals.Properties.GetProperty("_BsKeepInstallRefCounterKey");
                if (!string.IsNullOrEmpty(keepInstallProperty))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"" + keepInstallProperty + "\" property to \"" + Globals.Properties.GetProperty("_BsKeepInstallRefCounter") + "\".");
                    
                    // int.Parse throws if the counter property is missing or not numeric whenever
                    // the key property is set. That exception is not caught in this method.
                    RegistryData keepInstallCount = new RegistryData(RegistryValueKind.DWord, int.Parse(Globals.Properties.GetProperty("_BsKeepInstallRefCounter")));
                    arpEntry.Values.Add("RefCount#" + keepInstallProperty, keepInstallCount);
                }

                // add referenced package 
                var referencedPackage = Globals.Properties.GetProperty("ReferencedReleases");
                if (!string.IsNullOrEmpty(referencedPackage))
                {
                    Logger.Instance.LogInfoMessage("Setting the ARP \"ReferencedReleases\" property to \"" + referencedPackage + "\".");

                    var referencedReleases = new RegistryData(RegistryValueKind.String, referencedPackage);
                    arpEntry.Values.Add("ReferencedReleases", referencedReleases);
                }

                // Write ARP entry
                arpEntryGuid = arpEntry.WriteArpEntryToRegistry(bootstrapperPathName);
                Logger.Instance.LogInfoMessage("ARP entry created in {0}.", arpEntryGuid);
            }
            else
            {
                Logger.Instance.LogInfoMessage("Nothing installed, install failed or no entry requested: skipping creation of ARP entry.");
            }

            // Only on success all MSIs will write this property: thus nonzero indicates error
            if (success && commit)
            {
                Globals.Properties.DeleteProperty("_BsMsiInstallFailed");
                // keep a flag if msi install successfull for later to set as OldProducts flag
                Globals.Properties.AddProperty("_BsMsiInstallSuccessful", "1");
            }

            return arpEntryGuid;
        }

        private static void LogNotInstalledRequestedFeatures(ICollection<Guid> installGuids, ICollection<string> allInstalledFeatures)
        {
            // A null or empty request list means no specific features were required, so nothing
            // can be missing.
            if (null == installGuids || 0 == installGuids.Count)
            {
                return;	// no law which features have to be installed
            }

            ICollection<Guid> allFeatureGuids = new Collection<Guid>();
            foreach (string st in allInstalledFeatures)
            {
                Guid featureId;
                if (MsiFeature.FeatureIdToGuid(st, out featureId))
                {
                    allFeatureGuids.Add(featureId);
                }
            }

            bool firstMessage = false;
            foreach (Guid guid in installGuids)
            {
                if (!allFeatureGuids.Contains(guid))
                {
                    if (!firstMessage)
                    {
                        ErrorState.PreMsiErrorLevel_3 = -100;
                        Logger.Instance.LogErrorMessage("The following feature GUDs where not found in any msi file and therefore are not installed:");
                        firstMessage = true;
                    }
                    Logger.Instance.LogErrorMessage("  {0}", guid);
                }
            }
        }

        /// <summary>
        /// The result starts with MAINPRODUCTCODE and then adds each property as Key="value" with
        /// variables expanded. For example, {INSTALLDIR: C:\x} gives " MAINPRODUCTCODE={guid}
        /// INSTALLDIR="C:\x" ". Keys are not quoted and values are not escaped.
        /// </summary>
        private static StringBuilder PropertiesToString(IDictionary<string, string> installProperties, string mainProductCode)
        {
            // Turn the properties dictionary into a string that will be used on commandline... 
            StringBuilder properties = new StringBuilder(" ");

            // so set msi global MAINPRODUCTCODE property (to later identify "main" product even in non-top-level installations)
            properties.Append("MAINPRODUCTCODE");
            properties.Append("=");
            properties.Append(mainProductCode);
            properties.Append(" ");

            try
            {
                if (null != installProperties && 0 != installProperties.Count)
                {
                    foreach (KeyValuePair<String, string> kvp in installProperties)
                    {
                        string value = VariablePattern.ReplaceVariables(kvp.Value);
                        properties.Append(kvp.Key);
                        properties.Append("=\"");
                        properties.Append(value);
                        properties.Append("\" ");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage("Error while processing properties: {0}", ex.Message);
                // A failure here sets the GUI error level, unlike the pre-MSI level used elsewhere
                // in this class, and is rethrown.
                ErrorState.GuiMsiErrorLevel_6 = -100000;
                throw;
            }
            return properties;
        }


        /// <summary>
        /// Gets the full <see cref="LocalPackage"/> path of the Msi product in the local cache.
        /// </summary>
        /// <remarks>
        /// This function retrieves the package's ProductCode from Globals.Properties.
        /// If there is no ProductCode no information can be determined and this function returns a blank string.
        /// </remarks>
        /// <param name="specifiedProductCode">Contains the wanted Productcode which possibly differs from the Global store on SoftwareDBG-Subcomponent installation</param>
        /// <returns>Full path of the package in the local cache or a blank string if the path could not be determined.</returns>
        internal string GetLocalMsiPackageForMaintenance(string specifiedProductCode)
        {
            string result = string.Empty;
            string localPackage = string.Empty;
            string transformedMsiProductCode = string.Empty;

            // collect product code and transformed product code from global property store 
            if (String.IsNullOrEmpty(specifiedProductCode))
            {
                transformedMsiProductCode = Globals.Properties.GetProperty("ProductCode");
            }
            else
            {
                transformedMsiProductCode = specifiedProductCode;
            }

            if (!string.IsNullOrEmpty(transformedMsiProductCode))
            {
                // The code is mapped to the instance-transformed product code before the lookup,
                // so the cached package of the current instance is returned.
                string transformedCommonGuid = Helpers.GetInstanceTransformedProductCode(transformedMsiProductCode);
                uint lastResult = MsInstallerComInterop.MsiGetProductInfo(transformedCommonGuid, "LocalPackage", out localPackage);
                Logger.Instance.LogInfoMessage("MsiGetProductInfo returns: {0}", lastResult.ToString());
                Logger.Instance.LogInfoMessage("LocalPackage of transformedMsiProductCode: {0} is <{1}>", transformedCommonGuid, localPackage);
                if (File.Exists(localPackage))
                {
                    result = localPackage;
                }
                else
                {
                    Logger.Instance.LogWarningMessage("LocalPackage not found for transformedMsiProductCode: {0}", transformedCommonGuid);
                }
            }
            else
            {
                Logger.Instance.LogWarningMessage("ProductCode not found in Property store!");
            }

            return result;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// This function corresponds to a piece of code in InstallMsiProducts() which is performed for multiple instances install.
        /// We created it to avoid code duplication (CR-8726/CR-8734).
        /// </summary>
        /// <param name="msiProperties">Properties for Msi commandline.</param>
        /// <param name="instanceChar">Last characters of product guid indicate the instance (last character of product guid of main product).</param>
        /// <param name="newInstall">Flag indicates if a new instance is installed (install) or an existing one is maintained (update/down-/uninstall).</param>
        /// <param name="productCode">Instance product code used for maintenance of an existing instance.</param>
        private static void CreateInstanceCommandLineProperties(StringBuilder msiProperties, char instanceChar, bool newInstall, string productCode)
        {
            // msiProperties is freshly created by the caller, so this check is always false there
            // and TRANSFORMS is always added. The value is ":" followed by the instance name.
            if (!msiProperties.ToString().Contains(" TRANSFORMS="))
            {
                // maintain only if not already part of arbitrary install properties - as of CR-8770 we are using ":instancename" as transformation: 
                // "TRANSFORMS":":instance1" means msi main product code is taken from ARP entry which is transformed known to "regular" ARP for managing
                // vendor may replace this transformation by another ARP entry by using an install property
                string insertString = Helpers.GetDSActualInstanceName();
                msiProperties.Append(" TRANSFORMS=\":");
                msiProperties.Append(insertString + "\"");
            }

            // now reformat rest...
            msiProperties.Append(" ");
            // A new instance and maintenance of an existing one need different MSI properties:
            // MSINEWINSTANCE versus MSIINSTANCEGUID with the instance's product code.
            if (newInstall)
            {
                // create new instance
                msiProperties.Append("MSINEWINSTANCE=1 ");
            }
            else
            {
                // use special guid for instance maintenance private property
                msiProperties.Append( "MSIINSTANCEGUID=" + productCode + " ");
            }
        }

        private static bool CollectFeaturesToInstall(InstallerFileStore.InstallerFileInfo msiInfo, ICollection<Guid> installGuids, ref ICollection<string> msiFeaturesToInstall, ref ICollection<string> msiFeaturesToUninstall, ref ICollection<string> globalFeaturesToInstall )
        {
            // A null request list means every installable feature is added, and none is removed.
            // An empty, non-null list means every feature is removed instead.
            if (null == installGuids)
            {
                // no law which features have to be installed: then install all features and return.
                foreach (string id in msiInfo.FeatureIds)
                {
                    msiFeaturesToInstall.Add(id);
                    globalFeaturesToInstall.Add(id);
                }
                return true;
            }

            // select features for install and uninstall
            foreach (Guid featureGuid in msiInfo.FeatureGuids)
            {
                // IndexOf finds the first match, so repeated Guids would all map to the first
                // feature ID. FeatureIds[index] relies on the two lists being aligned.
                int index = msiInfo.FeatureGuids.IndexOf(featureGuid);
                if (installGuids.Contains(featureGuid))
                {
                    msiFeaturesToInstall.Add(msiInfo.FeatureIds[index]);
                    globalFeaturesToInstall.Add(msiInfo.FeatureIds[index]);
                }
                else
                {
                    msiFeaturesToUninstall.Add(msiInfo.FeatureIds[index]);
                }
            }

            // This returns false only when the package has no installable features, because with a
            // non-null list each feature lands in one of the two collections.
            if (0 != msiFeaturesToInstall.Count || 0 != msiFeaturesToUninstall.Count)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static uint MsiBeginTransaction(string transactionName, out uint transactionId)
        {
            Logger.Instance.LogTraceMessage("Begin transaction.");
            uint rc;
            try
            {
                Logger.Instance.LogTraceMessage("MsiBeginTransaction(): TransactionName={0}", transactionName);
                IntPtr handle;
                // RollbackDisabled is passed as the transaction attribute. Failures are still
                // reported through the returned code, and callers end the transaction themselves.
                rc = MsInstallerComInterop.MsiBeginTransaction(transactionName, MsInstallerComInterop.MsiTransactionAttributes.RollbackDisabled, out transactionId,
                                                               out handle);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("Exception occurred while calling MsiBeginTransaction(): \"{0}\".", ex.Message);
                Logger.Instance.LogFatalMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                transactionId = 0;
                // Exceptions are turned into a private error code so that callers only have to
                // check a numeric result.
                return 0xA0000001u;
            }
            Logger.Instance.LogTraceMessage("Begin transaction result: {0} (0x{0:x8})", rc);
            return rc;
        }

        /// <summary>
        /// Install a single msi file int the msi transaction provided.
        /// This function cares for the installation of the specified features in one transaction.
        /// </summary>
        /// <remarks>
        ///  It disables the IACTIONREQUIRED flag for our installations thus NA messages wont have to be fetched.
        /// </remarks>
        /// <param name="msiFile">Msi file to install.</param>
        /// <param name="properties">Additional properties and their values as string (e.g. INSTALLDIR=\"c:\\temp\" VISIBLE=1).</param>
        /// <param name="msiFeaturesToInstall">Features to install.</param>
        /// <param name="msiFeaturesToUninstall">List of features which likely should get uninstalled (if already avaiable).</param>
        /// <returns>MSI return value.</returns>
        private static uint MsiInstall(InstallerFileStore.InstallerFileInfo msiFile, string properties, ICollection<string> msiFeaturesToInstall, ICollection<string> msiFeaturesToUninstall)
        {
            string path = "";
            string msiSearchPath = Globals.Properties.GetProperty("MsiSearchPath");
            // The drive or UNC prefix is stripped, and then everything before the first backslash.
            // For example, "D:\media\pkg" gives "\media\pkg", and "\\srv\share\pkg" gives
            // "\share\pkg".
            if (msiSearchPath.IndexOf(":") == 1 || msiSearchPath.IndexOf(@"\\") == 0)
            {
                path = msiSearchPath.Substring(2);
            }
            if (path.IndexOf(@"\") > 0)
            {
                path = path.Substring(path.IndexOf(@"\"));
            }

            uint msiResult;
            // In modify mode, the package's last used source is set to the search path so that MSI
            // can find its media without prompting. A failure only logs a warning.
            if ("1" == Globals.Properties.GetProperty("_BsModify"))
            {
                // Workaround [CR-16287] msi api change for SQLSERVICE prerequisite issue:
                // Set LastUsed source of the original sql installation medium (from ARP) acc.
                // to workaround description from:
                // https://support.microsoft.com/en-gb/help/3216436/kb3216436-make-sure-expression-failed-message-continues-to-appear-whe
                var compressedGuid = Helpers.GetInstanceTransformedProductCode(Globals.Properties.GetProperty("ProductCode"));
                var _result = 0U;
                try
                {
                    Logger.Instance.LogTraceMessage("Setting MsiSourceListSetInfo for MSIProductCode: {0}.", compressedGuid);
                    _result = Msi.MsiSourceListSetInfo(compressedGuid,
                         null,
                         0x00000004,
                         0x00000001,
                         "LastUsedSource",
                         Globals.Properties.GetProperty("MsiSearchPath"));
                }
                catch (Exception e)
                {
                    Logger.Instance.LogWarningMessage("Failed to set MsiSourceListSetInfo. Return value is: {0}. Reason: {1}. MSI will ask for source Media.", _result, e.Message);
                }
                if (_result != 0)
                {
                    Logger.Instance.LogWarningMessage("Failed to set MsiSourceListSetInfo. Return value is: {0}. MSI will ask for source Media.", _result);
                }
            }

            StringBuilder msiFeaturesList = new StringBuilder();
            StringBuilder msiFeaturesToUninstallList = new StringBuilder();
            foreach (string msiFeature in msiFeaturesToInstall)
            {
                msiFeaturesList.Append(msiFeature);
                msiFeaturesList.Append(",");
            }

            if (0 != msiFeaturesList.Length)
            {
                msiFeaturesList.Remove(msiFeaturesList.Length - 1, 1);
                msiFeaturesList.Insert(0, " Addlocal=\"");
                msiFeaturesList.Append("\"");
            }

            foreach (string msiFeature in msiFeaturesToUninstall)
            {
                msiFeaturesToUninstallList.Append(msiFeature);
                msiFeaturesToUninstallList.Append(",");
            }

            if (0 != msiFeaturesToUninstallList.Length)
            {
                msiFeaturesToUninstallList.Remove(msiFeaturesToUninstallList.Length - 1, 1);
                msiFeaturesToUninstallList.Insert(0, " Remove=\"");
                msiFeaturesToUninstallList.Append("\"");
            }

            StringBuilder commandLine = new StringBuilder();
            if (0 != msiFeaturesList.Length)
            {
                commandLine.Append(msiFeaturesList);
                commandLine.Append(" ");
            }

            // Regular behaviour: remove+install is not required/less safe: Remove if not installed
            // on request to not remove: remove+install (or install of misc features) acc. to "BsInstall" property set by GUI to avoid problem
            //              of corrupt uninstall payload code.
            if ("1" != Globals.Properties.GetProperty("_BsInstall") && 0 != msiFeaturesToUninstallList.Length)
            {
                commandLine.Append(msiFeaturesToUninstallList);
                commandLine.Append(" ");
            }

            // An empty command line means no feature to add or remove, so MsiInstallProduct is not
            // called and 0 is returned.
            if (0 != commandLine.Length)
            {
                if (0 != properties.Length)
                {
                    commandLine.Insert(0, properties + " ");
                }

                // Because each Insert goes at the front, the final order is MEDIAPACKAGEPATH, then
                // ALLUSERS and DSBOOTSTRAP, then the caller's properties, then the feature lists.
                commandLine.Insert(0, "ALLUSERS=1 DSBOOTSTRAP=1 ");
                commandLine.Insert(0, "MEDIAPACKAGEPATH=\"" + path + "\" ");

                // modify registry entry for x.msi package
                try
                {
                    // The product's SourceList media key is given the relative media path. A
                    // missing key is skipped, and any error is only traced.
                    var compressedGuid =
                        MsiGuid.GetCompressedGUID(Helpers.GetInstanceTransformedProductCode(msiFile.ProductCode));
                    Logger.Instance.LogTraceMessage(
                        "Transform GUID: \"{0}\" to compressed GUID \"{1}\"",
                        Helpers.GetInstanceTransformedProductCode(msiFile.ProductCode), compressedGuid);
                    // now open the correct, corresponding Regisry subkey:
                    RegistryKey sourceGuid =
                        Registry.LocalMachine.OpenSubKey(
                            @"SOFTWARE\Classes\Installer\Products\" + compressedGuid + @"\SourceList\Media", true);
                    if (sourceGuid != null)
                    {
                        sourceGuid.SetValue("MediaPackage", path, RegistryValueKind.String);
                        sourceGuid.Close();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogTraceMessage(ex.Message);
                    Logger.Instance.LogTraceMessage(ex.StackTrace);
                }

                Logger.Instance.LogTraceMessage("Install msi file: \"{0}\"", msiFile.PathName);
                Logger.Instance.LogTraceMessage("command line           : \"{0}\"", commandLine);
                Logger.Instance.LogTraceMessage("command line ToString(): \"{0}\"", commandLine.ToString());

                string sCommandline = commandLine.ToString();
                sCommandline = sCommandline.Trim();

                // The stored path is rewritten in place on the shared info object, so later runs
                // and the saved info string see the rewritten path.
                msiFile.PathName = Helpers.ReplaceMsiSearchPathInPathFileName(msiFile.PathName);


                try
                {
                    IntPtr window = IntPtr.Zero;
                    //Disable only msinstaller UI: Suppress A+R status messages and suppress translations
                    MsInstallerComInterop.MsiSetInternalUI(MsInstallerComInterop.INSTALLUILEVEL.NONE | MsInstallerComInterop.INSTALLUILEVEL.SOURCERESONLY, ref window);
                    // bypass IACTIONREQUIRED
                    if (Helpers.SetIsActionRequired(true) != 0)
                    {
                        Logger.Instance.LogTraceMessage("Warning in ActionRequired");
                    }

                    msiResult = MsInstallerComInterop.MsiInstallProduct(msiFile.PathName, sCommandline);
                    Helpers.SetIsActionRequired(false);
                }
                catch (Exception ex)
                {
                    Helpers.SetIsActionRequired(false);
                    ErrorState.ExecuteErrorLevel_4 = -1000;

                    Logger.Instance.LogErrorMessage("Exception occurred while calling MsiInstallProduct() for MSI file \"{0}\": {1}", msiFile.PathName, ex.Message);
                    Logger.Instance.LogErrorMessage("See msi logs for more details.");
                    Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                    // This private code tells Install that the failure was already logged here.
                    msiResult = 0xA0000003u;
                }
                Logger.Instance.LogTraceMessage("MsiInstallProduct() result: \"{0}\" (0x{0:x8})", msiResult);
                Logger.Instance.LogTraceMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));

                // Reboot results count as success. They set _BsMsiRebootNeeded and return 0 so
                // they are not reported as errors.
                if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == msiResult ||
                    (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == msiResult)
                {
                    // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                    // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                    Logger.Instance.LogTraceMessage("MsiInstallProduct returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                    Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                    Logger.Instance.LogTraceMessage("Later reboot reqired");
                    msiResult = 0; // don't overwrite bsre error property with internal msi reboot error code
                }
            }
            else
            {
                Logger.Instance.LogTraceMessage("Skipping msi file: \"{0}\". Nothing to install or uninstall.", msiFile.PathName);
                msiResult = 0;
            }

            return msiResult;
        }

        private static uint MsiEndTransaction(bool installSuccessfull)
        {
            uint r;
            if (installSuccessfull)
            {
                Logger.Instance.LogTraceMessage("Doing MsiEndTransaction(commit)");
                try
                {
                    r = MsInstallerComInterop.MsiEndTransaction(
                            MsInstallerComInterop.MsiTransactionState.Commit);
                }
                catch (Exception ex)
                {
                    ErrorState.ExecuteErrorLevel_4 = -1000;

                    Logger.Instance.LogErrorMessage("Exception occurred during MsiEndTransaction(commit): {0}", ex.Message);
                    Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                    r = 0xA0000002u;
                }

                if (0 == r)
                {
                    Logger.Instance.LogTraceMessage("MsiEndTransaction: commit successful");
                }
                else if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == r ||
                            (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == r)
                {
                    // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                    // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                    Logger.Instance.LogTraceMessage("MsiEndTransaction returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                    Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                    Logger.Instance.LogTraceMessage("Later reboot reqired");
                    r = 0; // don't overwrite bsre error property with internal msi reboot error code
                }
                else if (0 != r)
                {
                    ErrorState.ExecuteErrorLevel_4 = -1000;

                    Logger.Instance.LogErrorMessage("Error on MsiEndTransaction(): commit: {0} (0x{0:x8})", r);
                    Logger.Instance.LogErrorMessage("MSI Message: {0}.", Msi.MsiErrorMessage(r));
                }
            }
            else
            {
                try
                {
                    Logger.Instance.LogTraceMessage("MsiEndTransaction: initiating a rollback");
                    r = MsInstallerComInterop.MsiEndTransaction(
                            MsInstallerComInterop.MsiTransactionState.Rollback);
                }
                catch (Exception ex)
                {
                    ErrorState.ExecuteErrorLevel_4 = -1000;

                    Logger.Instance.LogErrorMessage("Ignoring exception on install end transaction: {0}", ex.Message);
                    Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                    r = 0xA0000002u;
                }

                if (0 == r)
                {
                    Logger.Instance.LogTraceMessage("MsiEndTransaction: successful");
                }
                else
                {
                    ErrorState.ExecuteErrorLevel_4 = -1000;

                    Logger.Instance.LogErrorMessage("Error on MsiEndTransaction(): {0} (0x{0:x8})", r);
                    Logger.Instance.LogErrorMessage("MSI Message: {0}.", Msi.MsiErrorMessage(r));
                    // This check is inside the failure branch, so a reboot code from a rollback is
                    // logged as an error before it is mapped to 0.
                    if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == r ||
                            (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == r)
                    {
                        // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                        // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                        Logger.Instance.LogTraceMessage(
                            "MsiEndTransaction returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                        Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                        Logger.Instance.LogTraceMessage("Later reboot reqired");
                        r = 0; // don't overwrite bsre error property with internal msi reboot error code
                    }
                }
                Logger.Instance.LogTraceMessage("Install end transaction: end");
            }
            return r;
        }

        /// <summary>
        /// Uninstalls all MSI files.
        /// </summary>
        /// <param name="mainProductCode">Product code of the package.</param>
        /// <param name="transactionName">Id of the transaction.</param>
        ///<exception cref="MsInstallerInterface.MsiInstallException">Thrown if any MSI operation failed. Further exception details are retrieved from the MSI error record.</exception>
        internal static string Uninstall(string mainProductCode, string transactionName)
        {
            Logger.Instance.LogTraceMessage("Uninstall: read arp entry {0}.", mainProductCode);
            ArpMainEntry arpEntry = null;

            try
            {
                // determine installed product guids
                arpEntry = new ArpMainEntry(mainProductCode);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("Can't read arp entry for product \"{0}\", Exception: \"{1}\".", mainProductCode, ex.Message);
                Logger.Instance.LogFatalMessage(Logger.Instance.GetFullStackTrace(ex));
                throw ex;

            }
            List<string> msiProductCodesInstalled = arpEntry.InstalledMsiProductCodes;

            Logger.Instance.LogInfoMessage("Found {0} product codes to uninstall.", msiProductCodesInstalled.Count);
            foreach (string msiProductCodeInstalled in msiProductCodesInstalled)
            {
                Logger.Instance.LogInfoMessage("  product code: \"{0}\"", msiProductCodeInstalled);
            }

            // The ARP list is expected to be non-empty. An empty list throws here before the
            // transaction begins. The first code is the bootstrapper's main package and gets the
            // special uninstall path.
            string firstMsiProductCode = msiProductCodesInstalled[0];
            Logger.Instance.LogTraceMessage("First MSI product code from Bootstrapper itself is: {0}.", firstMsiProductCode);

            // Packages are removed in reverse install order, so the first package, which was
            // installed first, is removed last.
            msiProductCodesInstalled.Reverse();


            Helpers.SetPathExtensionRegistryValue();

            uint transactionId;
            uint msiResult;
            try
            {
                Logger.Instance.LogTraceMessage("Uninstall begin MsiBeginTransaction. TransactionName={0}", transactionName);
                IntPtr handle;
                msiResult = MsInstallerComInterop.MsiBeginTransaction(transactionName, MsInstallerComInterop.MsiTransactionAttributes.RollbackDisabled, out transactionId,
                                                                      out handle);
                Logger.Instance.LogTraceMessage("Uninstall begin transaction result: {0} (0x{0:x8})", msiResult);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("Exception occurred during MsiBeginTransaction() \"{0}\"", ex.Message);
                Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                throw new MsiInstallException("Can't begin MSI installation sequence.", ex);
            }

            if (0 != msiResult)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogFatalMessage("MsiBeginTransaction() returned the following error: {0} (0x{0:x8})", msiResult);
                Logger.Instance.LogFatalMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));
                throw new MsiInstallException(string.Format("Can't begin MSI uninstallation sequence. The returned error was: {0} (0x{0:x8})", msiResult));
            }

            // As in install, this removal may change the shared property dictionary that
            // NonBootstrapperProperties returns.
            IDictionary<string, string> installProperties = Globals.Properties.NonBootstrapperProperties;
            installProperties.Remove("ProductCode");			// don't allow installProperties to change ProductCode when uninstalling
            installProperties.Remove("UpgradeCode");
            StringBuilder properties = PropertiesToString(installProperties, mainProductCode);

            foreach (string msiProductCodeInstalled in msiProductCodesInstalled)
            {
                Logger.Instance.LogTraceMessage("Processing: {0}", msiProductCodeInstalled);
                try
                {
                    // Packages other than the first are removed outright. The first one gets
                    // ADDLOCAL of REGTOOLS together with the NOTLASTINSTANCE flag.
                    if (!msiProductCodeInstalled.Equals(firstMsiProductCode, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.Instance.LogTraceMessage("Uninstall: MsiConfigureProduct(INSTALLSTATE_ABSENT): {0}", msiProductCodeInstalled);

                        // This code path applies to subapplication! So won't remove special "REGTOOLS" component if no product installed.		
                        string pr = "ALLUSERS=1 DSBOOTSTRAP=1 DSTARGETDIR=\"" + Globals.Properties.GetProperty("DSTARGETDIR") +
                                    "\" DSDOKUTARGET=\"" + Globals.Properties.GetProperty("DSDOKUTARGET") + "\" ROOT=\"" +
                                    Globals.Properties.GetProperty("DSTARGETDIR") + "\" TARGETDIR=\"" +
                                    Globals.Properties.GetProperty("DSTARGETDIR") + "\"";
                        if (0 != properties.ToString().Length)
                        {
                            pr = pr + " " + properties;
                        }

                        Logger.Instance.LogTraceMessage("Uninstall: MsiConfigureProductEx({0} msiProductCode: {1})", pr, msiProductCodeInstalled);
                        IntPtr window = IntPtr.Zero;
                        //Disable only msinstaller UI: Suppress A+R status messages and suppress translations
                        MsInstallerComInterop.MsiSetInternalUI(MsInstallerComInterop.INSTALLUILEVEL.NONE | MsInstallerComInterop.INSTALLUILEVEL.SOURCERESONLY, ref window);
                        msiResult = MsInstallerComInterop.MsiConfigureProductEx(msiProductCodeInstalled, MsInstallerComInterop.InstallLevel.Default,
                                                                                MsInstallerComInterop.MsiInstallState.Absent, pr);
                        Logger.Instance.LogTraceMessage("Uninstall: MsiConfigureProductEx done");
                    }
                    else
                    {
                        // first product
                        string firstMsiProductProperty = "REGTOOLS";
                       
                        string pr = "ALLUSERS=1 DSBOOTSTRAP=1 ADDLOCAL=\"" + firstMsiProductProperty + "\" DSTARGETDIR=\"" +
                                    Globals.Properties.GetProperty("DSTARGETDIR") + "\" DSDOKUTARGET=\"" +
                                    Globals.Properties.GetProperty("DSDOKUTARGET") + "\" ROOT=\"" +
                                    Globals.Properties.GetProperty("DSTARGETDIR") + "\" TARGETDIR=\"" +
                                    Globals.Properties.GetProperty("DSTARGETDIR") + "\"";

                        pr = pr + " NOTLASTINSTANCE=\"" + Globals.Properties.GetProperty("NOTLASTINSTANCE") + "\"";

                        if (0 != properties.ToString().Length)
                        {
                            pr = pr + " " + properties;
                        }

                        Logger.Instance.LogTraceMessage("Uninstall firstproductcode: MsiConfigureProductEx({0} msiProductCode: {1})", pr, msiProductCodeInstalled);
                        IntPtr window = IntPtr.Zero;
                        //Disable only msinstaller UI: Suppress A+R status messages and suppress translations
                        MsInstallerComInterop.MsiSetInternalUI(MsInstallerComInterop.INSTALLUILEVEL.NONE | MsInstallerComInterop.INSTALLUILEVEL.SOURCERESONLY, ref window);
                        // bypass IACTIONREQUIRED
                        if (Helpers.SetIsActionRequired(true) != 0)
                        {
                            Logger.Instance.LogTraceMessage("Warning in ActionRequired");
                        }
                        msiResult = MsInstallerComInterop.MsiConfigureProductEx(msiProductCodeInstalled, MsInstallerComInterop.InstallLevel.Default,
                                                                                MsInstallerComInterop.MsiInstallState.Absent, pr);
                        Logger.Instance.LogTraceMessage("Uninstall firstproductcode: MsiConfigureProductEx({0}) done", pr);
                        Helpers.SetIsActionRequired(false);
                    }
                }
                catch (Exception ex)
                {
                    Helpers.SetIsActionRequired(false);
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogErrorMessage("Exception occurred during MsiConfigureProductEx ({0}): \"{1}\".", msiProductCodeInstalled, ex.Message);
                    Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                    msiResult = 0xA0000005u;
                }
                Logger.Instance.LogTraceMessage("Uninstall MsiConfigureProduct result: {0} (0x{0:x8})", msiResult);

                if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == msiResult ||
                    (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == msiResult)
                {
                    // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                    // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                    Logger.Instance.LogTraceMessage("MsiConfigureProduct returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                    Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                    Logger.Instance.LogTraceMessage("Later reboot reqired");
                    msiResult = 0; // don't overwrite bsre error property with internal msi reboot error code
                }

                // The first failure rolls back the whole transaction and throws. The ARP entry and
                // the path extension value stay in place on that path.
                if (0 != msiResult)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogFatalMessage("Error uninstalling product \"{0}\". Returned error code: {1} (0x{1:x8}). Initiate rollback.", msiProductCodeInstalled, msiResult);

                    Logger.Instance.LogFatalMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));

                    try
                    {
                        MsInstallerComInterop.MsiEndTransaction(MsInstallerComInterop.MsiTransactionState.Rollback);
                    }
                    catch (Exception ex)
                    {
                        ErrorState.PreMsiErrorLevel_3 = -100;

                        Logger.Instance.LogErrorMessage("Got exception during rollback: \"{0}\".", ex.Message);
                        Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                    }
                    throw new MsiInstallException("Can't uninstall MSI product \"" + msiProductCodeInstalled + "\". The returned error was: 0x" + msiResult.ToString("x8"));
                }
            }
            Logger.Instance.LogTraceMessage("Uninstall end transaction: commit");

            try
            {
                msiResult = MsInstallerComInterop.MsiEndTransaction(MsInstallerComInterop.MsiTransactionState.Commit);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogErrorMessage("Exception occured while uninstall end transaction: commit: {0}", ex.Message);
                Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                throw new MsiInstallException("Error on ending the MSI uninstallation sequence.", ex);
            }

            if (0 == msiResult)
            {
                Logger.Instance.LogTraceMessage("MsiEndTransaction: commit successful");
            }
            else if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == msiResult ||
                        (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == msiResult)
            {
                // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                Logger.Instance.LogTraceMessage("MsiEndTransaction returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                Logger.Instance.LogTraceMessage("Later reboot reqired");
                msiResult = 0; // don't overwrite bsre error property with internal msi reboot error code
            }
            else if (0 != msiResult)
            {
                ErrorState.ExecuteErrorLevel_4 = -1000;

                Logger.Instance.LogErrorMessage("Error on MsiEndTransaction(): commit: {0} (0x{0:x8})", msiResult);
                Logger.Instance.LogErrorMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));
            }

            // These run only after the commit step returned without throwing. A non-reboot commit
            // error is logged but still falls through to ARP removal.
            Helpers.RemovePathExtensionRegistryValue();

            Logger.Instance.LogTraceMessage("Uninstall: removing arp entry.");
            arpEntry.RemoveArpEntryFromRegistry();

            // The bootstrapper is flagged for deletion, and the first package's code is returned
            // to the caller.
            Globals.Properties.AddProperty("_BSDeleteBootstrapper", "1");

            return firstMsiProductCode;
        }


        
        /// <summary>
        /// Repair all features of all installed products.
        /// </summary>
        /// <param name="mainProductCode">Main product code of the product.</param>
        /// <param name="transactionName">MSI install transaction name.</param>
        internal static void RepairInstalledFeatures(string mainProductCode, string transactionName)
        {
            Logger.Instance.LogTraceMessage("Repairing installed products for product \"{0}\". Using transaction name \"{1}\".", mainProductCode,
                                            transactionName);

            if (string.IsNullOrEmpty(mainProductCode))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                throw new ArgumentNullException("mainProductCode", "mainProductCode must not be empty.");
            }

            if (string.IsNullOrEmpty(transactionName))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;
                throw new ArgumentNullException("transactionName", "transactionName must not be empty.");
            }

            uint msiResult = 0;
            bool commit = true;
            bool success = true;
            try
            {
                // determine installed product guids
                ArpMainEntry arpEntry = null;
                try
                {
                    arpEntry = new ArpMainEntry(mainProductCode);
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logger.Instance.LogFatalMessage("Can't read arp entry for product \"{0}\", Exception: \"{1}\".", mainProductCode, ex.Message);
                    Logger.Instance.LogFatalMessage(Logger.Instance.GetFullStackTrace(ex));
                    throw ex;

                }

                List<string> installedMsiProductCodes = arpEntry.InstalledMsiProductCodes;

                Logger.Instance.LogTraceMessage("Found {0} product codes to repair.", installedMsiProductCodes.Count);
                foreach (string installedMsiProductCode in installedMsiProductCodes)
                {
                    Logger.Instance.LogTraceMessage("  product code: \"{0}\"", installedMsiProductCode);
                }

                // begin the transaction

                uint transactionId;
                // If begin fails, commit is set to false so the finally block does not try to end
                // a transaction that never started.
                msiResult = MsiBeginTransaction(transactionName, out transactionId);
                if (0 != msiResult)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    commit = false;
                    throw new MsiInstallException(string.Format("Can't begin MSI installation sequence. The returned error was: {0} (0x{0:x8}).", msiResult));
                }

                
                Helpers.SetPathExtensionRegistryValue();
                // repair products
                foreach (string msiProductCodeToRepair in installedMsiProductCodes)
                {
                    // REINSTALL=ALL with REINSTALLMODE=emusv reinstalls every feature with the
                    // full set of repair flags. The media path is built the same way as in
                    // MsiInstall.
                    StringBuilder properties = PropertiesToString(Globals.Properties.NonBootstrapperProperties, mainProductCode);
                    string command = "REINSTALLMODE=emusv";
                    properties.Append(" REINSTALL=ALL " + command + " ALLUSERS=1 DSBOOTSTRAP=1");
                    properties.Append(" DSTARGETDIR=\"" + Globals.Properties.GetProperty("DSTARGETDIR") + "\"");
                    properties.Append(" DSDOKUTARGET=\"" + Globals.Properties.GetProperty("DSDOKUTARGET") + "\"");
                    properties.Append(" ROOT=\"" + Globals.Properties.GetProperty("DSTARGETDIR") + "\"");
                    properties.Append(" TARGETDIR=\"" + Globals.Properties.GetProperty("DSTARGETDIR") + "\"");
                    string path = "";
                    string msiSearchPath = Globals.Properties.GetProperty("MsiSearchPath");
                    if (msiSearchPath.IndexOf(":") == 1 || msiSearchPath.IndexOf(@"\\") == 0)
                    {
                        path = msiSearchPath.Substring(2);
                    }
                    if (path.IndexOf(@"\") > 0)
                    {
                        path = path.Substring(path.IndexOf(@"\"));
                    }
                    properties.Append(" MEDIAPACKAGEPATH=\"" + path + "\"");

                    // modify registry entry for x.msi package
                    try
                    {
                        var compressedGuid =
                            MsiGuid.GetCompressedGUID(msiProductCodeToRepair);
                        Logger.Instance.LogTraceMessage(
                            "Transform GUID: \"{0}\" to compressed GUID \"{1}\"",
                            msiProductCodeToRepair, compressedGuid);
                        // now open the correct, corresponding Regisry subkey:
                        RegistryKey sourceGuid =
                            Registry.LocalMachine.OpenSubKey(
                                @"SOFTWARE\Classes\Installer\Products\" + compressedGuid + @"\SourceList\Media", true);
                        // A missing key gives a null key here, and the resulting exception is only
                        // traced, so the repair goes on.
                        sourceGuid.SetValue("MediaPackage", path, RegistryValueKind.String);
                        sourceGuid.Close();
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogTraceMessage(e.Message);
                        Logger.Instance.LogTraceMessage(e.StackTrace);
                    }

                    // Audit CR-16287.
                    // Implement the LastUsedSource specification in the registry before repairing the current installation.
                    var _result = 0U;
                    try
                    {
                        Logger.Instance.LogTraceMessage("Setting MsiSourceListSetInfo for MSIProductCode: {0}.", msiProductCodeToRepair);
                        _result = Msi.MsiSourceListSetInfo(msiProductCodeToRepair,
                             null,
                             0x00000004,
                             0x00000001,
                             "LastUsedSource",
                             Globals.Properties.GetProperty("MsiSearchPath"));
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogWarningMessage("Failed to set MsiSourceListSetInfo. Return value is: {0}. Reason: {1}. MSI will ask for source Media.", _result, e.Message);
                    }
                    if (_result != 0)
                    {
                        Logger.Instance.LogWarningMessage("Failed to set MsiSourceListSetInfo. Return value is: {0}. MSI will ask for source Media.", _result);
                    }

                    IntPtr window = IntPtr.Zero;
                    //Disable only msinstaller UI: Suppress A+R status messages and suppress translations
                    MsInstallerComInterop.MsiSetInternalUI(MsInstallerComInterop.INSTALLUILEVEL.NONE | MsInstallerComInterop.INSTALLUILEVEL.SOURCERESONLY, ref window);

                    Logger.Instance.LogTraceMessage("Start Repair: MsiConfigureProductEx, ProductCode is: \"{0}\"", msiProductCodeToRepair);
                    Logger.Instance.LogTraceMessage("Start Repair commandLine is: \"{0}\"", properties.ToString());
                    try
                    {
                        // bypass IACTIONREQUIRED
                        if (Helpers.SetIsActionRequired(true) != 0)
                        {
                            Logger.Instance.LogTraceMessage("Warning in ActionRequired");
                        }
                        msiResult = MsInstallerComInterop.MsiConfigureProductEx(msiProductCodeToRepair, MsInstallerComInterop.InstallLevel.Default,
                                                                                MsInstallerComInterop.MsiInstallState.Default, properties.ToString());
                        Helpers.SetIsActionRequired(false);
                    }
                    catch (Exception ex)
                    {
                        Helpers.SetIsActionRequired(false);
                        ErrorState.PreMsiErrorLevel_3 = -100;

                        Logger.Instance.LogErrorMessage("Exception occurred while calling MsiReinstallProduct() for product \"{0}\". Exception: \"{1}\". Return Code is: {2} (0x{2:x8})",
                                                        msiProductCodeToRepair, ex.Message, msiResult);
                        Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                        msiResult = 0xA0000004u;
                    }
                    Logger.Instance.LogTraceMessage("MsiReinstallProduct() result: \"{0}\" (0x{0:x8})", msiResult);

                    if ((int) InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == msiResult ||
                        (int) InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == msiResult)
                    {
                        // File install callback receives this error code in some circumstances (e.g. accessing reg.xls) from msi engine.
                        // it overwrites return code so set property to later set popup instead of showing this internal msi engine error.
                        Logger.Instance.LogTraceMessage("MsiReinstallProduct returned ERROR_SUCCESS_REBOOT_INITIATED or ERROR_SUCCESS_REBOOT_REQUIRED. Setting the RebootNeeded property.");
                        Globals.Properties.AddProperty("_BsMsiRebootNeeded", "1");
                        Logger.Instance.LogTraceMessage("Later reboot reqired");
                        msiResult = 0; // don't overwrite bsre error property with internal msi reboot error code
                    }

                    // go to rollback on error
                    if (0 == msiResult)
                    {
                        Logger.Instance.LogTraceMessage("MsiReinstallProduct(): successful");
                        continue;
                    }

                    success = false;

                    // 0xA0000004 is set when the repair call itself threw and was already logged.
                    // Either kind of failure stops the loop and leads to a rollback.
                    if (0xA0000004u == msiResult)
                    {
                        break;
                    }
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    // Don't display the message box per product. The Wrapper will do this.
                    Logger.Instance.LogErrorMessage("Failed to repair installation for product \"{0}\". Returned error code: {1} (0x{1:x8}).",
                                                    msiProductCodeToRepair, msiResult);
                    Logger.Instance.LogErrorMessage("MSI Message: {0}.", Msi.MsiErrorMessage(msiResult));
                    break;
                }
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogErrorMessage("Exception occurred during repair: {0}", ex.Message);
                Logger.Instance.LogErrorMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
                success = false;
            }
            finally
            {
                // This runs whenever begin did not fail, committing only if every repair succeeded
                // and rolling back otherwise.
                if (commit)
                {
                    msiResult = MsiEndTransaction(success);
                }
            }
        }
        #endregion

        #region MsiInstaller Feature file info list string conversion

        /// <summary>
        /// Saves the MsiFileInfo list to a string (used by caller)
        /// </summary>
        /// <returns>The MsiFileInfo list over all Msi files in compact ASCII format</returns>
        internal string InstallerFileInfoListToString()
        {
            StringBuilder infoString = new StringBuilder();

            try
            {
                foreach (InstallerFileInfo fileInfo in InstallerFileInfos)
                {
                    // One line per package: <seq><path><productcode><ids><guids>. The feature
                    // lists are comma-joined and escaped. For example,
                    // <1><C:\a.msi><{P}><F1,F2><g1,g2>. The result is then compacted.
                    infoString.Append("<");
                    infoString.Append(fileInfo.InstallSequence);
                    infoString.Append("><");
                    infoString.Append(fileInfo.PathName);
                    infoString.Append("><");
                    infoString.Append(fileInfo.ProductCode);
                    infoString.Append("><");

                    if (0 != fileInfo.FeatureIds.Count)
                    {
                        foreach (string featureId in fileInfo.FeatureIds)
                        {
                            infoString.Append(Parser.EscapeSaveString(featureId));
                            infoString.Append(",");
                        }
                        // This trims the trailing comma left by the loop. It runs only when at
                        // least one item was appended.
                        infoString.Remove(infoString.Length - 1, 1);
                    }
                    infoString.Append("><");

                    if (0 != fileInfo.FeatureGuids.Count)
                    {
                        foreach (Guid featureGuid in fileInfo.FeatureGuids)
                        {
                            infoString.Append(Parser.EscapeSaveString(featureGuid.ToString()));
                            infoString.Append(",");
                        }
                        infoString.Remove(infoString.Length - 1, 1);
                    }
                    infoString.AppendLine(">");
                }
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logger.Instance.LogErrorMessage("Can't save the msiFileInfo list to a string: exception \"{0}\".", ex);
                throw new InvalidOperationException("Can't save the msiFileInfo list to a string.", ex);
            }

            return Helpers.Compact(infoString.ToString());
        }

        /// <summary>
        /// Recreates the complete MsiFileInfo list from a msiFileInfo list provided as string (installerFileInfoString; used by callee).
        /// </summary>
        /// <param name="installerFileInfoString">Msi file info list provided as string (witch has been previously saved by InstallerFileInfoListToString).</param>
        internal void InstallerFileInfoListFromString(string installerFileInfoString)
        {
            Logger.Instance.LogTraceMessage("Loading installer file info list from string.");
            InstallerFileInfo fileInfo = new InstallerFileInfo();
            bool success = true;

            try
            {
                using (TextReader textReader = new StringReader(Helpers.Expand(installerFileInfoString)))
                {
                    // Reading stops at the first empty line or at the first error.
                    for (string line = textReader.ReadLine(); !String.IsNullOrEmpty(line) && success; line = textReader.ReadLine())
                    {
                        fileInfo = new InstallerFileInfo();
                        // The path and product code must not be empty, and none of the fields may
                        // contain '>'. Feature lists may be empty.
                        Match match = Regex.Match(line, @"<(?<InstallSequence>[^>]+)><(?<PathName>[^>]+)><(?<ProductCode>[^>]+)><(?<FeatureIds>[^>]*)><(?<FeatureGuids>[^>]*)>");

                        if (!match.Success)
                        {
                            ErrorState.PreMsiErrorLevel_3 = -100;

                            Logger.Instance.LogErrorMessage("Error parsing feature info line: \"{0}\".", line);
                            success = false;
                            break;
                        }

                        string installSequenceString = match.Groups["InstallSequence"].Captures[0].ToString();
                        string pathName = match.Groups["PathName"].Captures[0].ToString();
                        string productCode = match.Groups["ProductCode"].Captures[0].ToString();
                        string featureIds = match.Groups["FeatureIds"].Captures[0].ToString();
                        string featureGuids = match.Groups["FeatureGuids"].Captures[0].ToString();

                        // Entries are appended in the saved order; the install sequence is parsed
                        // but not used as an index.
                        fileInfo.InstallSequence = Convert.ToUInt32(installSequenceString);
                        fileInfo.PathName = pathName;
                        fileInfo.ProductCode = productCode;
                        fileInfo.FeatureIds = new List<string>();
                        fileInfo.FeatureGuids = new List<Guid>();

                        string tempFeatureIds = featureIds;
                        // Lists are split on commas before unescaping, so the escape has to remove
                        // raw commas from items. An empty item fails the whole load.
                        while (0 != tempFeatureIds.Length && success)
                        {
                            string featureId;

                            int seperatorIndex = tempFeatureIds.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                            if (-1 != seperatorIndex)
                            {
                                featureId = Parser.UnescapeSaveString(tempFeatureIds.Substring(0, seperatorIndex));
                                tempFeatureIds = tempFeatureIds.Remove(0, seperatorIndex + 1);
                            }
                            else
                            {
                                featureId = Parser.UnescapeSaveString(tempFeatureIds);
                                tempFeatureIds = string.Empty;
                            }

                            if (0 == featureId.Length)
                            {
                                ErrorState.PreMsiErrorLevel_3 = -100;

                                Logger.Instance.LogErrorMessage("Illegal or empty featureId in featureId list: \"{0}\".", featureIds);
                                success = false;
                                break;
                            }
                            fileInfo.FeatureIds.Add(featureId);
                        }

                        string tempFeatureGuids = featureGuids;
                        while (0 != tempFeatureGuids.Length && success)
                        {
                            string featureGuid;

                            int seperatorIndex = tempFeatureGuids.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                            if (-1 != seperatorIndex)
                            {
                                featureGuid = Parser.UnescapeSaveString(tempFeatureGuids.Substring(0, seperatorIndex));
                                tempFeatureGuids = tempFeatureGuids.Remove(0, seperatorIndex + 1);
                            }
                            else
                            {
                                featureGuid = Parser.UnescapeSaveString(tempFeatureGuids);
                                tempFeatureGuids = string.Empty;
                            }

                            if (0 == featureGuid.Length)
                            {
                                ErrorState.PreMsiErrorLevel_3 = -100;

                                Logger.Instance.LogErrorMessage("Illegal or empty featureGuid in featureGuid list: \"{0}\".", featureGuids);
                                success = false;
                                break;
                            }
                            Guid featureg;
                            try
                            {
                                featureg = new Guid(featureGuid);
                            }
                            catch (Exception ex)
                            {
                                ErrorState.PreMsiErrorLevel_3 = -100;

                                Logger.Instance.LogErrorMessage("Error creating featureGuid from string: \"{0}\". Exception \"{1}\".", featureGuid, ex.Message);
                                success = false;
                                break;
                            }
                            fileInfo.FeatureGuids.Add(featureg);
                        }

                        Logger.Instance.LogTraceMessage("Adding to InstallerFileInfos: {0} {1}", fileInfo.InstallSequence, fileInfo.PathName);
                        InstallerFileInfos.Add(fileInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogFatalMessage("Can't reconstruct feature info list. Exception: \"{0}\".", ex.Message);
                InstallerFileInfos.Clear();
                throw;
            }

            Logger.Instance.LogTraceMessage("Finished loading msi file info list from string. Success: {0}", success);
            // On any parse error the list is left empty instead of partly filled, so callers see
            // no packages rather than an incomplete set.
            if (!success)
            {
                InstallerFileInfos.Clear();
            }
        }
        #endregion

        #region Logging

        /// <summary>
        /// Sets up logging for Msi messages. 
        /// </summary>
        internal static void SetMSILogMode()
        {
            try
            {
                MsInstallerComInterop.MsiEnableLogMode logMode;
                string verbose = Globals.Properties.GetProperty("BsVerboseMsiLog");
                // Only the exact value "1" turns on verbose MSI logging. A missing or different
                // value gives the fixed reduced mode.
                if (string.IsNullOrEmpty(verbose) || ("1" != verbose))
                {
                    Logger.Instance.LogTraceMessage("LogMode: set reduced msi log mode.");
                    logMode = MsInstallerComInterop.MsiEnableLogMode.Fixed;
                }
                else
                {
                    Logger.Instance.LogTraceMessage("Install: set verbose msi log mode.");
                    logMode = MsInstallerComInterop.MsiEnableLogMode.Verbose;
                }

                MsInstallerComInterop.LogAttributes logAttribs = MsInstallerComInterop.LogAttributes.PerformAppend;
                string logFileName = Filesystem.CreateUniqueFileName(Globals.Properties.GetProperty("_BsLogTMPDir"), "MSI", ".log").FullName;
                logAttribs |= MsInstallerComInterop.LogAttributes.TimestampWithSeconds;

                // Each run logs to a new, uniquely named file in the temp log folder. A failure to
                // enable logging only warns and never stops the install.
                uint ret = MsInstallerComInterop.MsiEnableLog(logMode, logFileName, logAttribs);
                if (0 == ret)
                {
                    Logger.Instance.LogInfoMessage("Setting the msi logfile to \"" + logFileName + "\".");
                }
                else
                {
                    Logger.Instance.LogWarningMessage(string.Format("Setting the msi loglevel failed. The returned error was: {0} (0x{0:x8}).", ret));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogWarningMessage("Setting the msi loglevel failed. Exception: \"" + ex.Message + "\"");
                Logger.Instance.LogWarningMessage("Stack trace: {0}", Logger.Instance.GetFullStackTrace(ex));
            }
        }

        #endregion
    }
}
