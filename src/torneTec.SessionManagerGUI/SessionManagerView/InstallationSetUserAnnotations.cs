/*
 * Root object of the user annotation XML file. It holds a list of InstallationSetUserAnnotation
 * entries and adds change notification plus helpers that turn the whole list into XML text or a
 * file and back. The static save, load and check methods of InstallationSetUserAnnotation create,
 * fill and read this object; it holds no matching logic of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    /// <summary>
    /// Provides the data structure of user annotations for installation sets (<see cref="InstallationSetInfo"/>).
    /// </summary>
    [SerializableAttribute()]
    [XmlRootAttribute("InstallationSetUserAnnotations", Namespace="", IsNullable=false)]
    public class InstallationSetUserAnnotations : INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor, so entries can be added straight after new without a null
        /// check.
        /// </summary>
        private List<InstallationSetUserAnnotation> installationSetUserAnnotationField;
        /// <summary>
        /// A single serializer for this type, built lazily by the Serializer property and kept for
        /// all later calls.
        /// </summary>
        private static XmlSerializer serializer;

        public InstallationSetUserAnnotations()
        {
            this.installationSetUserAnnotationField = new List<InstallationSetUserAnnotation>();
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// InstallationSetUserAnnotations
        /// </summary>
        [XmlElementAttribute("InstallationSetUserAnnotation")]
        public List<InstallationSetUserAnnotation> InstallationSetUserAnnotation
        {
            // Because XmlElement is applied to the list, each entry is written as an
            // InstallationSetUserAnnotation element directly under the root, with no wrapping list
            // element.
            get
            {
                return this.installationSetUserAnnotationField;
            }
            set
            {
                // Equals on a List compares references. Assigning a different list with the same
                // entries therefore still replaces the field and raises the event, and a null
                // field is replaced unconditionally.
                if ((this.installationSetUserAnnotationField != null))
                {
                    if ((!(this.installationSetUserAnnotationField.Equals(value))))
                    {
                        this.installationSetUserAnnotationField = value;
                        this.OnPropertyChanged("InstallationSetUserAnnotation");
                    }
                }
                else
                {
                    this.installationSetUserAnnotationField = value;
                    this.OnPropertyChanged("InstallationSetUserAnnotation");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Serialize/Deserialize
        /// <summary>
        /// Serializes current InstallationSetUserAnnotations object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                // Serializing the root writes every entry of the list as well. The stream is then
                // rewound so it can be read back from the start as text.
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
                if ((InstallationSetUserAnnotations.serializer == null))
                {
                    // Built for the root type only. The entry elements are handled through it, so
                    // this one serializer reads and writes the whole file.
                    InstallationSetUserAnnotations.serializer = new XmlSerializer(typeof(InstallationSetUserAnnotations));
                }
                return InstallationSetUserAnnotations.serializer;
            }
        }

        /// <summary>
        /// Deserializes workflow markup into an InstallationSetUserAnnotations object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output InstallationSetUserAnnotations object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out InstallationSetUserAnnotations obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                // On failure obj stays null and the exception is returned instead of thrown.
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool Deserialize(string xml, out InstallationSetUserAnnotations obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// Throws on malformed XML or a different root element. The bool overloads above wrap this
        /// method.
        /// </summary>
        public static InstallationSetUserAnnotations Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((InstallationSetUserAnnotations)(Serializer.Deserialize(XmlReader.Create(stringReader))));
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
        /// Serializes current InstallationSetUserAnnotations object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                // Exceptions from serializing or writing become a false result, with the exception
                // passed out in the parameter.
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// The XML is produced before the file is opened, so a serialization error leaves an
        /// existing file as it was. CreateText creates the file or overwrites its previous content.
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
        /// Deserializes xml markup from file into an InstallationSetUserAnnotations object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output InstallationSetUserAnnotations object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out InstallationSetUserAnnotations obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                // Used by InstallationSetUserAnnotation's load and check methods. A missing,
                // unreadable or malformed file yields false and a null obj.
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out InstallationSetUserAnnotations obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// The file is read fully and closed before parsing. FileMode.Open throws when the file
        /// does not exist.
        /// </summary>
        public static InstallationSetUserAnnotations LoadFromFile(string fileName)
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
                return Deserialize(xmlString);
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
