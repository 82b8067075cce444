// Example host of part 027 (PlatformNavigator): the native COM host's part only. It reads
// platforms from an XML file, builds each as a PlatformTree<object> of PlatformNode<object>
// (as DSEmptyTree builds its node), hands them to the PlatformNavigatorController and runs the
// commands read from stdin; each event of the navigator is printed as one line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PlatformNavigator;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;

namespace torneTec.Common.PlatformNavigatorHost
{
    /// <summary>A menu item of a node: prints its text, node and tag when run.</summary>
    public class HostMenuItem : IPlatformMenuItem
    {
        /// <summary>
        /// The submenu entries, returned by GetEnumerator and by the menu forest's
        /// ChildNodesFunctor.
        /// </summary>
        public readonly List<HostMenuItem> Items = new List<HostMenuItem>();
        /// <summary>
        /// The name of the node whose element holds this menu; Invoke prints it.
        /// </summary>
        public string Node;

        /// <summary>
        /// MenuItem sets "2" when the Separator attribute is "true" and "0" otherwise.
        /// </summary>
        public string Type { get; set; } = "0";
        public string DisplayText { get; set; }
        public bool Enabled { get; set; } = true;
        public Image MenuImage { get { return null; } }

        public void Invoke(object tag)
        {
            // The extra text is added only when the tag is a string array; its entries are joined
            // with commas.
            string[] dropped = tag as string[];
            Console.WriteLine("Menu: " + DisplayText + " on " + Node + (dropped != null ? " with " + string.Join(", ", dropped) : ""));
        }

        public System.Collections.IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>A platform of the file: its navigator tree.</summary>
    public class HostPlatform : IPlatformNodes
    {
        /// <summary>
        /// Built by Platforms.Read over a root SimpleHardwareNode, which is also what PlatformTree
        /// returns.
        /// </summary>
        public PlatformTree<object> Tree;
        public string Name;

        public IPlatformTree PlatformTree { get { return Tree; } }
        /// <summary>
        /// There is no sorter, and refreshing returns true without changing the tree.
        /// </summary>
        public ChildNodesSort<IPlatformNode> ChildNodesSorter { get { return null; } }
        public bool RefreshPlatformTree() { return true; }
    }

    public static class Platforms
    {
        /// <summary>
        /// The cache key is the glyph's key alone, so the colour and shape of the first request for
        /// a key are reused for every later request.
        /// </summary>
        static readonly Dictionary<string, Image> glyphs = new Dictionary<string, Image>();

        /// <summary>Reads the platforms and the global menu of the file.</summary>
        public static List<HostPlatform> Read(string file, out IForest<object> globalMenu)
        {
            // Each Platform element under the document element becomes a HostPlatform. Its top
            // node's Type defaults to "Platform". globalMenu stays null when there is no
            // GlobalMenu element.
            var doc = new XmlDocument();
            doc.Load(file);
            var platforms = new List<HostPlatform>();
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Platform"))
            {
                var p = new HostPlatform { Name = e.GetAttribute("Name"), Tree = new PlatformTree<object>(new SimpleHardwareNode(0, null, null, null)) };
                p.Tree.PlatformName = p.Name;
                Build(p.Tree.Add(Attr(e, "Type", "Platform")), e);
                platforms.Add(p);
            }
            globalMenu = null;
            XmlElement g = doc.DocumentElement["GlobalMenu"];
            if (g != null)
            {
                // The global menu tree has a null source, so Build sees no hardware node and takes
                // display text from the Name attribute or the type.
                var tree = new PlatformTree<object>(null) { PlatformName = "GlobalMenu" };
                foreach (XmlElement e in g.SelectNodes("Node"))
                    Build(tree.Add(e.GetAttribute("Type")), e);
                // The forest reads tree.Nodes each time it is enumerated and gets children through
                // IPlatformNode.Children.
                globalMenu = new FunctorBasedForest<object>(() => tree.Nodes.Cast<object>()) { ChildNodesFunctor = n => ((IPlatformNode)n).Children.Cast<object>() };
            }
            return platforms;
        }

        static string Attr(XmlElement e, string name, string def)
        {
            // The default is used only when the attribute is missing; an attribute with an empty
            // value returns an empty string.
            return e.HasAttribute(name) ? e.GetAttribute(name) : def;
        }

        /// <summary>Sets up a node through its functors, as DSEmptyTree does, and adds its children.</summary>
        static void Build(PlatformNode<object> node, XmlElement e)
        {
            // Source must be a SimpleHardwareNode or null; any other type makes the cast throw
            // InvalidCastException.
            var hw = (SimpleHardwareNode)node.Source;
            if (hw != null)
            {
                // The states (Online, Connected, Measurement, InExperiment, Activated) are the hardware node's properties.
                hw.HardwareType = Attr(e, "HardwareType", node.Type);
                // Every attribute becomes a property. Values that bool.TryParse accepts are stored
                // as bool and the rest as strings: Online="true" gives true, and Name="X" gives
                // "X".
                foreach (XmlAttribute a in e.Attributes)
                    hw.SetProperty(a.Name, bool.TryParse(a.Value, out bool b) ? (object)b : a.Value);
            }
            // The menu lists are built once here and captured by the functors below. Each
            // context-menu request wraps the same items in a new forest.
            var menu = e.SelectNodes("Menu").Cast<XmlElement>().Select(m => MenuItem(m, e.GetAttribute("Name"))).ToList();
            var dropMenu = e.SelectNodes("DropMenu").Cast<XmlElement>().Select(m => MenuItem(m, e.GetAttribute("Name"))).ToList();
            // The hardware node's Name is used; when the node or its Name is null, the Name
            // attribute is used, and then the node type.
            node.SetDisplayText((o, n) => hw?.Name ?? Attr(e, "Name", n.Type));
            node.SetIcons((o, n, purpose) => Icon(e, purpose));
            // Expanded defaults to "true", and only the exact string "true" expands, so "True"
            // stays collapsed.
            node.SetIsExpanded((o, n) => Attr(e, "Expanded", "true") == "true");
            // An element with no Menu children gets a null context menu; the drop menu below
            // follows the same rule.
            node.SetContextMenu((o, n) => menu.Count == 0 ? null : new FunctorBasedForest<IPlatformMenuItem>(() => menu) { ChildNodesFunctor = i => ((HostMenuItem)i).Items });
            node.SetDropContextMenu((o, n) => dropMenu.Count == 0 ? null : new FunctorBasedForest<IPlatformMenuItem>(() => dropMenu) { ChildNodesFunctor = i => ((HostMenuItem)i).Items });
            // The tooltip combines display text and type for every purpose.
            node.SetToolTip((o, n, purpose) => n.DisplayText + " (" + n.Type + ")");
            foreach (XmlElement c in e.SelectNodes("Node"))
                Build(node.Add(Attr(c, "Type", "Device"), new SimpleHardwareNode(0, null, null, null)), c);
        }

        static HostMenuItem MenuItem(XmlElement m, string node)
        {
            // Enabled is false only for the exact value "false". Nested Menu elements become
            // subitems recursively and carry the same node name.
            var item = new HostMenuItem { DisplayText = m.GetAttribute("Text"), Node = node, Type = m.GetAttribute("Separator") == "true" ? "2" : "0", Enabled = m.GetAttribute("Enabled") != "false" };
            item.Items.AddRange(m.SelectNodes("Menu").Cast<XmlElement>().Select(c => MenuItem(c, node)));
            return item;
        }

        static object Icon(XmlElement e, IconPurpose purpose)
        {
            // Only the exact value "true" of Online and InExperiment counts. Type gives a square
            // glyph, State a round one, Membership a glyph with its text, and any other purpose
            // the tip glyph with the node's name.
            bool online = e.GetAttribute("Online") == "true";
            bool inExperiment = e.GetAttribute("InExperiment") == "true";
            switch (purpose)
            {
                case IconPurpose.Type: return Glyph(e.GetAttribute("Type"), Color.SteelBlue, false);
                case IconPurpose.State: return Glyph(online ? "online" : "offline", online ? Color.ForestGreen : Color.Firebrick, true);
                case IconPurpose.Membership: return new Pair<Image, string>(Glyph(inExperiment ? "in" : "out", inExperiment ? Color.Goldenrod : Color.LightGray, true), inExperiment ? "In experiment" : "Not in experiment");
                default: return new Pair<Image, string>(Glyph("tip", Color.Gray, true), e.GetAttribute("Name"));
            }
        }

        static Image Glyph(string key, Color color, bool round)
        {
            if (glyphs.TryGetValue(key, out Image i))
                return i;
            // Every glyph is a 16x16 bitmap: a 10x10 circle at (3,3) when round, otherwise a 12x10
            // rectangle at (2,3).
            var b = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(b))
            using (var brush = new SolidBrush(color))
            {
                if (round) g.FillEllipse(brush, 3, 3, 10, 10);
                else g.FillRectangle(brush, 2, 3, 12, 10);
            }
            return glyphs[key] = b;
        }
    }
}

namespace torneTec.Common.PlatformNavigatorHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Exactly one argument is accepted. A usage error and a missing file both return 2.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: PlatformNavigatorHost PLATFORMS.xml   (commands on stdin)");
                return 2;
            }
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("Platform file not found: " + args[0]);
                return 2;
            }
            Application.EnableVisualStyles();
            var form = new HostForm();
            form.Show();
            Application.DoEvents();
            // "Ready" is printed only after the form is shown and pending UI events are processed.
            Console.WriteLine("Ready");
            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            // A background thread moves stdin lines into the collection and calls CompleteAdding
            // at end of input. IsBackground keeps the thread from holding the process open.
            new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            form.Add(args[0]);
            while (true)
            {
                Application.DoEvents();
                // The 20 ms timeout lets the loop keep pumping UI events while waiting. It stops
                // once input has ended and every line is taken, or once the form is disposed.
                if (!lines.TryTake(out string line, 20))
                {
                    if (lines.IsCompleted || form.IsDisposed) break;
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    // A false return from Run ends the loop. An exception is printed and the next
                    // command is read.
                    if (!form.Run(line)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message);
                }
                Application.DoEvents();
            }
            // The exit code is 0 however the loop ended.
            return 0;
        }
    }
}
