/*
 * Keeps a process-wide store of license files. Each added file is copied into its own GUID-named
 * folder under ProgramData\torneTec\InstallationManager\LicenseKeyStore\Current, described by a
 * KeyStoreData.xml written next to it, and indexed in memory both by its id and by its MD5
 * checksum. Initialize must run first, because it sets KeyStoreRoot, which every other member
 * builds paths from. It then rebuilds the in-memory index from disk and loads license view models
 * on background workers. Add, Clear and ImportReplaceKeyStore change the folder and the two
 * dictionaries, while Export zips the whole folder into a chosen file.
 */
namespace torneTec.SessionManagerGUI.LicenseKeyStore
{
    using torneTec.SessionManagerGUI.FileAccessor;
    using torneTec.SessionManagerGUI.LicenseInfoView;
    using torneTec.SessionManagerGUI.UserMessages;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;
    using torneTec.SessionManager;

    /// <summary>
    /// Single instance reached through Instance; the private constructor leaves the store
    /// uninitialized and without a root folder.
    /// </summary>
    public class KeyStore
    {
        private static KeyStore theKeyStore = null;
        /// <summary>
        /// Maps each item's Uuid to the item. It is static, so the state belongs to the process
        /// rather than to an instance.
        /// </summary>
        private static Dictionary<string, KeyStoreItem> KeyStoreItems = new Dictionary<string, KeyStoreItem>();
        /// <summary>
        /// Maps each item's MD5 Checksum to the item; Add uses it to find a file whose content is
        /// already stored, and Add and ReadKeystoreToCache fill it alongside KeyStoreItems.
        /// </summary>
        private static Dictionary<string, KeyStoreItem> UniqueKeyStoreFiles = new Dictionary<string, KeyStoreItem>();
        /// <summary>
        /// Name of the metadata file that marks an item folder; ReadKeystoreToCache deletes direct
        /// subfolders that do not contain it.
        /// </summary>
        private const string keyStoreDataFile = "KeyStoreData.xml";

        private KeyStore()
        {
            KeyStoreRoot = null;
            Initialized = false;
        }

        /// <summary>
        /// Created on first access and then kept for the lifetime of the process.
        /// </summary>
        public static KeyStore Instance
        {
            get
            {
                if (theKeyStore == null)
                {
                    theKeyStore = new KeyStore();
                }

                return theKeyStore;
            }
        }

        public DirectoryInfo KeyStoreRoot { get; private set; }

        /// <summary>
        /// Returns a new list filled from the dictionary at call time, so callers can iterate it
        /// while the store changes; the items in it are the same instances as in the store.
        /// </summary>
        public IList<KeyStoreItem> Items { get { return new List<KeyStoreItem>(KeyStoreItems.Values); } }

        /// <summary>
        /// Becomes true only when the background keystore read started by Initialize completes
        /// successfully; Initialize itself returns before that happens.
        /// </summary>
        public bool Initialized { get; private set; }

        /// <summary>
        /// Initializes and deserializes the KeyStore.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // The return value reports only whether the folder chain could be created; failures of
            // the background reads are logged but never change it.
            bool success = true;

            try
            {
                // .../ProgramData
                string systemFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                // CreateSubdirectory returns the existing folder when it is already there, so
                // repeated calls reuse the same path instead of failing.
                DirectoryInfo programDataFolder = new DirectoryInfo(systemFolder);
                // .../ProgramData/torneTec
                DirectoryInfo torneTecRootFolder = programDataFolder.CreateSubdirectory("torneTec");
                // .../ProgramData/torneTec/InstallationManager
                DirectoryInfo installationManagerFolder = torneTecRootFolder.CreateSubdirectory("InstallationManager");
                // .../ProgramData/torneTec/InstallationManager/LicenseKeyStore
                DirectoryInfo keyStoreFolder = installationManagerFolder.CreateSubdirectory("LicenseKeyStore");
                // .../ProgramData/torneTec/InstallationManager/LicenseKeyStore/Current
                DirectoryInfo keyStoreCurrentFolder = keyStoreFolder.CreateSubdirectory("Current");

                // Every later member builds its paths from this root; if folder creation failed it
                // stays null.
                this.KeyStoreRoot = keyStoreCurrentFolder;
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed to create keystore folder.", e);
                success = false;
            }

            // Runs even when folder creation failed, and a failure here is only logged.
            if (!MacAddressViewModel.ReadToCache())
            {
                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Reading MAC Addresses to cache failed.");
            }

            if (success)
            {
                try
                {
                    bool asyncReadingSucceeded = true;
                    // The three reads below each run on their own BackgroundWorker, started one
                    // after another, so they may overlap. asyncReadingSucceeded is captured by
                    // both lambdas, which lets the completion handler see the value set in the
                    // work handler.
                    DoWorkAsyncronously((object a, DoWorkEventArgs b) =>
                    {
                        // Rebuilds both dictionaries from disk, then hands each loaded item to the
                        // disk view model.
                        if (this.ReadKeystoreToCache())
                        {
                            IList<KeyStoreItem> keystoreItems = this.Items;
                            foreach (KeyStoreItem item in keystoreItems)
                            {
                                // MAC Addresses are deserizalized with the sessions, because they are addressed by ID, which is only present in a session.
                                KeyDiskViewModel.Add(item);
                            }
                        }
                        else
                        {
                            asyncReadingSucceeded = false;
                        }
                    },
                    (object a, RunWorkerCompletedEventArgs b) =>
                    {
                        // RunWorkerCompleted fires only after DoWork has returned, so Initialized
                        // is set once the cache read has finished.
                        this.Initialized = asyncReadingSucceeded;
                        if (!asyncReadingSucceeded)
                        {
                            MessageHandler.Instance.WriteToLog("An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading keystore to cache.", true);
                        }
                    });
                }
                catch (Exception e)
                {
                    // Catches errors raised while starting the worker; an exception thrown inside
                    // DoWork is delivered through RunWorkerCompletedEventArgs.Error instead of
                    // reaching this catch.
                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading keystore to cache.", e);
                }
            }

            if (success)
            {
                try
                {
                    bool asyncReadingSucceeded = true;
                    DoWorkAsyncronously(
                         (object a, DoWorkEventArgs b) =>
                         {
                             // Runtime licenses are read through the session manager held by
                             // ApplicationState.
                             if (!this.ReadRuntimeLicensesToCache())
                             {
                                 asyncReadingSucceeded = false;
                             }
                         },
                    (object a, RunWorkerCompletedEventArgs b) =>
                    {
                        if (!asyncReadingSucceeded)
                        {
                            SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading license files to cache.");
                        }
                    });
                }
                catch (Exception e)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading license files to cache.", e);
                }

                // Uses the same condition as the enclosing block, so the network licenses are read
                // whenever the runtime licenses are.
                if (success)
                {
                    try
                    {
                        bool asyncReadingSucceeded = true;
                        DoWorkAsyncronously(
                             (object a, DoWorkEventArgs b) =>
                             {
                                 if (!this.ReadNetworkLicensesToCache())
                                 {
                                     asyncReadingSucceeded = false;
                                 }
                             },
                        (object a, RunWorkerCompletedEventArgs b) =>
                        {
                            if (!asyncReadingSucceeded)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading license files to cache.");
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.LicenseKeyStore.KeyStore.Initialize: Failed reading license files to cache.", e);
                    }
                }

                return success;
            }

            return success;
        }

        private bool ReadNetworkLicensesToCache()
        {
            return NetLicenseViewModel.ReadToCache(ApplicationState.Instance.SessionManager);
        }

        private bool ReadRuntimeLicensesToCache()
        {
            return RuntimeLicenseViewModel.ReadToCache(ApplicationState.Instance.SessionManager);
        }

        /// <summary>
        /// Each call creates its own BackgroundWorker. RunWorkerAsync runs doWork on a thread-pool
        /// thread, and runWorkerCompleted runs after it, on the UI thread when the worker was
        /// started from one.
        /// </summary>
        private void DoWorkAsyncronously(DoWorkEventHandler doWork, RunWorkerCompletedEventHandler runWorkerCompleted)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += runWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace id, and for an id that is not in the store.
        /// </summary>
        public KeyStoreItem GetById(string id)
        {
            if (!string.IsNullOrWhiteSpace(id))
            {
                if (KeyStoreItems.ContainsKey(id))
                {
                    return KeyStoreItems[id];
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the file at path into a new item folder and hashes the copy. If no stored item
        /// has the same MD5, it analyses the copy, writes its XML and indexes it. For example,
        /// adding a file whose checksum matches stored item X deletes the new folder, sets
        /// foundDuplicate and returns X's Uuid. On any failure the newly generated id is still
        /// returned but is not registered, so GetById on it yields null.
        /// </summary>
        public string Add(string path, out bool foundDuplicate)
        {
            foundDuplicate = false;
            string id = CreateGuid();

            // Keeps creating GUIDs until the id is not already a key of KeyStoreItems.
            if (KeyStoreItems.ContainsKey(id))
            {
                string generatedNewId = CreateGuid();

                while (KeyStoreItems.ContainsKey(generatedNewId))
                {
                    generatedNewId = CreateGuid();
                }

                id = generatedNewId;
            }

            bool inProgress = true;
            KeyStoreItem keyStoreItem = null;
            DirectoryInfo keyStoreItemRoot = null;

            try
            {
                // With KeyStoreRoot still null, because Initialize has not succeeded, this throws
                // and ends up in the catch below.
                keyStoreItemRoot = this.KeyStoreRoot.CreateSubdirectory(id);

                FileInfo sourceFile = new FileInfo(path);
                string targetPath = Path.Combine(keyStoreItemRoot.FullName, sourceFile.Name);
                sourceFile.CopyTo(targetPath, true);
                // Clearing the copy's attributes lets ComputeMD5 open it for writing and lets
                // Analyse back it up and rename it.
                FileInfo sourceCopy = new FileInfo(targetPath);
                sourceCopy.Attributes = FileAttributes.Normal; // clear possible read-only and other attributes.

                // The item records the original file name and source folder, and its own folder as
                // LocalPath; the random Uuid set by the constructor is replaced with the folder id
                // next.
                keyStoreItem = new KeyStoreItem(sourceFile.Name, sourceFile.DirectoryName, keyStoreItemRoot.FullName);
                keyStoreItem.Uuid = id;
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to create KeyStoreItem storage structure: " + id, e, true);
                inProgress = false;
            }

            if (inProgress)
            {
                try
                {
                    // Hashes the stored copy rather than the source, so the checksum describes
                    // what is kept.
                    keyStoreItem.ComputeMD5();

                    if (UniqueKeyStoreFiles.ContainsKey(keyStoreItem.Checksum))
                    {
                        MessageHandler.Instance.WriteToLog("Found duplicate KeyStoreItem - Checksum: " + keyStoreItem.Checksum, false);
                        KeyStoreItem duplicate = UniqueKeyStoreFiles[keyStoreItem.Checksum];
                        id = duplicate.Uuid;
                        foundDuplicate = true;

                        if (keyStoreItemRoot != null)
                        {
                            // Removes the just-copied folder, so a duplicate leaves no new files
                            // on disk.
                            keyStoreItemRoot.Delete(true);
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageHandler.Instance.WriteExceptionToLog("Failed to create checksum for KeyStoreItem : " + id, e, true);
                    keyStoreItem.Valid = false;
                    inProgress = false;
                }
            }

            if (inProgress && !foundDuplicate)
            {
                try
                {
                    // Analyse also backs up the file, sets Kind and Valid, and unpacks archives
                    // into the item folder.
                    keyStoreItem.Analyse();
                }
                catch (Exception e)
                {
                    MessageHandler.Instance.WriteExceptionToLog("Failed to analyse KeyStoreItem: " + id, e, true);
                    keyStoreItem.Valid = false;
                    inProgress = false;
                }
            }

            if (inProgress && !foundDuplicate)
            {
                // Writes KeyStoreData.xml into the item's folder, which lets the item survive the
                // next ReadKeystoreToCache. It is written even when Analyse marked the item
                // invalid, as long as no exception occurred.
                this.SaveToFile(keyStoreItem);
                KeyStoreItems.Add(id, keyStoreItem);
                // Dictionary.Add throws on an existing key; the checksum check above excludes that
                // for this key, and the id loop excludes it for the other.
                UniqueKeyStoreFiles.Add(keyStoreItem.Checksum, keyStoreItem);
            }

            return id;
        }

        internal void SaveToFile(KeyStoreItem item)
        {
            // Uses the item's LocalPath, so the metadata sits in the item's own folder.
            item.SaveToFile(Path.Combine(item.LocalPath, keyStoreDataFile));
        }

        private static string CreateGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Zips the whole Current folder to path, replacing any existing file there. If any step
        /// fails it logs the error, shows a message box and returns false.
        /// </summary>
        public bool Export(string path)
        {
            // store into temporary file and move later in order to exclude self-inclusion
            string tempPath = Path.GetTempFileName();
            // Path.GetTempFileName creates an empty .tmp file and CreateFromDirectory refuses an
            // existing destination, so the archive is written under the same name ending in .zip
            // instead.
            tempPath = tempPath.Replace(".tmp", ".zip");

            bool exportSuccessfull = true;

            try
            {
                ZipFile.CreateFromDirectory(KeyStoreRoot.FullName, tempPath);

                if (File.Exists(path))
                {
                    // File.Move does not overwrite, so an existing target is deleted first.
                    File.Delete(path);
                }

                File.Move(tempPath, path);
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to export the keystore.", e, true);
                MessageHandler.Instance.WriteToLogAndDisplay(string.Format("Exporting the keystore to '{0}' failed. " + 
                                                                          "Possible reasons are e.g. insufficient user rights, read only media, existing file that cannot be overwritten.", path), 
                                                             Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Error, true);
                exportSuccessfull = false;
            }

            return exportSuccessfull;
        }

        /// <summary>
        /// Imports the keystore and replaces the current keystore contents.
        /// <param name="path"></param>
        /// <returns></returns>
        /// </summary>
        public bool ImportReplaceKeyStore(string path)
        {
            // Returns true only when the old contents were removed and the archive was extracted.
            // The in-memory dictionaries stay empty until ReadKeystoreToCache runs again.
            bool extractSuccessfull = false;

            try
            {
                // Clear empties both dictionaries and deletes and recreates the folder. The next
                // call repeats the delete and create, and its result decides whether extraction
                // happens.
                this.Clear();

                extractSuccessfull = DeleteKeystoreFolder();

                if (extractSuccessfull)
                {
                    using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Read))
                    {
                        // CreateFromDirectory in Export leaves out the base folder, so the
                        // archive's top level holds the item folders, and they land directly under
                        // Current again.
                        archive.ExtractToDirectory(this.KeyStoreRoot.FullName);
                    }
                }
            }
            catch(Exception e)
            {
                extractSuccessfull = false;
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ImportReplaceKeyStore");
            }            
            
            return extractSuccessfull;
        }

        /// <summary>
        /// Tries to delete and create a fresh keystore folder.
        /// </summary>
        /// <returns></returns>
        private bool DeleteKeystoreFolder()
        {
            DirectoryInfo keystoreFolder = this.KeyStoreRoot;
            bool success = true;

            try
            {
                // Delete(true) removes the folder with all its contents; Create then recreates it
                // empty, so KeyStoreRoot still points at an existing folder.
                keystoreFolder.Delete(true);
                keystoreFolder.Create();
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to import the keystore because the current keystore could not be deleted.", e, true);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Rebuilds both dictionaries from KeyStoreRoot. First, every direct subfolder that does
        /// not contain exactly one KeyStoreData.xml is deleted. Then each KeyStoreData.xml found at
        /// any depth is loaded and indexed. Returns false if any file fails to load or any step
        /// throws; a throw stops the scan and leaves the dictionaries partly filled.
        /// </summary>
        public bool ReadKeystoreToCache()
        {
            bool success = true;

            try
            {
                KeyStoreItems.Clear();
                UniqueKeyStoreFiles.Clear();

                DirectoryInfo rootFolder = this.KeyStoreRoot;
                DirectoryInfo[] keystoreItemsFolders = rootFolder.GetDirectories();

                //delete broken subfolder structures ( keystore contents without dsp metadata file)
                foreach (DirectoryInfo dirInfo in keystoreItemsFolders)
                {
                    // A search name without wildcards matches at most one file, so the check below
                    // removes folders that lack the metadata file.
                    FileInfo[] fileInfos = dirInfo.GetFiles(keyStoreDataFile);

                    // In case of no fileInfos found or more than 1 dsp metadata file there is something wrong.
                    if (fileInfos.Count() != 1)
                    {
                        // Do cleanup (not 100% safe if data gets written while cleanup is running)
                        dirInfo.Delete(true);
                    }
                }

                // SearchOption.AllDirectories also finds metadata files deeper than the direct
                // subfolders.
                IEnumerable<FileInfo> keyStoreDataFilesInfoList = rootFolder.EnumerateFiles(keyStoreDataFile, SearchOption.AllDirectories);

                foreach (FileInfo fileInfo in keyStoreDataFilesInfoList)
                {
                    KeyStoreItem keyStoreItem = null;
                    Exception exception = null;

                    if (KeyStoreItem.LoadFromFile(fileInfo.FullName, out keyStoreItem, out exception))
                    {
                        // Dictionary.Add throws on a repeated Uuid or checksum, which goes to the
                        // outer catch and ends the scan.
                        KeyStoreItems.Add(keyStoreItem.Uuid, keyStoreItem);
                        // Replaces the folder stored in the XML with the folder where the file was
                        // actually found, before the item is indexed by checksum.
                        UpdateLocalPath(fileInfo, keyStoreItem);
                        UniqueKeyStoreFiles.Add(keyStoreItem.Checksum, keyStoreItem);
                    }
                    else
                    {
                        MessageHandler.Instance.WriteExceptionToLog("Failed to deserialize KeystoreItem.", exception, true);
                        success = false;
                    }
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to deserialize Keystore.", e, true);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Sets LocalPath of the item and of each child to the folder that holds its
        /// KeyStoreData.xml. For example, an item whose XML sits in folder F gets F as LocalPath,
        /// whatever path was saved.
        /// </summary>
        private static void UpdateLocalPath(FileInfo fileInfo, KeyStoreItem item)
        {
            // The serialized path may differ from the current scanned path, 
            // because the Keystore folder may loacted at an arbitrary location.

            // Update path of the item itself
            string newPath = fileInfo.DirectoryName;
            item.LocalPath = newPath;

            // Update path of the children
            foreach (KeyStoreItem child in item.Children)
            {
                // Children get the same folder as the parent, because AnalyseZip creates them for
                // files lying directly in the parent's folder.
                child.LocalPath = newPath;
            }
        }

        /// <summary>
        /// Empties both dictionaries, then deletes and recreates the whole folder; a failure of the
        /// folder step is only logged.
        /// </summary>
        internal void Clear()
        {
            KeyStoreItems.Clear();
            UniqueKeyStoreFiles.Clear();

            DeleteKeystoreFolder();
        }

        /// <summary>
        /// Removes the item only when this exact instance is a value in both dictionaries;
        /// ContainsValue scans every entry. Null or unknown items are ignored.
        /// </summary>
        internal void Clear(KeyStoreItem keyStoreItem)
        {
            if (keyStoreItem != null)
            {
                if (KeyStoreItems.ContainsValue(keyStoreItem) && UniqueKeyStoreFiles.ContainsValue(keyStoreItem))
                {
                    KeyStoreItems.Remove(keyStoreItem.Uuid);
                    UniqueKeyStoreFiles.Remove(keyStoreItem.Checksum);
                    // Deletes the item's whole LocalPath folder, including its metadata and
                    // backup.
                    DeleteKeystoreItemFolder(keyStoreItem);
                }
            }
        }

        /// <summary>
        /// Failures are logged and not rethrown, and by then the dictionaries have already dropped
        /// the item.
        /// </summary>
        private void DeleteKeystoreItemFolder(KeyStoreItem keyStoreItem)
        {
            try
            {
                DirectoryInfo keystoreItemFolder = new DirectoryInfo(keyStoreItem.LocalPath);
                keystoreItemFolder.Delete(true);
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to delete keystore item folder: " + keyStoreItem.LocalPath, e, true);
            }
        }
    }
}
