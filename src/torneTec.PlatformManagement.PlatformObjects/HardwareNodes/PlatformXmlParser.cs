using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// A property of a node type: its name, display text, visibility, default value and the
    /// condition under which it shows.
    /// </summary>
    public class NodeProperty
    {
        public string Name { get; set; }

        public string DisplayText { get; set; }

        public bool Visible { get; set; }

        public string Value { get; set; }

        public string Condition { get; set; }
    }

    /// <summary>
    /// The display text and properties of a node type.
    /// </summary>
    public class NodeProperties
    {
        public string NodeType { get; set; }

        public string DisplayText { get; set; }

        public List<NodeProperty> Properties { get; } = new List<NodeProperty>();
    }

    /// <summary>
    /// Reads a platform's node types:
    /// <c>&lt;PlatformNodes&gt;&lt;Node Type="ProcessorBoard" DisplayText=".."&gt;&lt;Property Name DisplayText Visible Value Condition/&gt;</c>.
    /// </summary>
    public class PlatformXmlParser
    {
        private readonly Dictionary<string, NodeProperties> nodeTypes = new Dictionary<string, NodeProperties>();

        public PlatformXmlParser(string platformNodes)
        {
            AddNodeProperties(platformNodes);
        }

        /// <summary>
        /// The node types of the text that are not known yet.
        /// </summary>
        public void AddNodeProperties(string platformNodes)
        {
            if (string.IsNullOrEmpty(platformNodes))
            {
                return;
            }
            foreach (var node in XElement.Parse(platformNodes).Elements("Node"))
            {
                var properties = new NodeProperties { NodeType = (string)node.Attribute("Type"), DisplayText = (string)node.Attribute("DisplayText") };
                properties.Properties.AddRange(node.Elements("Property").Select(p => new NodeProperty
                {
                    Name = (string)p.Attribute("Name"),
                    DisplayText = (string)p.Attribute("DisplayText"),
                    Visible = (bool?)p.Attribute("Visible") ?? true,
                    Value = (string)p.Attribute("Value"),
                    Condition = (string)p.Attribute("Condition"),
                }));
                if (properties.NodeType != null && !nodeTypes.ContainsKey(properties.NodeType))
                {
                    nodeTypes[properties.NodeType] = properties;
                }
            }
        }

        public bool GetNodeProperties(string nodeType, out NodeProperties properties)
        {
            return nodeTypes.TryGetValue(nodeType ?? string.Empty, out properties);
        }

        /// <summary>
        /// The properties that a support-info file holds of a board of the type (a node type of the
        /// text, its Value the format of the property), or null where the type is not known.
        /// </summary>
        public IEnumerable<SupportInfoProperty> GetSupportInfoProperties(string boardType)
        {
            return GetNodeProperties(boardType, out NodeProperties properties)
                ? properties.Properties.Select(p => new SupportInfoProperty { Name = p.Name, Format = p.Value ?? "{0}" }).ToList()
                : null;
        }
    }
}
