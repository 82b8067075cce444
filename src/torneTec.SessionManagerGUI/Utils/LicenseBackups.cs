/*
 * Keeps time-stamped backups of every license file listed by the installation sets and lets the
 * user annotate, restore and delete them. A backup is a folder named by its time stamp inside a
 * LicBackup folder next to each license file, holding a copy named license.dsp; a folder of the
 * same name under LicenseConfigBackup in the application data folder holds its annotation XML.
 * LicenseBackupManager is a singleton whose Initialize must run first, since it sets that
 * annotation root and then scans disk through RefreshBaselines. LicenseBackupItem groups all
 * copies of one time stamp, so deleting it removes the copy next to each license file plus its
 * annotation folder.
 */
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace torneTec.SessionManagerGUI.Utils
{
    public class LicenseBackupItem : IComparable
    {
        /// <summary>
        /// Copies of this backup keyed by lower-cased full path, so the same folder found twice, or
        /// spelled with other casing, is stored once.
        /// </summary>
        private Dictionary<string, DirectoryInfo> backups = new Dictionary<string, DirectoryInfo>();

        public LicenseBackupItem(DateTime timeStamp)
        {
            this.TimeStamp = timeStamp;
            this.Locations = new List<string>();
        }

        internal void AddBackupLocationIfRequired( DirectoryInfo backup )
        {
            if ( !this.backups.ContainsKey( backup.FullName.ToLower() ) )
            {
                this.backups[ backup.FullName.ToLower() ] = backup;
            }
        }

        /// <summary>
        /// Derived from TimeStamp at one-second resolution and used as the folder name and as the
        /// key in the manager's maps; items made within the same second get the same name.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return DateTimeToTimeStamp( TimeStamp );
            }
        }

        public DateTime TimeStamp { get; private set; }

        public string ToolTip
        {
            get
            {
                // CanUserDelete is set by LicenseBackupManager.MarkItemsAsDeletable, so this text
                // is only current after GetLicenseBackupItems has run.
                if ( this.CanUserDelete == true )
                {
                    return "To remove a license configuration backup select it first.";
                }
                else
                {
                    return "The license configuration backup cannot be removed.";
                }
            }
        }

        public string Annotation { get; set; }

        public bool IsSelected { get; set; }

        public bool CanUserDelete { get; internal set; }

        public string ToolAnnotation { get; internal set; }

        internal List<string> Locations { get; private set; }

        /// <summary>
        /// Inverse of DateTimeToTimeStamp; returns null and logs when the text is not in exactly
        /// that format, which RefreshBaselines uses to decide that a folder is not a backup.
        /// </summary>
        internal static DateTime? TimeStampToDateTime( string timeStamp )
        {
            CultureInfo provider = CultureInfo.InvariantCulture;
            DateTime? ret;
            ret = null;
            try
            {
                //yyyy-MM-dd hh-mm-ss-tt
                ret = DateTime.ParseExact( timeStamp, "yyyy-MM-dd hh-mm-ss-tt", provider );
            }
            catch ( Exception ex )
            {
                MessageHandler.Instance.WriteExceptionToLog( string.Format( "Failed to translate timestamp: '{0}'", timeStamp ), ex, true );
            }
            return ret;
        }

        /// <summary>
        /// Uses a 12-hour clock with an AM/PM designator under the invariant culture, so a time of
        /// 14:05:09 becomes "02-05-09-PM" after the date part; the designator keeps morning and
        /// afternoon names distinct.
        /// </summary>
        internal static string DateTimeToTimeStamp( DateTime timeStamp )
        {
            //format: yyyy-MM-dd hh-mm-ss-tt
            return string.Format( CultureInfo.InvariantCulture, "{0:yyyy-MM-dd hh-mm-ss-tt}", timeStamp );
        }

        /// <summary>
        /// Orders by time stamp, oldest first; any object that is not a LicenseBackupItem,
        /// including null, compares as equal.
        /// </summary>
        public int CompareTo( object obj )
        {
            LicenseBackupItem backup = obj as LicenseBackupItem;
            if ( backup != null )
            {
                return DateTime.Compare( this.TimeStamp, backup.TimeStamp );
            }
            return 0;
        }

        public DirectoryInfo AnnotationFolder { get; set; }

        /// <summary>
        /// Each copy folder is deleted recursively and a failure is logged without stopping the
        /// others, so a partial delete is possible.
        /// </summary>
        internal void Delete()
        {
            foreach ( DirectoryInfo directoryInfo in this.backups.Values )
            {
                try
                {
                    directoryInfo.Delete( true );
                }
                catch ( Exception ex )
                {
                    MessageHandler.Instance.WriteExceptionToLog( "Failed to delete license configuration backup: " + directoryInfo.FullName, ex, true );
                }
            }

            try
            {
                // When AnnotationFolder is null this call throws, and the catch below logs it with
                // UniqueName instead of a path.
                this.AnnotationFolder.Delete( true );
            }
            catch ( Exception ex )
            {
                if ( this.AnnotationFolder != null )
                {
                    MessageHandler.Instance.WriteExceptionToLog( "Failed to delete annotation folder: " + this.AnnotationFolder.FullName, ex, true );
                }
                else
                {
                    MessageHandler.Instance.WriteExceptionToLog( "Failed to delete annotation folder: " + this.UniqueName, ex, true );
                }
            }
        }

        /// <summary>
        /// A null argument keeps the current AnnotationFolder, which lets SyncLicenseBackupWithDisk
        /// rewrite an existing annotation in place; XElement.Save overwrites the file.
        /// </summary>
        internal void WriteAnnotation(DirectoryInfo annotationFolder)
        {
            if ( annotationFolder != null )
            {
                this.AnnotationFolder = annotationFolder;
            }

            XElement xml = new XElement( "LicenseConfigurationBackup" );
            xml.SetAttributeValue( "UserAnnotation", this.Annotation );
            xml.SetAttributeValue( "ToolAnnotation", this.ToolAnnotation );
            if ( this.AnnotationFolder != null )
            {
                xml.Save( this.AnnotationFolder.FullName + "\\LicenseConfigurationBackup.xml" );
            }
            else
            {
                MessageHandler.Instance.WriteToLog("Internal error: Could not write annotation (null).", true );
            }
        }

        /// <summary>
        /// Expects LicenseConfigurationBackup.xml in the folder with both attributes on its root
        /// element; a missing file or attribute throws to the caller.
        /// </summary>
        internal void ReadAnnotation( DirectoryInfo annotationFolder )
        {
            this.AnnotationFolder = annotationFolder;
            XDocument xml = XDocument.Load( this.AnnotationFolder.FullName + "\\LicenseConfigurationBackup.xml" );
            this.Annotation = xml.Root.Attribute( "UserAnnotation" ).Value;
            this.ToolAnnotation = xml.Root.Attribute( "ToolAnnotation" ).Value;
        }
    }

    internal class LicenseBackupManager
    {
        private static LicenseBackupManager theInstance = null;
        /// <summary>
        /// MarkItemsAsDeletable keeps this many newest backups from being deleted by the user.
        /// </summary>
        private const int licenseConfigurationBackupThreshold = 10;
        /// <summary>
        /// LicenseConfigBackup under the application data folder; set by Initialize and null until
        /// then.
        /// </summary>
        private DirectoryInfo licConfigBackup = null;
        /// <summary>
        /// Annotation folders by baseline name, filled from the folders Initialize finds and from
        /// baselines created since.
        /// </summary>
        private Dictionary<string, DirectoryInfo> annotationMap = new Dictionary<string, DirectoryInfo>();
        /// <summary>
        /// All known backups by UniqueName, built by RefreshBaselines and CreateAndAddBaseLineName.
        /// </summary>
        private Dictionary<string, LicenseBackupItem> Baselines = new Dictionary<string, LicenseBackupItem>();
        private LicenseBackupManager()
        {
        }

        /// <summary>
        /// Created on first access and shared afterwards.
        /// </summary>
        public static LicenseBackupManager Instance
        {
            get
            {
                if ( theInstance == null )
                {
                    theInstance = new LicenseBackupManager();
                }
                return theInstance;
            }
        }

        /// <summary>
        /// Registers the new item and writes its annotation first, then copies each existing
        /// license file into LicBackup, a subfolder with the item's name, as license.dsp next to
        /// it, granting everyone modify rights on folders and copy. A failure for one file is
        /// logged and the loop goes on with the next. Returns the item's time stamp as
        /// DateTime.ToString gives it under the current culture, not the UniqueName.
        /// </summary>
        public string CreateBaseline(string userAnnotation, string toolAnnotation)
        {
            ISessionManager sessionManager = ApplicationState.Instance.SessionManager;

            LicenseBackupItem backup;
            string retVal = this.CreateAndAddBaseLineName(userAnnotation, toolAnnotation, out backup);

            bool success = true;
            string uniqueName = backup.UniqueName;
            foreach ( IInstallationSet instSet in sessionManager.InstallationSets )
            {
                foreach ( string filePath in instSet.LicenseFilePaths )
                {
                    try
                    {
                        FileInfo licenseFile = new FileInfo( filePath );
                        DirectoryInfo directoryInfo = licenseFile.Directory;
                        // CreateSubdirectory returns the existing folder when LicBackup is already
                        // there, so later backups share it.
                        DirectoryInfo backupDirectory = directoryInfo.CreateSubdirectory( "LicBackup" );
                        SystemService.AddModifyRightForEveryone( backupDirectory );
                        if ( !Directory.Exists( uniqueName ) )
                        {
                            DirectoryInfo backupBaselineDirectory = backupDirectory.CreateSubdirectory( uniqueName );
                            SystemService.AddModifyRightForEveryone( backupBaselineDirectory );
                            // A listed license file that does not exist still gets an empty backup
                            // folder, so the baseline is known at that location.
                            if ( licenseFile.Exists )
                            {
                                FileInfo newFile = licenseFile.CopyTo( Path.Combine( backupBaselineDirectory.FullName, "license.dsp" ), true );
                                SystemService.AddModifyRightForEveryone( newFile );
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        MessageHandler.Instance.WriteExceptionToLog( string.Format( "Failed to create backup for file: '{0}'", filePath ), ex, true );
                        success = false;
                    }
                }
            }

            if ( !success )
            {
                uniqueName = string.Empty;
            }

            return retVal;
        }

        /// <summary>
        /// The item's time is DateTime.Now, so its UniqueName is the current second; an existing
        /// map entry with that name is replaced.
        /// </summary>
        private string CreateAndAddBaseLineName(string userAnnotation, string toolAnnotation, out LicenseBackupItem backup)
        {
            backup = new LicenseBackupItem( DateTime.Now );
            backup.ToolAnnotation = toolAnnotation;
            backup.Annotation = userAnnotation;
            DirectoryInfo newBiackupDirectory = this.licConfigBackup.CreateSubdirectory( backup.UniqueName );
            backup.WriteAnnotation( newBiackupDirectory );

            this.annotationMap[ backup.UniqueName ] = newBiackupDirectory;
            this.Baselines[ backup.UniqueName ] = backup;
            return backup.TimeStamp.ToString();
        }

        /// <summary>
        /// For each license file, looks for exactly one LicBackup folder, in it exactly one folder
        /// named by the formatted time stamp, and in that exactly one license.dsp, and copies it
        /// over the license file; any other count is logged and that file is left as it was.
        /// Returns true in every case, so callers learn of failures only from the log.
        /// </summary>
        public bool Restore( DateTime timeStamp )
        {
            ISessionManager sessionManager = ApplicationState.Instance.SessionManager;
            //format: yyyy-MM-dd hh-mm-ss-tt
            string timeStampFormatted = string.Format( CultureInfo.InvariantCulture, "{0:yyyy-MM-dd hh-mm-ss-tt}", timeStamp );
            foreach ( IInstallationSet instSet in sessionManager.InstallationSets )
            {
                foreach ( string filePath in instSet.LicenseFilePaths )
                {
                    try
                    {
                        FileInfo licenseFile = new FileInfo( filePath );
                        SystemService.AddModifyRightForEveryone( licenseFile );

                        DirectoryInfo directoryInfo = licenseFile.Directory;

                        DirectoryInfo[] licBackupDirs = directoryInfo.GetDirectories( "LicBackup" );
                        if ( licBackupDirs.Length == 1 )
                        {
                            DirectoryInfo licBackupDir = licBackupDirs[ 0 ];
                            licBackupDirs = licBackupDir.GetDirectories( timeStampFormatted );
                            if ( licBackupDirs.Length == 1 )
                            {
                                DirectoryInfo licSet = licBackupDirs[ 0 ];
                                FileInfo[] licFiles = licSet.GetFiles( "license.dsp" );
                                if ( licFiles.Length == 1 )
                                {
                                    licFiles[ 0 ].CopyTo( licenseFile.FullName, true );
                                    SystemService.AddModifyRightForEveryone( licenseFile );
                                }
                                else
                                {
                                    MessageHandler.Instance.WriteToLog( string.Format( "Could not restore (license.dsp): '{0}''{1}'", instSet.DisplayName, filePath ), true );
                                }
                            }
                            else
                            {
                                MessageHandler.Instance.WriteToLog( string.Format( "Could not restore: '{0}''{1}''{2}'", instSet.DisplayName, filePath, timeStampFormatted ), true );
                            }
                        }
                        else
                        {
                            MessageHandler.Instance.WriteToLog( string.Format( "Could not restore (LicBackup): '{0}''{1}'", instSet.DisplayName, filePath ), true );
                        }
                    }
                    catch ( Exception ex )
                    {
                        MessageHandler.Instance.WriteExceptionToLog( string.Format( "Failed to restore file: '{0}'", filePath ), ex, true );
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Must be called before the other methods, as they use licConfigBackup. Existing
        /// annotation folders are indexed, disk backups are scanned, and if none are found an
        /// initial baseline is made. Any exception, including one from a null licConfigBackup when
        /// no app data path is available, ends the work and is logged.
        /// </summary>
        internal void Initialize()
        {
            try
            {
                DirectoryInfo appDataDir;
                if ( ApplicationState.Instance.TryGetAppDataPath( out appDataDir ) )
                {
                    this.licConfigBackup = appDataDir.CreateSubdirectory( "LicenseConfigBackup" );
                    DirectoryInfo[] subDirs = this.licConfigBackup.GetDirectories();
                    foreach ( DirectoryInfo directoryInfo in subDirs )
                    {
                        this.annotationMap[ directoryInfo.Name ] = directoryInfo;
                    }
                }

                this.RefreshBaselines();
                if ( this.Baselines.Count < 1 )
                {
                    this.CreateBaseline( string.Empty, "Initial license backup." );
                }
            }
            catch ( Exception ex )
            {
                MessageHandler.Instance.WriteExceptionToLog( "Failed to initialize baseline manager.", ex, true );
            }
        }

        /// <summary>
        /// Adds backups found on disk that are not yet known; a baseline present next to several
        /// license files becomes one item with several locations. Folders whose name does not parse
        /// as a time stamp are deleted. Unlike the other methods, exceptions here reach the caller.
        /// </summary>
        internal void RefreshBaselines()
        {
            ISessionManager sessionManager = ApplicationState.Instance.SessionManager;

            foreach ( IInstallationSet instSet in sessionManager.InstallationSets )
            {
                foreach ( string filePath in instSet.LicenseFilePaths )
                {
                    FileInfo licenseFile = new FileInfo( filePath );
                    SystemService.AddModifyRightForEveryone( licenseFile );
                    DirectoryInfo directoryInfo = licenseFile.Directory;
                    DirectoryInfo[] subDirs = directoryInfo.GetDirectories("LicBackup");
                    if(subDirs.Length == 1)
                    {
                        DirectoryInfo backupDirectory = subDirs[ 0 ];
                        DirectoryInfo[] baselineDirectories = backupDirectory.GetDirectories();
                        foreach(DirectoryInfo baselineCandidate in baselineDirectories)
                        {
                            LicenseBackupItem backup = null;
                            // A known name only records one more copy of the same backup.
                            if ( this.Baselines.ContainsKey( baselineCandidate.Name ) )
                            {
                                backup = this.Baselines[ baselineCandidate.Name ];
                                backup.AddBackupLocationIfRequired( baselineCandidate );
                            }
                            else
                            {
                                DateTime? time = LicenseBackupItem.TimeStampToDateTime( baselineCandidate.Name );
                                if ( time != null )
                                {
                                    backup = new LicenseBackupItem( (DateTime)time );
                                    this.Baselines[ baselineCandidate.Name ] = backup;
                                    backup.AddBackupLocationIfRequired( baselineCandidate );

                                    // CreateSubdirectory also returns an already existing folder,
                                    // so the annotation store exists in both branches below.
                                    DirectoryInfo annotationStore = this.licConfigBackup.CreateSubdirectory( baselineCandidate.Name );
                                    //backups may have been created outside the application context and then have no
                                    //annotation - in that case an annotation with empty user and tool annotation is created
                                    if(this.annotationMap.ContainsKey(baselineCandidate.Name))
                                    {
                                        backup.ReadAnnotation( annotationStore );
                                    }
                                    else
                                    {
                                        backup.ToolAnnotation = string.Empty;
                                        backup.Annotation = string.Empty;
                                        backup.WriteAnnotation( annotationStore );
                                    }
                                }
                                else
                                {
                                    //the folder name cannot be parsed as a time stamp, therefore the folder is removed
                                    baselineCandidate.Attributes = FileAttributes.Normal;
                                    baselineCandidate.Delete( true );
                                }
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Same name format as LicenseBackupItem.UniqueName, for the current second.
        /// </summary>
        internal string CreateBaseLineUniqueName()
        {
            return LicenseBackupItem.DateTimeToTimeStamp( DateTime.Now );
        }

        /// <summary>
        /// Updates IsSelected and CanUserDelete on every item, then returns the items in a new
        /// collection in dictionary order, not sorted by time.
        /// </summary>
        internal ObservableCollection<LicenseBackupItem> GetLicenseBackupItems()
        {
            ObservableCollection<LicenseBackupItem> items = new ObservableCollection<LicenseBackupItem>();
            this.MarkItemsAsDeletable();
            foreach(LicenseBackupItem backup in this.Baselines.Values)
            {
                items.Add( backup );
            }
            return items;
        }

        /// <summary>
        /// Sorts items oldest first; all but the newest ten may be deleted, and selection is reset.
        /// With 13 backups removalStart is 3, so indices 0 to 2 are deletable and 3 to 12 are not;
        /// with 10 or fewer it is zero or negative and none are deletable.
        /// </summary>
        private void MarkItemsAsDeletable()
        {
            SortedList<DateTime, LicenseBackupItem> items = new SortedList<DateTime, LicenseBackupItem>();
            foreach(LicenseBackupItem backup in this.Baselines.Values)
            {
                items.Add( backup.TimeStamp, backup );
            }

            int removalStart = this.Baselines.Values.Count - licenseConfigurationBackupThreshold;
            for ( int i = 0; i < this.Baselines.Values.Count; i++ )
            {
                items.Values[ i ].IsSelected = false;
                if ( i >= removalStart )
                {
                    items.Values[ i ].CanUserDelete = false;
                }
                else
                {
                    items.Values[ i ].CanUserDelete = true;
                }
            }
        }

        /// <summary>
        /// Deletions come first and drop the items from both maps before touching disk, so a failed
        /// disk delete still leaves them unknown to the manager until RefreshBaselines finds the
        /// folders again. Then annotations of the given items are rewritten in their current
        /// folders.
        /// </summary>
        internal void SyncLicenseBackupWithDisk(List<LicenseBackupItem> toBeSynchronized, List<LicenseBackupItem> toBeDeleted)
        {
            //first delete backups
            foreach(LicenseBackupItem backup in toBeDeleted)
            {
                this.Baselines.Remove( backup.UniqueName );
                this.annotationMap.Remove( backup.UniqueName );
                backup.Delete();
            }

            //second update backups
            foreach ( LicenseBackupItem backup in toBeSynchronized )
            {
                backup.WriteAnnotation( null );
            }
        }
    }
}
