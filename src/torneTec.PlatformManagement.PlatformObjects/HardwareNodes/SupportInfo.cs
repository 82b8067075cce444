using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    /// <summary>
    /// A property that a support-info file holds of a board, with the format of its value.
    /// </summary>
    public class SupportInfoProperty
    {
        public string Name { get; set; }

        /// <summary>The composite format of the value ({0} is the property).</summary>
        public string Format { get; set; }
    }

    /// <summary>
    /// Creates the hardware properties of values.
    /// </summary>
    public static class HardwarePropertyFactory
    {
        public static IHardwareProperty GetNew(object value, string name, string displayText)
        {
            return new HardwareProperty(name, value);
        }
    }

    /// <summary>
    /// Formats hardware properties by their values (invariant culture), as the property grid shows them.
    /// </summary>
    public class XGridFormatProvider : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            object value = arg is IHardwareProperty property ? property.Value : arg;
            return value is IFormattable formattable ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Writes hardware nodes (I/O boards) into a support-info file: per node an element of its
    /// type with its name, DS number and the properties that the parser lists for its board type.
    /// </summary>
    public static class SupportInfoSerializer
    {
        public static void Serialize(PlatformXmlParser parser, IEnumerable<IHardwareNode> nodes, XmlNode parentNode, bool withChildren)
        {
            foreach (var node in nodes)
            {
                XmlNode element = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, node.HardwareType, null);
                AppendText(element, "Name", node.Name);
                AppendText(element, "DSNumber", node.DSNumber);
                foreach (var supportInfoProperty in parser.GetSupportInfoProperties(node.DSNumber + "_NG") ?? new SupportInfoProperty[0])
                {
                    var property = node.GetProperty(supportInfoProperty.Name);
                    if (property?.Value != null)
                    {
                        AppendText(element, supportInfoProperty.Name, string.Format(new XGridFormatProvider(), supportInfoProperty.Format, property).Trim());
                    }
                }
                if (withChildren)
                {
                    Serialize(parser, node.Children, element, true);
                }
                parentNode.AppendChild(element);
            }
        }

        private static void AppendText(XmlNode parent, string name, string text)
        {
            XmlNode child = parent.OwnerDocument.CreateNode(XmlNodeType.Element, name, null);
            child.InnerText = text ?? string.Empty;
            parent.AppendChild(child);
        }
    }
}
