/*
 * Holds a list of KeyStoreItem objects and converts it to and from XML with a shared, lazily built
 * XmlSerializer, and reads and writes that XML to files. The string and file paths end in
 * Serialize and Deserialize(string), which throw on error. The overloads with out parameters wrap
 * those calls, return false instead of throwing, and hand back the caught exception, leaving obj
 * null on failure. SaveToFile serializes to a string and writes it, and LoadFromFile reads the
 * whole file into a string before deserializing it. Assigning a different list to Item raises
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace torneTec.SessionManagerGUI.LicenseKeyStore
{
  public class KeyStoreItemItems : INotifyPropertyChanged
  {
    private List<KeyStoreItem> itemField;
    /// <summary>
    /// Static cache shared by all instances, built on first use by the Serializer property.
    /// </summary>
    private static XmlSerializer serializer;

    public KeyStoreItemItems()
    {
      this.itemField = new System.Collections.Generic.List<KeyStoreItem>();
    }

    public System.Collections.Generic.List<KeyStoreItem> Item
    {
      get
      {
        return itemField;
      }
      set
      {
        // Notifies only when a different list object is assigned. List.Equals compares references,
        // so changing the contents of the current list raises nothing. When the field is null, any
        // assignment notifies.
        if ((itemField != null))
        {
          if ((itemField.Equals(value) != true))
          {
            this.itemField = value;
            this.OnPropertyChanged("Item");
          }
        }
        else
        {
          this.itemField = value;
          this.OnPropertyChanged("Item");
        }
      }
    }

    private static XmlSerializer Serializer
    {
      get
      {
        if (serializer == null)
        {
          serializer = new XmlSerializer(typeof(KeyStoreItemItems));
        }
        return serializer;
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public virtual void OnPropertyChanged(string propertyName)
    {
      // The delegate is copied first, so a handler removed between the check and the call cannot
      // leave a null to invoke.
      System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
      if ((handler != null))
      {
        handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    public virtual string Serialize()
    {
      StreamReader streamReader = null;
      MemoryStream memoryStream = null;
      try
      {
        memoryStream = new MemoryStream();
        // After serializing, the stream position is at the end. Rewinding to 0 lets the reader
        // return the whole XML.
        KeyStoreItemItems.Serializer.Serialize(memoryStream, this);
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
    /// On failure obj stays null and exception holds what Deserialize(string) threw, for example an
    /// InvalidOperationException from malformed XML.
    /// </summary>
    public static bool Deserialize(string xml, out KeyStoreItemItems obj, out System.Exception exception)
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

    public static bool Deserialize(string xml, out KeyStoreItemItems obj)
    {
      System.Exception exception = null;
      return Deserialize(xml, out obj, out exception);
    }

    public static KeyStoreItemItems Deserialize(string xml)
    {
      StringReader stringReader = null;
      try
      {
        stringReader = new StringReader(xml);
        // A null xml makes the StringReader constructor throw, which the out-parameter overloads
        // turn into false.
        return ((KeyStoreItemItems)(Serializer.Deserialize(XmlReader.Create(stringReader))));
      }
      finally
      {
        if ((stringReader != null))
        {
          stringReader.Dispose();
        }
      }
    }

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
    /// CreateText creates the file or overwrites an existing one, and WriteLine adds a line break
    /// after the XML text.
    /// </summary>
    public virtual void SaveToFile(string fileName)
    {
      StreamWriter streamWriter = null;
      try
      {
        var xmlString = this.Serialize();
        FileInfo file = new FileInfo(fileName);
        streamWriter = file.CreateText();
        streamWriter.WriteLine(xmlString);
        streamWriter.Close();
      }
      finally
      {
        if ((streamWriter != null)) { streamWriter.Dispose(); }
      }
    }

    public static bool LoadFromFile(string fileName, out KeyStoreItemItems obj, out System.Exception exception)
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

    public static bool LoadFromFile(string fileName, out KeyStoreItemItems obj)
    {
      System.Exception exception = null;
      return LoadFromFile(fileName, out obj, out exception);
    }

    /// <summary>
    /// Opens the file read-only and reads all of it before parsing. A missing file throws
    /// FileNotFoundException, which the out-parameter overloads return as false.
    /// </summary>
    public static KeyStoreItemItems LoadFromFile(string fileName)
    {
      FileStream file = null;
      StreamReader sr = null;
      try
      {
        file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        sr = new StreamReader(file);
        var xmlString = sr.ReadToEnd();
        sr.Close();
        file.Close();
        return Deserialize(xmlString);
      }
      finally
      {
        if ((file != null)) { file.Dispose(); }
        if ((sr != null)) { sr.Dispose(); }
      }
    }
  }
}
