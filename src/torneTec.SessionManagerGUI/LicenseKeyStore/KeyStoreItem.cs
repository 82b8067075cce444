/*
 * Describes one stored license file and, for archives, the .dsp files unpacked from it, and saves
 * that description as XML. KeyStore creates an item for a copied file, calls ComputeMD5 to get the
 * checksum it finds duplicates by, and then calls Analyse. Analyse clears attributes, rehashes the
 * file, copies it into a __backup subfolder and classifies it by extension; for .zip or .piz it
 * extracts the archive and adds one child item for each .dsp file lying directly in the folder.
 * The property setters raise PropertyChanged only when a value changes. Static XmlSerializer-based
 * methods turn an item into a string or file and back, and KeyStoreItemFiles holds the list of
 * extracted file paths with the same serialization pattern.
 */
namespace torneTec.SessionManagerGUI.LicenseKeyStore
{
    using torneTec.SessionManagerGUI.LicenseInfoView;
    using torneTec.SessionManagerGUI.UserMessages;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.IO.Compression;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.SessionManagerGUI.FileAccessor;

    #region KeyStoreItem

    /// <summary>
    /// XmlSerializer writes the public read-write properties; LocalFullPath and Children are
    /// excluded, and the private fields are reached only through those properties.
    /// </summary>
    public class KeyStoreItem : INotifyPropertyChanged
    {
        private string annotationField;

        private KeyStoreItemFiles filesField;

        private KeyStoreItemItems itemsField;

        private string checksumField;

        private string uuidField;

        private System.DateTime dateField;

        private string fileNameField;

        private string localPathField;

        private string pathField;

        private FileKind kindField;

        private bool validField;

        private bool removedField;

        /// <summary>
        /// Cache for LocalFullPath; it stays null until first used.
        /// </summary>
        private FileInfo localFullPath = null;

        /// <summary>
        /// Used when a file is added: Date is set to now, Kind to Unknown and Valid to false, and a
        /// fresh random Uuid is assigned, which callers may overwrite.
        /// </summary>
        public KeyStoreItem(string fileName, string path, string localPath)
        {
            FileName = fileName;
            Path = path;
            LocalPath = localPath;
            Date = DateTime.Now;
            Kind = FileKind.Unknown;
            Uuid = Guid.NewGuid().ToString();
            Valid = false;

            itemsField = new KeyStoreItemItems();
            filesField = new KeyStoreItemFiles();
        }

        /// <summary>
        /// file info from local, serialized path
        /// </summary>
        [XmlIgnore]
        internal FileInfo LocalFullPath
        {
            get
            {
                // Built once from LocalPath and FileName and then reused, so later changes to
                // either, such as those made by UpdateLocalPath, do not alter it. AnalyseZip's
                // MoveTo for a .piz file does update this instance to the .zip path.
                if (localFullPath == null)
                {
                    localFullPath = new FileInfo(System.IO.Path.Combine(LocalPath, FileName));
                }

                return localFullPath;
            }
        }

        /// <summary>
        /// Excluded from XML; the same child items are serialized through Items.
        /// </summary>
        [XmlIgnore]
        public IList<KeyStoreItem> Children { get { return Items.Item; } }

        /// <summary>
        /// Must run after LocalPath and FileName point at the stored copy. The order matters:
        /// attributes are cleared first so that the MD5 open succeeds on a read-only file, and the
        /// backup is taken before AnalyseZip renames a .piz file. Files with any other extension
        /// end up Unknown and invalid. An info subfolder is created whenever no step before it
        /// throws.
        /// </summary>
        internal void Analyse()
        {
            LocalFullPath.Attributes = FileAttributes.Normal; // clear possible read-only and other attributes.

            this.ComputeMD5();

            this.CreateBackup();

            // The extension is lowercased before matching, so for example Keys.DSP takes the .dsp
            // branch.
            switch (LocalFullPath.Extension.ToLower())
            {
                case ".zip":
                    Kind = FileKind.ZipFile;
                    // For .zip and .piz the item's own Valid is not set to true here, so it keeps
                    // its previous value unless extraction fails; each child gets its own Valid.
                    AnalyseZip(false);
                    break;

                case ".piz":
                    Kind = FileKind.PizFile;
                    AnalyseZip(true);
                    break;

                case ".dsp":
                    AnalyseDspFile(this);
                    break;

                default:
                    Kind = FileKind.Unknown;
                    Valid = false;
                    break;
            }

            LocalFullPath.Directory.CreateSubdirectory("info");
        }

        private void CreateBackup()
        {
            // CreateSubdirectory reuses an existing __backup folder.
            DirectoryInfo backupFolder = LocalFullPath.Directory.CreateSubdirectory("__backup");
            string destFileName = System.IO.Path.Combine(backupFolder.FullName, LocalFullPath.Name);
            // CopyTo without overwrite throws if a backup with this name already exists, and that
            // exception leaves Analyse.
            LocalFullPath.CopyTo(destFileName);
        }

        /// <summary>
        /// Classifies a .dsp file by its name plus a successful load. keys.dsp is tried as an
        /// installation key file first, then license.dsp as a runtime license file. Any other name,
        /// a failed load or an exception gives Unknown and invalid.
        /// </summary>
        private static void AnalyseDspFile(KeyStoreItem keyStoreItem)
        {
            try
            {
                if (TryAsKeyFile(keyStoreItem))
                {
                    keyStoreItem.Kind = FileKind.KeyFile;
                    keyStoreItem.Valid = true;
                }
                else if (TryAsRuntimeFile(keyStoreItem))
                {
                    keyStoreItem.Kind = FileKind.RuntimeFile;
                    keyStoreItem.Valid = true;
                }
                else
                {
                    keyStoreItem.Kind = FileKind.Unknown;
                    keyStoreItem.Valid = false;
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog(String.Format("Failed to analyse dsp file: '{0}'."
                                                                        , keyStoreItem.LocalPath), e, true);
                keyStoreItem.Kind = FileKind.Unknown;
                keyStoreItem.Valid = false;
            }
        }

        private static bool TryAsRuntimeFile(KeyStoreItem keyStoreItem)
        {
            // The name comparison ignores case: LICENSE.dsp matches, but license2.dsp does not.
            if (System.IO.Path.GetFileName(keyStoreItem.LocalFullPath.FullName).ToLower() == "license.dsp")
            {
                RuntimeLicenseFileAccessor accessor = new RuntimeLicenseFileAccessor();
                // Only whether the file loads is kept; the loaded content is discarded with the
                // accessor.
                return accessor.TryLoad(keyStoreItem.LocalFullPath.FullName);
            }

            return false;
        }

        private static bool TryAsKeyFile(KeyStoreItem keyStoreItem)
        {
            if (System.IO.Path.GetFileName(keyStoreItem.LocalFullPath.FullName).ToLower() == "keys.dsp")
            {
                InstallationKeyFileAccessor accessor = new InstallationKeyFileAccessor();
                return accessor.TryLoad(keyStoreItem.LocalFullPath.FullName);
            }

            return false;
        }

        /// <summary>
        /// Extracts the archive into the item's own folder and registers each .dsp file then found
        /// directly in that folder. A .piz file is first renamed to .zip, for example pack.piz
        /// becomes pack.zip in the same folder, and ZipFileName records that new path.
        /// </summary>
        private void AnalyseZip(bool pizFile)
        {
            if (pizFile)
            {
                ZipFileName = System.IO.Path.GetFileNameWithoutExtension(LocalFullPath.FullName) + ".zip";
                ZipFileName = System.IO.Path.Combine(LocalFullPath.Directory.FullName, ZipFileName);
                // FileInfo.MoveTo updates this cached FileInfo, so LocalFullPath now names the
                // .zip file while FileName still holds the .piz name.
                LocalFullPath.MoveTo(ZipFileName);
            }
            else
            {
                ZipFileName = LocalFullPath.FullName;
            }

            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(ZipFileName))
                {
                    // ExtractToDirectory throws if an entry would overwrite an existing file. Such
                    // a failure is logged, Valid is set to false, and the .dsp scan below still
                    // runs.
                    archive.ExtractToDirectory(LocalFullPath.Directory.FullName);
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to unzip the keystoreitem.", e, true);
                Valid = false;
            }

            // Scans only the top level of the item folder, so .dsp files extracted into subfolders
            // get no child item.
            foreach (FileInfo file in LocalFullPath.Directory.EnumerateFiles("*.dsp"))
            {
                // Full paths are stored here, and UpdateLocalPath does not change them.
                Files.File.Add(file.FullName);

                // Each child keeps the parent's original source Path, gets its own random Uuid and
                // is classified like a standalone .dsp file.
                KeyStoreItem item = new KeyStoreItem(System.IO.Path.GetFileName(file.FullName), this.Path, file.DirectoryName);
                Items.Item.Add(item);
                AnalyseDspFile(item);
            }
        }

        /// <summary>
        /// Stores the MD5 of the file at LocalFullPath in Checksum as hex text. The 16 hash bytes
        /// give 32 lowercase characters, two per byte; for example, byte 0x0A becomes 0a.
        /// </summary>
        internal void ComputeMD5()
        {
            string path = LocalFullPath.FullName;

            using (MD5 hash = MD5.Create())
            {
                StringBuilder strBuilder = new StringBuilder();

                // File.Open with only a mode opens for reading and writing, so a read-only file
                // makes this throw; callers clear the attributes first.
                using (FileStream stream = File.Open(path, FileMode.Open))
                {
                    foreach (byte b in hash.ComputeHash(stream))
                        strBuilder.Append(b.ToString("x2").ToLower());
                }

                this.Checksum = strBuilder.ToString();
            }
        }

        /// <summary>
        /// Path of the archive that was extracted, set only by AnalyseZip; as a public property it
        /// is also written to XML.
        /// </summary>
        public string ZipFileName
        {
            get;
            set;
        }

        #region xmlGeneratedCode

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It leaves Uuid, Checksum and the
        /// other strings null until deserialization fills them.
        /// </summary>
        public KeyStoreItem()
        {
            this.itemsField = new KeyStoreItemItems();
            this.filesField = new KeyStoreItemFiles();
        }

        public string Annotation
        {
            get
            {
                return this.annotationField;
            }
            set
            {
                // When the stored value is null, the new value is always assigned and
                // PropertyChanged is raised. Otherwise only a value that differs by Equals is
                // assigned and announced. The other reference-typed properties below follow the
                // same pattern.
                if ((this.annotationField != null))
                {
                    if ((this.annotationField.Equals(value) != true))
                    {
                        this.annotationField = value;
                        this.OnPropertyChanged("Annotation");
                    }
                }
                else
                {
                    this.annotationField = value;
                    this.OnPropertyChanged("Annotation");
                }
            }
        }

        public KeyStoreItemFiles Files
        {
            get
            {
                return this.filesField;
            }
            set
            {
                if ((this.filesField != null))
                {
                    // KeyStoreItemFiles does not override Equals, so this compares references:
                    // assigning a different instance with the same paths still raises Files.
                    if ((this.filesField.Equals(value) != true))
                    {
                        this.filesField = value;
                        this.OnPropertyChanged("Files");
                    }
                }
                else
                {
                    this.filesField = value;
                    this.OnPropertyChanged("Files");
                }
            }
        }

        public KeyStoreItemItems Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                if ((this.itemsField != null))
                {
                    if ((this.itemsField.Equals(value) != true))
                    {
                        this.itemsField = value;
                        this.OnPropertyChanged("Items");
                    }
                }
                else
                {
                    this.itemsField = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }

        public string Checksum
        {
            get
            {
                return this.checksumField;
            }
            set
            {
                if ((this.checksumField != null))
                {
                    // KeyStore.Clear removes the item from its checksum index by this value, so a
                    // changed Checksum no longer matches the key the item was indexed under.
                    if ((this.checksumField.Equals(value) != true))
                    {
                        this.checksumField = value;
                        this.OnPropertyChanged("Checksum");
                    }
                }
                else
                {
                    this.checksumField = value;
                    this.OnPropertyChanged("Checksum");
                }
            }
        }

        public string Uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                if ((this.uuidField != null))
                {
                    // KeyStore indexes items by Uuid and removes them by this value; Add replaces
                    // the constructor's random value with the folder name.
                    if ((this.uuidField.Equals(value) != true))
                    {
                        this.uuidField = value;
                        this.OnPropertyChanged("Uuid");
                    }
                }
                else
                {
                    this.uuidField = value;
                    this.OnPropertyChanged("Uuid");
                }
            }
        }

        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                // Value types have no null case; Equals compares values, so setting the same Date
                // again raises no event. Kind, Valid and Removed work the same way.
                if ((this.dateField.Equals(value) != true))
                {
                    this.dateField = value;
                    this.OnPropertyChanged("Date");
                }
            }
        }

        public string FileName
        {
            get
            {
                return this.fileNameField;
            }
            set
            {
                if ((this.fileNameField != null))
                {
                    if ((this.fileNameField.Equals(value) != true))
                    {
                        this.fileNameField = value;
                        this.OnPropertyChanged("FileName");
                    }
                }
                else
                {
                    this.fileNameField = value;
                    this.OnPropertyChanged("FileName");
                }
            }
        }

        public string LocalPath
        {
            get
            {
                return this.localPathField;
            }
            set
            {
                if ((this.localPathField != null))
                {
                    if ((this.localPathField.Equals(value) != true))
                    {
                        this.localPathField = value;
                        this.OnPropertyChanged("LocalPath");
                    }
                }
                else
                {
                    this.localPathField = value;
                    this.OnPropertyChanged("LocalPath");
                }
            }
        }

        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                if ((this.pathField != null))
                {
                    if ((this.pathField.Equals(value) != true))
                    {
                        this.pathField = value;
                        this.OnPropertyChanged("Path");
                    }
                }
                else
                {
                    this.pathField = value;
                    this.OnPropertyChanged("Path");
                }
            }
        }

        public FileKind Kind
        {
            get
            {
                return this.kindField;
            }
            set
            {
                if ((this.kindField.Equals(value) != true))
                {
                    this.kindField = value;
                    this.OnPropertyChanged("Kind");
                }
            }
        }

        public bool Valid
        {
            get
            {
                return this.validField;
            }
            set
            {
                if ((this.validField.Equals(value) != true))
                {
                    this.validField = value;
                    this.OnPropertyChanged("Valid");
                }
            }
        }

        public bool Removed
        {
            get
            {
                return this.removedField;
            }
            set
            {
                if ((this.removedField.Equals(value) != true))
                {
                    this.removedField = value;
                    this.OnPropertyChanged("Removed");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion xmlGeneratedCode

        #region serialization

        /// <summary>
        /// Created on first use and then shared by every call on this type.
        /// </summary>
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new XmlSerializer(typeof(KeyStoreItem));
                }

                return serializer;
            }
        }

        /// <summary>
        /// Serializes into a memory stream, rewinds it to the start and reads it back as a string;
        /// without the Seek the reader would start at the end and return no text.
        /// </summary>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Deserializes workflow markup into an object, and returns a value indicating whether the operation succeeded
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output KeyStoreItem object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItem was successfully instantiated; otherwise, false</returns>
        public static bool Deserialize(string xml, out KeyStoreItem obj, out System.Exception exception)
        {
            // Wraps Deserialize(string) in a try pattern: on any exception, obj stays null, the
            // exception is handed back and false is returned.
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but the exception details are dropped.
        /// </summary>
        public static bool Deserialize(string xml, out KeyStoreItem obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static KeyStoreItem Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                // Throws if the XML is malformed or its root element does not match KeyStoreItem.
                return ((KeyStoreItem)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes current KeyStoreItem object into file
        /// </summary>
        /// <param name="fileName">name of the file to serialize to</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItem was successfully written into the file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// CreateText creates the file, or overwrites an existing one, as UTF-8, and WriteLine adds
        /// a line break after the XML. KeyStore.SaveToFile calls this with the path of the item's
        /// KeyStoreData.xml.
        /// </summary>
        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                // Close flushes the writer; the Dispose in finally covers the case where writing
                // throws.
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Deserializes xml markup from file into an KeyStoreItem object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output KeyStoreItem object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItem was successfully instantiated; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out KeyStoreItem obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out KeyStoreItem obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// Reads the whole file as text, then parses it through Deserialize(string). Any I/O or XML
        /// error propagates; the three-argument overload above, which ReadKeystoreToCache uses,
        /// turns it into false.
        /// </summary>
        public static KeyStoreItem LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader reader = null;
            try
            {
                // Opened for reading only.
                file = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new System.IO.StreamReader(file);
                string xml = reader.ReadToEnd();
                reader.Close();
                file.Close();
                return Deserialize(xml);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((reader != null))
                {
                    reader.Dispose();
                }
            }
        }

        #endregion serialization
    }
    #endregion KeyStoreItem

    #region KeyStoreItem.Files

    /// <summary>
    /// Holds a list of file path strings; AnalyseZip adds the full path of each extracted .dsp
    /// file. Serialization mirrors KeyStoreItem but uses its own XmlSerializer built for this type.
    /// </summary>
    public class KeyStoreItemFiles : INotifyPropertyChanged
    {
        private List<string> fileField;

        public KeyStoreItemFiles()
        {
            // Starts with an empty list, so AnalyseZip can add paths without a null check.
            this.fileField = new List<string>();
        }

        public List<string> File
        {
            get
            {
                return this.fileField;
            }
            set
            {
                if ((this.fileField != null))
                {
                    // List<string> does not override Equals, so this is a reference comparison:
                    // replacing the list with another list holding the same strings still raises
                    // File.
                    if ((this.fileField.Equals(value) != true))
                    {
                        this.fileField = value;
                        this.OnPropertyChanged("File");
                    }
                }
                else
                {
                    this.fileField = value;
                    this.OnPropertyChanged("File");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region serialization

        /// <summary>
        /// Kept apart from KeyStoreItem's serializer because an XmlSerializer is bound to the type
        /// it was built for.
        /// </summary>
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new XmlSerializer(typeof(KeyStoreItemFiles));
                }

                return serializer;
            }
        }

        /// <summary>
        /// Serializes the list on its own; when it belongs to an item, KeyStoreItem's serializer
        /// writes it as the Files element.
        /// </summary>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Deserializes workflow markup into an object, and returns a value indicating whether the operation succeeded
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output KeyStoreItemFiles object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItemFiles was successfully instantiated; otherwise, false</returns>
        public static bool Deserialize(string xml, out KeyStoreItemFiles obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out KeyStoreItemFiles obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// Throws on malformed XML or on a root element that is not KeyStoreItemFiles.
        /// </summary>
        public static KeyStoreItemFiles Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((KeyStoreItemFiles)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes current KeyStoreItemFiles object into file
        /// </summary>
        /// <param name="fileName">name of the file to serialize to</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItemFiles was successfully written into the file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Creates the file, or overwrites an existing one at fileName.
        /// </summary>
        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Deserializes xml markup from file into an KeyStoreItemFiles object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output KeyStoreItemFiles object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>True if this KeyStoreItemFiles was successfully instantiated; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out KeyStoreItemFiles obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out KeyStoreItemFiles obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// Reads the whole file as text and returns the deserialized list; errors propagate to the
        /// caller.
        /// </summary>
        public static KeyStoreItemFiles LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader reader = null;
            try
            {
                file = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new System.IO.StreamReader(file);
                string xml = reader.ReadToEnd();
                reader.Close();
                file.Close();
                return Deserialize(xml);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((reader != null))
                {
                    reader.Dispose();
                }
            }
        }

        #endregion serialization
    }
    #endregion KeyStoreItem.Files

}
