/*
 * Stores the free-text notes that users attach to installation sets in one XML file under the
 * application data folder, and maps them to and from the InstallationSetInfo list shown in the
 * GUI. Each note becomes one entry in an InstallationSetUserAnnotations collection, keyed by
 * display name and root directory. A check of the folder runs once, and its result is cached in a
 * static field that both save and load read. If the check fails, saving is skipped and loaded
 * notes are marked read-only. The entry class also carries change notification and XML round-trip
 * helpers for strings and files.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    /// <summary>
    /// Provides the data structure of an entry of a user annotation for an installation set (<see cref="InstallationSetInfo"/>).
    /// </summary>
    [XmlRootAttribute("InstallationSetUserAnnotation", Namespace = "", IsNullable = false)]
    public class InstallationSetUserAnnotation : INotifyPropertyChanged
    {
        /// <summary>
        /// This is a file name only. It is combined with the application data folder and also
        /// passed as the GetFiles search pattern, so it matches just this one file.
        /// </summary>
        private const string UserAnnotationFile = "InstallationSetUserAnnotation.xml";
        
        private string annotationField;
        private string rootPathField;
        private string uniqueNameField;

        /// <summary>
        /// Shared by all instances and built on first use through the Serializer property.
        /// </summary>
        private static XmlSerializer serializer;

        /// <summary>
        /// Null until VerifyPreconditionsForUserAnnotations first runs. After that it holds the
        /// last result, and save and load do not re-check it.
        /// </summary>
        private static bool? verifyPreconditionsForUserAnnotations;

        /// <summary>
        /// Checks if the preconditions for saving/loading user annotation are fine i.a. permissions setting and write availability.
        /// The precondition value is stored into variable verifyPreconditionsForUserAnnotations.
        /// </summary>
        /// <returns>True in case of fine, false otherwise</returns>
        internal static bool VerifyPreconditionsForUserAnnotations()
        {
            // Stays true unless the app data folder cannot be obtained or the outer block throws.
            bool retVal = true;

            DirectoryInfo userAnnotationFileFolder = null;
            if (ApplicationState.Instance.TryGetAppDataPath(out userAnnotationFileFolder))
            {
                try
                {
                    // Because the exact file name is used as the pattern, this yields zero or one
                    // match.
                    FileInfo[] fi = userAnnotationFileFolder.GetFiles(UserAnnotationFile);
                    if (fi.Length == 0)
                    {
                        // verify that write access to file is possible using same folder path as for user annotation
                        FileInfo dummyFile = new FileInfo(userAnnotationFileFolder.FullName + "\\somefile.txt");
                        try
                        {
                            // The probe file is created and deleted straight away, so a successful
                            // check leaves the folder unchanged. A failure in this inner block is
                            // only logged.
                            using (var test = dummyFile.Create())
                            {
                                test.Close();
                                test.Dispose();
                            }
                            dummyFile.Delete();
                        }
                        catch (Exception e)
                        {
                            MessageHandler.Instance.WriteExceptionToLog("Failed creating dummy user annotations file.", e, true);
                        }
                    }
                    else if (fi.Length == 1)
                    {
                        // inactive hidden read-only attribute
                        InstallationSetUserAnnotations loadedAnnotations = null;
                        // The file is loaded and then saved again with Normal attributes, which
                        // rewrites it with the hidden and read-only flags cleared so later deletes
                        // and writes go through. If loading fails, the file is left as it is.
                        if (InstallationSetUserAnnotations.LoadFromFile(fi[0].FullName, out loadedAnnotations))
                        {
                            // avoid from annoying Attribute exception when getting attribute readonly
                            fi[0].Attributes = FileAttributes.Normal;
                            loadedAnnotations.SaveToFile(fi[0].FullName);
                        }
                    }
                }
                catch (Exception e)
                {
                    retVal = false;
                    MessageHandler.Instance.WriteExceptionToLog("Failed creating user annotations file.", e, true);
                }
            }
            else
            {
                retVal = false;
                MessageHandler.Instance.WriteToLog("Failed saving user annotations.", true);
            }
            // Cached so that later SaveUserAnnotations and LoadUserAnnotations calls reuse this
            // result instead of probing again.
            verifyPreconditionsForUserAnnotations = retVal;
            return retVal;
        }

        /// <summary>
        /// Saves the passed user annotations according to the installation sets to the associated file.
        /// </summary>
        /// <param name="installationSetInfos">User annotations to save</param>
        internal static void SaveUserAnnotations(ObservableCollection<InstallationSetInfo> installationSetInfos)
        {
            // The check runs only on the first call. Every later call relies on the cached value.
            if (!verifyPreconditionsForUserAnnotations.HasValue)
            {
                VerifyPreconditionsForUserAnnotations();
            }
            // Comparing with true treats both false and null as "do not save", so nothing is
            // written when the check failed.
            if (verifyPreconditionsForUserAnnotations == true)
            {
                DirectoryInfo userAnnotationFileFolder = null;

                if (ApplicationState.Instance.TryGetAppDataPath(out userAnnotationFileFolder))
                {
                    try
                    {
                        FileInfo[] fi = userAnnotationFileFolder.GetFiles(UserAnnotationFile);
                        if (fi.Length == 1)
                        {
                            // avoid from annoying Attribute exception when getting attribute readonly
                            fi[0].Attributes = FileAttributes.Normal;
                            // The old file is removed and then fully rewritten from the passed
                            // list. Annotations for installation sets that are not in the list are
                            // therefore dropped.
                            fi[0].Delete();
                        }
                        // create user annotations set for saving
                        var userAnnotations = new InstallationSetUserAnnotations();
                        foreach (InstallationSetInfo info in installationSetInfos)
                        {
                            // DisplayName is stored as UniqueName and RootDirectory as RootPath.
                            // LoadUserAnnotations matches on this same pair.
                            var savedInfo = new InstallationSetUserAnnotation() { Annotation = info.Annotation, RootPath = info.RootDirectory, UniqueName = info.DisplayName };
                            userAnnotations.InstallationSetUserAnnotation.Add(savedInfo);
                        }
                        // Any failure in this block, including serialization, is logged and
                        // swallowed, so callers never receive an exception.
                        userAnnotations.SaveToFile(Path.Combine(userAnnotationFileFolder.FullName, UserAnnotationFile));
                    }
                    catch (Exception e)
                    {
                        MessageHandler.Instance.WriteExceptionToLog("Failed saving user annotations file.", e, true);
                    }
                }
                else
                {
                    MessageHandler.Instance.WriteToLog("Failed saving user annotations below appdata.", true);
                }
            }
        }

        /// <summary>
        /// Loads all user annotations according to the installation sets from the associated file and
        /// sets these for the associated installation sets of interest.
        /// </summary>
        /// <param name="installationSetInfos">Installation sets of interest</param>
        internal static void LoadUserAnnotations(ObservableCollection<InstallationSetInfo> installationSetInfos)
        {
            // Loading goes ahead even when the check failed. The cached result is used below only
            // to set IsAnnotationReadOnly.
            if (!verifyPreconditionsForUserAnnotations.HasValue)
            {
                VerifyPreconditionsForUserAnnotations();
            }
            DirectoryInfo userAnnotationFileFolder = null;

            if (ApplicationState.Instance.TryGetAppDataPath(out userAnnotationFileFolder))
            {
                try
                {
                    FileInfo[] fi = userAnnotationFileFolder.GetFiles(UserAnnotationFile);
                    // When no file exists nothing is changed, and each set keeps the annotation it
                    // already has.
                    if (fi.Length == 1)
                    {
                        InstallationSetUserAnnotations loadedAnnotations = null;
                        if (InstallationSetUserAnnotations.LoadFromFile(fi[0].FullName, out loadedAnnotations))
                        {
                            foreach (var info in installationSetInfos)
                            {
                                foreach (var loadedInfo in loadedAnnotations.InstallationSetUserAnnotation)
                                {
                                    // Both keys compare case-insensitively with the invariant
                                    // culture, so "C:\Tools\A" matches "c:\tools\a". Every loaded
                                    // entry is scanned, so when two entries match the same set,
                                    // the later one wins.
                                    if (((info.DisplayName.Equals(loadedInfo.UniqueName, StringComparison.InvariantCultureIgnoreCase))
                                        && (info.RootDirectory.Equals(loadedInfo.RootPath, StringComparison.InvariantCultureIgnoreCase))))
                                    {
                                        info.Annotation = loadedInfo.Annotation;
                                        // The field has a value here because
                                        // VerifyPreconditionsForUserAnnotations always assigns it
                                        // before returning. Annotations become read-only when the
                                        // check failed, because SaveUserAnnotations would not
                                        // write them back.
                                        info.IsAnnotationReadOnly = !(verifyPreconditionsForUserAnnotations.Value);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageHandler.Instance.WriteExceptionToLog("Failed loading user annotations file.", e, true);
                }
            }
            else
            {
                MessageHandler.Instance.WriteToLog("Failed saving user annotations.", true);
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Annotation
        /// </summary>
        public string Annotation
        {
            get
            {
                return this.annotationField;
            }
            set
            {
                // When the field is null, the value is always stored and the event raised, even if
                // the new value is also null. Otherwise the event fires only when the new value
                // differs by ordinal string equality.
                if ((this.annotationField != null))
                {
                    if ((!(this.annotationField.Equals(value))))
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

        /// <summary>
        /// RootPath
        /// </summary>
        public string RootPath
        {
            get
            {
                return this.rootPathField;
            }
            set
            {
                // Follows the same rule as Annotation: a null field is always replaced with a
                // notification, and otherwise only a differing value triggers one.
                if ((this.rootPathField != null))
                {
                    if ((!(this.rootPathField.Equals(value))))
                    {
                        this.rootPathField = value;
                        this.OnPropertyChanged("RootPath");
                    }
                }
                else
                {
                    this.rootPathField = value;
                    this.OnPropertyChanged("RootPath");
                }
            }
        }

        /// <summary>
        /// UniqueName
        /// </summary>
        public string UniqueName
        {
            get
            {
                return this.uniqueNameField;
            }
            set
            {
                // Follows the same null-then-compare rule as Annotation and RootPath.
                if ((this.uniqueNameField != null))
                {
                    if ((!(this.uniqueNameField.Equals(value))))
                    {
                        this.uniqueNameField = value;
                        this.OnPropertyChanged("UniqueName");
                    }
                }
                else
                {
                    this.uniqueNameField = value;
                    this.OnPropertyChanged("UniqueName");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate even if a subscriber is removed in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Serialize/Deserialize

        /// <summary>
        /// Serializes current InstallationSetUserAnnotation object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                // The XML is written into memory, and the stream must be rewound before reading it
                // back. Without the Seek, ReadToEnd would start at the end and return an empty
                // string.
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

        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    // Constructing an XmlSerializer generates code for the type, so one instance
                    // is kept and reused for every later call.
                    serializer = new XmlSerializer(typeof(InstallationSetUserAnnotation));
                }
                return serializer;
            }
        }

        /// <summary>
        /// Deserializes workflow markup into an InstallationSetUserAnnotation object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output InstallationSetUserAnnotation object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out InstallationSetUserAnnotation obj, out System.Exception exception)
        {
            // Both outputs start as null, so on failure obj is null and exception holds the cause.
            exception = null;
            obj = null;
            try
            {
                // Any exception from parsing or casting is caught and reported through the return
                // value instead of being thrown.
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Convenience overload that drops the exception detail and keeps only the success flag.
        /// </summary>
        public static bool Deserialize(string xml, out InstallationSetUserAnnotation obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// Unlike the bool overloads, this throws on malformed XML or when the root element does
        /// not match.
        /// </summary>
        public static InstallationSetUserAnnotation Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((InstallationSetUserAnnotation)(Serializer.Deserialize(XmlReader.Create(stringReader))));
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
        /// Serializes current InstallationSetUserAnnotation object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                // Returns false instead of throwing, and the caught exception is handed back in
                // the out parameter.
                SaveToFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// The object is serialized to a string before the file is opened, so a serialization error
        /// leaves any existing file untouched. CreateText then creates or truncates the file, and
        /// the XML is written followed by a line break.
        /// </summary>
        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = this.Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                // Close flushes the text to the file. The Dispose in the finally block covers the
                // paths where an exception skipped this line.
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
        /// Deserializes xml markup from file into an InstallationSetUserAnnotation object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output InstallationSetUserAnnotation object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out InstallationSetUserAnnotation obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                // A missing, unreadable or malformed file yields false and a null obj rather than
                // an exception.
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out InstallationSetUserAnnotation obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// The whole file is read into a string and closed before parsing, so it is not held open
        /// during deserialization. FileMode.Open throws when the file does not exist.
        /// </summary>
        public static InstallationSetUserAnnotation LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return InstallationSetUserAnnotation.Deserialize(xmlString);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }
        #endregion
    }
}
