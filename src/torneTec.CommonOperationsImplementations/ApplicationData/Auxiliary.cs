using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace torneTec.CommonOperationsImplementations.ApplicationData
{
    /// <summary>Helpers for the elements of the exchange format (see <see cref="XmlNames"/>).</summary>
    public static class Auxiliary
    {
        /// <summary>The entity's own property of the name (a child element), if it has one.</summary>
        public static bool TryGetProperty(XmlNode entity, string name, out XmlElement property)
        {
            property = FindChild(entity, XmlNames.ExchangeProperty, XmlNames.ExchangePropertyName, name);
            return property != null;
        }

        /// <summary>The entity's own relation of the name (a child element), if it has one.</summary>
        public static bool TryGetChildRelation(XmlNode entity, string name, out XmlElement relation)
        {
            relation = FindChild(entity, XmlNames.ExchangeRelation, XmlNames.ExchangeRelationName, name);
            return relation != null;
        }

        /// <summary>The entities of the type that the relation holds, as a list apart from the document's children.</summary>
        public static List<XmlElement> GetChildEntities(XmlElement relation, string entityType)
        {
            return relation.ChildNodes.OfType<XmlElement>()
                .Where(e => e.Name == XmlNames.ExchangeEntity && e.GetAttribute(XmlNames.ExchangeEntityType) == entityType)
                .ToList();
        }

        /// <summary>Adds a property with the value to the entity, marked identifying when asked.</summary>
        public static XmlElement AppendNewProperty(XmlDocument document, XmlElement entity, string name, string value, bool identifying)
        {
            XmlElement property = document.CreateElement(XmlNames.ExchangeProperty);
            property.SetAttribute(XmlNames.ExchangePropertyName, name);
            if (identifying)
            {
                property.SetAttribute(XmlNames.ExchangePropertyIdentifying, XmlNames.ExchangePropertyIdentifyingTrue);
            }
            property.InnerText = value;
            entity.AppendChild(property);
            return property;
        }

        /// <summary>Puts replacement where element stands in parent (the replacement leaves its own place).</summary>
        public static void ReplaceElement(XmlElement parent, XmlElement element, XmlElement replacement)
        {
            parent.ReplaceChild(replacement, element);
        }

        /// <summary>Gives each entity whose type is a key of the map the type it maps to; true when one changed.</summary>
        public static bool ReplaceEntityTypeNames(XmlDocument document, IDictionary<string, string> newTypeNames)
        {
            bool anyChange = false;
            foreach (XmlElement entity in document.GetElementsByTagName(XmlNames.ExchangeEntity).OfType<XmlElement>().ToList())
            {
                string newName;
                if (newTypeNames.TryGetValue(entity.GetAttribute(XmlNames.ExchangeEntityType), out newName))
                {
                    entity.SetAttribute(XmlNames.ExchangeEntityType, newName);
                    anyChange = true;
                }
            }
            return anyChange;
        }

        /// <summary>
        /// True when the text takes more than maxBytes in UTF-8; shortened then gets its longest
        /// beginning that fits, no character cut in two.
        /// </summary>
        public static bool ShortenToBytes(string text, int maxBytes, ref string shortened)
        {
            if (Encoding.UTF8.GetByteCount(text) <= maxBytes)
            {
                return false;
            }
            int length = text.Length;
            while (Encoding.UTF8.GetByteCount(text.Substring(0, length)) > maxBytes || (length > 0 && char.IsHighSurrogate(text[length - 1])))
            {
                length--;
            }
            shortened = text.Substring(0, length);
            return true;
        }

        private static XmlElement FindChild(XmlNode parent, string elementName, string nameAttribute, string name)
        {
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == elementName && e.GetAttribute(nameAttribute) == name);
        }
    }
}
