using System.IO;
using System.Xml.Serialization;

namespace torneTec.ArchiveLogSchema
{
    /// <summary>
    /// An entity of the archive extraction log that is written and read as XML.
    /// </summary>
    public abstract class EntityBase<T> where T : EntityBase<T>
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads the entity from its XML; text that is no such XML throws.
        /// </summary>
        public static T Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)Serializer.Deserialize(reader);
            }
        }
    }
}
