/*
 * Holds shared helpers: DataContract XML storage of entities, the exception for unusable entity
 * data, the marker attribute for logged properties, and encoding detection from a file's byte
 * order mark. Writing reports failure by returning false, while reading lets its exceptions reach
 * the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Core.Serialization
{
    /// <summary>
    /// Stores entities as XML files.
    /// </summary>
    public static class DsEntitySerialization
    {
        /// <summary>
        /// T picks the data contract, so an entity that T's contract can't write throws inside the
        /// try and yields false.
        /// </summary>
        public static bool SerializeEntity<T>(string file, object entity)
        {
            try
            {
                // GetFullPath resolves a bare file name against the current directory, so
                // GetDirectoryName still returns a folder to create.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                using (var writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
                {
                    new DataContractSerializer(typeof(T)).WriteObject(writer, entity);
                }

                return true;
            }
            catch (Exception ex)
            {
                // A failed write is logged here and never thrown, so callers must check the
                // result.
                Logger.Instance.LogErrorMessage("Could not write <" + file + ">: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike SerializeEntity there is no catch: a missing file or a mismatched contract throws
        /// to the caller.
        /// </summary>
        public static T DeSerializeEntity<T>(string file)
        {
            using (var reader = XmlReader.Create(file))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}

namespace torneTec.SetupGen.MasterSetup.Core.Exceptions
{
    /// <summary>
    /// An entity file holds data that the setup can't use.
    /// </summary>
    public class MsEntityValidationException : Exception
    {
        public MsEntityValidationException(string message) : base(message)
        {
        }
    }
}

namespace torneTec.SetupGen.MasterSetup.Core.EntityAttributes
{
    /// <summary>
    /// Marks a property that the setup's log summary lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LogInfo : Attribute
    {
    }
}

namespace torneTec.SetupGen.MasterSetup.Core
{
    /// <summary>
    /// The text encoding of a configuration file, from its byte order mark (ANSI without one).
    /// </summary>
    public static class Encodings
    {
        public static Encoding GetEncoding(string file)
        {
            var bom = new byte[4];
            using (var stream = File.OpenRead(file))
            {
                // A file shorter than four bytes leaves the rest of the buffer zero, which matches
                // no mark below.
                stream.Read(bom, 0, 4);
            }

            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
            {
                return Encoding.UTF8;
            }

            // Example: bytes FF FE 41 00 give little-endian UTF-16.
            if (bom[0] == 0xff && bom[1] == 0xfe)
            {
                return Encoding.Unicode;
            }

            if (bom[0] == 0xfe && bom[1] == 0xff)
            {
                return Encoding.BigEndianUnicode;
            }

            // With no recognised mark the file is read in the system's default encoding.
            return Encoding.Default;
        }
    }
}
