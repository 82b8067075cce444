// Example host of parts 057 (TreeView) and 010 (ExtendedTreeView): the host's part only. It reads
// a tree from XML (elements are nodes, attributes their values), shows it in an ExtendedTreeView
// with typed columns, type and state icons, a selection set, column filters, view controllers and
// context menus built from 057's Add...MenuItem(s), and runs the actions given on the command line
// in order, so every job can run without a mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.Images;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.TreeView;

namespace torneTec.Common.TreeViewExample
{
    /// <summary>A node of the example tree: its kind (element name), values by column and children.</summary>
    public class Node
    {
        public string Kind;
        public Node Parent;
        public readonly List<Node> Children = new List<Node>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string Name { get { return Values.TryGetValue("Name", out object v) ? v as string : Kind; } }

        public string Path { get { return Parent == null ? Name : Parent.Path + "/" + Name; } }

        public override string ToString() { return Name; }
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("--"))
            {
                Console.Error.WriteLine("usage: TreeViewExample INPUT.xml [--script FILE] [--focus PATH@COLUMN] [--select PATH;PATH] [--expand PATH] [--collapse PATH]");
                Console.Error.WriteLine("       [--edit PATH@COLUMN=TEXT] [--filter COLUMN=TEXT] [--filter-mode MODE] [--menu PATH@COLUMN:ITEM/SUBITEM] [--header-menu COLUMN:ITEM]");
                Console.Error.WriteLine("       [--export-xml FILE] [--export-csv FILE] [--clipboard TEXT] [--drop PATH] [--key KEY] [--print-rows] [--wait SECONDS] [--keep-open]");
                return 2;
            }
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("Input file not found: " + args[0]);
                return 2;
            }
            Application.EnableVisualStyles();
            var host = new ExampleForm();
            try
            {
                host.Load(args[0]);
            }
            catch (XmlException e)
            {
                Console.Error.WriteLine("Input file is not valid XML: " + e.Message);
                return 2;
            }
            host.Actions = args.Skip(1).ToList();
            Application.Run(host);
            return host.ExitCode;
        }
    }
}
