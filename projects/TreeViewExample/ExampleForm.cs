// The window of the example host: builds the tree view and runs the command-line actions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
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
    public partial class ExampleForm : Form
    {
        /// <summary>
        /// The menu environment passed to every menu builder in RowMenu.
        /// </summary>
        const string Env = "TreeViewExample";
        /// <summary>
        /// Top-level nodes, in the order of the document element's child elements.
        /// </summary>
        readonly List<Node> roots = new List<Node>();
        /// <summary>
        /// Attribute name to value type. Its keys decide which XML attributes are read and which
        /// columns exist.
        /// </summary>
        readonly Dictionary<string, IType> types = new Dictionary<string, IType>();
        readonly Dictionary<string, IColumn<Node>> columns = new Dictionary<string, IColumn<Node>>();
        /// <summary>
        /// One selection set shared by the main tree (as both change and read set), the Properties
        /// view and the mixed view.
        /// </summary>
        readonly Set<Node> selection = new Set<Node>();
        ExtendedTreeView<Node> extended;
        TreeView<Node> tree;
        IndependentColumnFilters<Node> filters;
        Control richComment;
        SimpleInterpreter interpreter;
        SimpleInterpreterCommands<Node> commands;
        XmlDocument script;
        /// <summary>
        /// Null until --export-xml or --export-csv gives a file, and RunMixed adds an export item
        /// only when its file is set.
        /// </summary>
        string exportXml, exportCsv;
        /// <summary>
        /// The settings of the strip over the tree, backed by settingValues. Each set is printed
        /// and applied at once.
        /// </summary>
        readonly SimpleProperty<string, object> settings = SimpleProperty<string, object>.CreateWithDictionary();
        readonly Dictionary<string, object> settingValues = new Dictionary<string, object>();

        /// <summary>
        /// The command line in order. An option that takes a value is followed by it, and
        /// everything must be filled before the form is shown.
        /// </summary>
        public List<string> Actions = new List<string>();
        /// <summary>
        /// Stays 0 unless an action throws, which sets it to 1.
        /// </summary>
        public int ExitCode;

        public ExampleForm()
        {
            Text = "TreeViewExample";
            ClientSize = new Size(900, 720);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
        }

        #region reading and building
        /// <summary>
        /// CreateTypes must run before ReadNode, which iterates types.Keys, and BuildView comes
        /// last because it needs the types and the roots.
        /// </summary>
        public void Load(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            CreateTypes();
            foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
                roots.Add(ReadNode(e, null));
            BuildView();
        }

        void CreateTypes()
        {
            ITypeHelper.Initialize();
            // The views report through the message handling; the host installs one that prints the notable messages.
            var handling = new torneTec.Common.Foundation.BasicDataStructures.MessageHandling.SimpleNamespacedMessageHandling();
            // Messages whose label starts with "Editor" are printed only when
            // TREEVIEWEXAMPLE_TRACE is set. All others are always printed as "Info:
            // ns.label(name=value, …)".
            handling.SetInfoFunctor((ns, label, args) =>
            {
                if (!label.StartsWith("Editor") || Environment.GetEnvironmentVariable("TREEVIEWEXAMPLE_TRACE") != null)
                    Console.WriteLine("Info: " + ns + "." + label + "(" + string.Join(", ", args.Select(a => a.First + "=" + a.Second)) + ")");
            });
            handling.InitializeMessageHandlingFactory();
            var stringType = ITypeServicePoint.TypeForType(typeof(string));
            types["Name"] = stringType;
            // Count ranges from 0 to 1000, Weight from 0.0 to 100.0.
            types["Count"] = ITypeHelper.CreateRestrictedRangeType(ITypeServicePoint.intType, 0, true, 1000, true);
            types["Weight"] = ITypeHelper.CreateRestrictedRangeType(ITypeServicePoint.doubleType, 0.0, true, 100.0, true);
            types["Active"] = ITypeServicePoint.boolType;
            // IsValueFunctor accepts only the three listed strings. "Yellow", or anything that is
            // not a string, is not a value.
            types["Color"] = new SimpleType(typeof(string)) { Values = new object[] { "Red", "Green", "Blue" }, IsValueFunctor = v => new[] { "Red", "Green", "Blue" }.Contains(v as string) };
            var direction = new SimpleType(typeof(string)) { Values = new object[] { "north", "east", "south", "west" }, IsValueFunctor = v => new[] { "north", "east", "south", "west" }.Contains(v as string) };
            // Tags holds a set of directions, which the editor shows as a checked list.
            types["Tags"] = new SetType(direction);
            types["Comment"] = stringType;
            types["Id"] = ITypeServicePoint.intType;
        }

        Node ReadNode(XmlElement e, Node parent)
        {
            // Kind is the element name. Each type key is looked up as a lowercase attribute, e.g.
            // "Count" as "count".
            var n = new Node { Kind = e.Name, Parent = parent };
            foreach (var column in types.Keys)
            {
                var a = e.GetAttributeNode(column.ToLowerInvariant());
                // A missing attribute leaves no entry in Values, and the column getter then gives
                // null.
                if (a == null)
                    continue;
                n.Values[column] = types[column].StringToValue(a.Value);
            }
            // Children are read recursively, each with its Parent set, in document order.
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
                n.Children.Add(ReadNode(c, n));
            return n;
        }

        /// <summary>
        /// Each call makes a new property. The grid's Name column is therefore a different property
        /// from the main tree's.
        /// </summary>
        IColumn<Node> CreateColumn(string name, bool readOnly)
        {
            IType type = types[name];
            var p = SimpleProperty<Node, object>.CreateWithDictionary();
            p.SetGetterFunction(n => n.Values.TryGetValue(name, out object v) ? v : null);
            p.SetValueTypeFunction(n => type);
            if (!readOnly)
            {
                p.SetSetterFunction(pair =>
                {
                    object v = pair.Second;
                    // A value that is not already of the type gets one conversion attempt. If that
                    // fails, nothing is stored and "Not set" is printed.
                    if (!type.IsValue(v) && !type.FromArbitraryValue(ref v))
                    {
                        Console.WriteLine("Not set: " + pair.First.Path + " " + name + " = " + pair.Second);
                        return false;
                    }
                    pair.First.Values[name] = v;
                    Console.WriteLine("Set: " + pair.First.Path + " " + name + " = " + type.ValueToString(v));
                    // The event is raised only after the value is stored, so listeners read the
                    // new value.
                    var eA = new SimplePropertyChangedEventArgs<Node, object>();
                    p.RaiseEvent(eA);
                    return true;
                });
            }
            var col = new PropertyColumn<Node>(p);
            col.SetLocalCaption(name);
            // Name is 160 wide, Comment 150 and every other column 80.
            col.SetLocalWidth(name == "Name" ? 160 : name == "Comment" ? 150 : 80);
            return col;
        }

        void BuildView()
        {
            settingValues["Show Root"] = true;
            settingValues["Row Height"] = 20;
            // The key list is taken now, so the getter lists only Show Root and Row Height.
            settings.SetGetterFunction(new torneTec.Common.Foundation.BasicDataStructures.Function.SimpleFunction<string, object>(k => settingValues.TryGetValue(k, out object v) ? v : null, settingValues.Keys.ToList()));
            settings.SetSetterFunction(p =>
            {
                settingValues[p.First] = p.Second;
                Console.WriteLine("Setting: " + p.First + " = " + p.Second);
                ApplySettings();
                return true;
            });
            // The strip shows each setting with a SettingSelector and orders keys by ordinal
            // comparison.
            extended = ExtendedTreeView<Node>.Create(settings, (s, key) => new SettingSelector(key), (a, b) => string.CompareOrdinal(a, b) < 0);
            extended.Dock = DockStyle.Fill;
            tree = extended.TreeView;
            // Prints the message, or the full exception when TREEVIEWEXAMPLE_TRACE is set, and
            // returns false.
            tree.ReportExceptionFunctor = (where, e) => { Console.WriteLine("Problem in " + where + ": " + (Environment.GetEnvironmentVariable("TREEVIEWEXAMPLE_TRACE") != null ? e.ToString() : e.Message)); return false; };

            foreach (var name in types.Keys)
                columns[name] = CreateColumn(name, name == "Id");
            tree.SetColumns(columns.Values.ToList());

            tree.SetTypeIconSimple(n => Icon(n.Kind));
            // A state icon appears only when Active holds a bool. A node without it gets null.
            tree.SetStateIconSimple(n => n.Values.TryGetValue("Active", out object a) && a is bool b ? StateIcon(b) : null);
            // Only roots start expanded.
            tree.SetInitiallyExpanded(n => n.Parent == null);
            tree.ShowExplanationForNoElements(() => "The tree is empty.", () => "No node passes the column filters.");
            tree.SelectionChangeSet = selection;
            tree.SelectionReadSet = selection;
            // Every change of the selection prints the sorted paths and refreshes the comment and
            // basic controls.
            selection.Changed += (s, e) => { Console.WriteLine("Selection: " + string.Join(", ", selection.Select(n => n.Path).OrderBy(x => x))); ShowComment(); };

            // The tree shows only nodes that pass IsKindShown at every level. The column filters
            // work on this forest as their original.
            var forest = new FunctorBasedForest<Node>(() => roots.Where(IsKindShown)) { ChildNodesFunctor = n => n.Children.Where(IsKindShown) };
            filters = new IndependentColumnFilters<Node>();
            filters.SetGetColumnFilterPropertyFunctor2(filters.GetFilterByRegularExpressionProperty);
            filters.ApplyToTreeView(tree);
            filters.OriginalForest = forest;
            tree.SetAdditionalData("IndependentColumnFilters", filters);

            tree.ViewController = new BasicViewController { ContextMenuFunctor = RowMenu };
            var dragDrop = new DefaultViewControllerDragDrop<Node>();
            var dropOn = new DefaultViewControllerDragDrop<Node>.DragDropOnNode();
            dropOn.Install(dragDrop);
            dropOn.SetDropOnFunctor((target, data) =>
                Console.WriteLine("Dropped on " + target.Path + ": " + string.Join(", ", ((System.Collections.IEnumerable)data).Cast<object>().Select(o => (o as Node)?.Path ?? o?.ToString()))));
            tree.ViewControllerDragDrop = dragDrop;
            // F1 help prints the focused row's path, or "the tree" when no row is focused, and
            // reports the request as handled.
            tree.HelpFunctor = eA => { Console.WriteLine("Help requested for " + (TL.FocusedNode == null ? "the tree" : tree.RepresentedValue(TL.FocusedNode).Path)); return true; };

            interpreter = new SimpleInterpreter();
            commands = new SimpleInterpreterCommands<Node>(interpreter);
            commands.AddCommands();
            // Script commands run with the tree as their default sender.
            commands.DefaultSender = tree;

            // The tree goes in the upper panel and the read-only rich comment in the lower one.
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 330 };
            split.Panel1.Controls.Add(extended);
            var argsF = new ExtendedDictionary<string, object>(null, k => null, false, false);
            argsF["ReadOnly"] = true;
            richComment = ControlFactoryInitialization.GetRichCommentControlCreator()("RichComment", argsF, split.Panel2);
            richComment.Dock = DockStyle.Fill;
            BuildBasicControls(split);
            Controls.Add(split);
        }

        /// <summary>
        /// Glyphs are cached by key in a static dictionary, so each key's bitmap is drawn once and
        /// then reused.
        /// </summary>
        static readonly Dictionary<string, Image> icons = new Dictionary<string, Image>();

        static object Icon(string kind)
        {
            // Folders get a goldenrod square, every other kind a steel-blue one.
            return new SimpleAttributedImage(Glyph(kind, kind == "Folder" ? Color.Goldenrod : Color.SteelBlue, false), kind);
        }

        static object StateIcon(bool active)
        {
            return new SimpleAttributedImage(Glyph(active ? "on" : "off", active ? Color.ForestGreen : Color.Firebrick, true), active ? "active" : "inactive");
        }

        static Image Glyph(string key, Color color, bool round)
        {
            if (icons.TryGetValue(key, out Image i))
                return i;
            // A 16×16 bitmap with a circle for state icons and a rectangle for type icons.
            var b = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(b))
            using (var brush = new SolidBrush(color))
            {
                if (round) g.FillEllipse(brush, 3, 3, 10, 10);
                else g.FillRectangle(brush, 2, 3, 12, 10);
            }
            icons[key] = b;
            return b;
        }

        void ApplySettings()
        {
            // A Show Root value that is not a bool counts as false. Row Height must be an int,
            // which --setting gives for digits.
            tree.ShowRoot = settingValues["Show Root"] is bool b && b;
            tree.RowHeight = (int)settingValues["Row Height"];
        }

        void ShowComment()
        {
            // Shows the Comment of the first selected node. With no selection or no Comment the
            // text is empty.
            var n = selection.FirstOrDefault();
            object c = null;
            if (n != null)
                n.Values.TryGetValue("Comment", out c);
            string text = c as string;
            var a = new ExtendedDictionary<string, object>(null, null, false, false);
            a["Text"] = text ?? "";
            AdditionalControlData.CallMethod(richComment, "SetUntypedText", a);
            ShowNodeInBasicControls(n);
        }
        #endregion

        static IEnumerable<Node> ParentHint(Node n)
        {
            // One parent, or none for a root. This is the hint used to expand a node's path.
            return n.Parent == null ? new Node[0] : new[] { n.Parent };
        }

        #region menus
        /// <summary>The row context menu: 057's menu items, then the items the script adds.</summary>
        ContextMenuStrip RowMenu(object sender, ViewControllerEventArgs eA)
        {
            // Edit items come first, then show/sort/refresh, then the exports that have files,
            // Print Preview, and finally the script's items.
            ContextMenuStrip menu = MenuHelper.CreateContextMenuStrip(true);
            tree.AddCopyToColumnToMenu(menu, Env, eA);
            tree.AddFillDownToMenu(menu, Env, null, eA);
            tree.AddFillWithOneOfToMenu(menu, Env, null, eA);
            MenuHelper.AddSeparatorItem(menu);
            tree.AddShowSelectedToMenu(menu, Env, ParentHint);
            tree.AddApplyOriginalSortingToMenu(menu, Env);
            tree.AddRefreshToMenu(menu, Env);
            MenuHelper.AddSeparatorItem(menu);
            if (exportXml != null)
                tree.AddExportToXMLMenuItem(menu, "Export to XML", Env, "Tree", () => XmlWriter.Create(exportXml, new XmlWriterSettings { Indent = true }));
            if (exportCsv != null)
                tree.AddExportToCSVMenuItem(menu, "Export to CSV", Env, CsvWriter);
            tree.AddPrintMenuItem(menu, "Print Preview", Env);
            // The script is interpreted again on every menu build, with this menu and these event
            // arguments as its defaults.
            if (script != null)
            {
                MenuHelper.AddSeparatorItem(menu);
                commands.DefaultMenu = menu;
                commands.DefaultEventArgs = eA;
                foreach (XmlElement c in script.DocumentElement.ChildNodes.OfType<XmlElement>())
                    interpreter.Interpret(c);
            }
            // Removes a separator left pending at the end of the menu.
            MenuHelper.RemovePendingSeparatorItem(menu);
            return menu;
        }

        /// <summary>Writes the visible columns of each row, one line a row, after its level; the file is closed when the export ends, also after a failure.</summary>
        Pair<VoidFunctor<int, Node, bool>, VoidFunctor> CsvWriter()
        {
            // Unbuffered: a line that can't be written fails at once, and closing has nothing left to write.
            var fs = new FileStream(exportCsv, FileMode.Create, FileAccess.Write, FileShare.Read, 1);
            // Each line is written at once as UTF-8, ending in Environment.NewLine.
            Action<string> writeLine = t => { var b = Encoding.UTF8.GetBytes(t + Environment.NewLine); fs.Write(b, 0, b.Length); };
            // The columns are fixed when the writer is made, so the header and every row use the
            // same ones.
            var cols = tree.GetVisibleColumns().ToList();
            bool first = true;
            // The header is written before the first row. An export with no rows leaves the file
            // empty. A row is its level, then its values, all joined by ';', and the repeated flag
            // is not used.
            VoidFunctor<int, Node, bool> row = (level, n, repeated) =>
            {
                if (first)
                {
                    first = false;
                    writeLine("Level;" + string.Join(";", cols.Select(c => c.Caption)));
                }
                writeLine(level + ";" + string.Join(";", cols.Select(c => Algorithms.GetExportValue(n, c))));
            };
            // The close functor disposes the stream and reports the file closed.
            VoidFunctor close = () =>
            {
                fs.Dispose();
                Console.WriteLine("Export file closed: " + exportCsv);
            };
            return new Pair<VoidFunctor<int, Node, bool>, VoidFunctor>(row, close);
        }
        #endregion

        /// <summary>The DevExpress tree list inside the view.</summary>
        TreeList TL { get { return (TreeList)tree.TreeViewImplementation; } }

        /// <summary>The tree list node that shows the node (its path expanded first).</summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode TreeListNodeOf(Node n)
        {
            // Expands the node's ancestors first, so the row exists. The result is null if no row
            // shows the node.
            Algorithms.MakeNodesVisible(tree, new[] { n }, false, ParentHint);
            return All(TL.Nodes).FirstOrDefault(x => tree.RepresentedValue(x) == n);
        }

        /// <summary>
        /// Walks the tree list nodes depth-first, each parent before its children.
        /// </summary>
        static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> All(DevExpress.XtraTreeList.Nodes.TreeListNodes ns)
        {
            foreach (var n in ns)
            {
                yield return n;
                foreach (var c in All(n.Nodes))
                    yield return c;
            }
        }

        #region actions
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // BeginInvoke runs the actions after OnShown returns, from the message loop, with the
            // window already shown.
            BeginInvoke((MethodInvoker)RunActions);
        }

        void RunActions()
        {
            bool keepOpen = false;
            try
            {
                // i is moved past the value for options that take one. v is the next argument, or
                // null after the last one.
                for (int i = 0; i < Actions.Count; i++)
                {
                    string a = Actions[i];
                    string v = i + 1 < Actions.Count ? Actions[i + 1] : null;
                    // Before each action, 200 ms of event processing lets the previous one settle.
                    Pump(200);
                    switch (a)
                    {
                        case "--script": i++; LoadScript(v); break;
                        case "--focus": i++; Focus(v); break;
                        case "--select": i++; Select(v); break;
                        case "--expand": i++; FindNode(v).Let(n => TreeListNodeOf(n).Expanded = true); break;
                        case "--collapse": i++; FindNode(v).Let(n => TreeListNodeOf(n).Expanded = false); break;
                        case "--edit": i++; Edit(v); break;
                        case "--filter": i++; Filter(v); break;
                        case "--filter-mode": i++; filters.CurrentFilterMode = (IndependentColumnFilterBase.FilterMode)Enum.Parse(typeof(IndependentColumnFilterBase.FilterMode), v, true); break;
                        case "--menu": i++; RowMenuClick(v); break;
                        case "--header-menu": i++; HeaderMenuClick(v); break;
                        case "--export-xml": i++; exportXml = v; break;
                        case "--export-csv": i++; exportCsv = v; break;
                        case "--clipboard": i++; Clipboard.SetText(v); break;
                        case "--drop": i++; Drop(v); break;
                        case "--key": i++; Key(v); break;
                        // "Row Height=24" gives the int 24 and "Show Root=false" the bool false.
                        // Any other value goes through int.Parse and throws if it is not a number.
                        case "--setting": i++; { var kv = v.Split('='); settings.SetterFunction.Apply(new Pair<string, object>(kv[0], kv[1] == "true" || kv[1] == "false" ? (object)(kv[1] == "true") : int.Parse(kv[1]))); } break;
                        case "--print-rows": PrintRows(); break;
                        // Columns are listed with left-fixed first, then unfixed, then
                        // right-fixed, each group by visible index.
                        case "--print-columns": foreach (var c in TL.VisibleColumns.OrderBy(c => c.Fixed == DevExpress.XtraTreeList.Columns.FixedStyle.Left ? 0 : c.Fixed == DevExpress.XtraTreeList.Columns.FixedStyle.None ? 1 : 2).ThenBy(c => c.VisibleIndex)) Console.WriteLine("Column: " + c.Caption + " width=" + c.Width + " fixed=" + c.Fixed); break;
                        case "--print-windows": foreach (Form f in Application.OpenForms) if (f != this) Console.WriteLine("Window: " + f.Text); break;
                        case "--print-comment": Console.WriteLine("Comment: " + richComment.Text.Replace("\n", " ")); break;
                        // Toggles the strip's check box with that Name. First throws when none has
                        // it.
                        case "--strip": i++; All<CheckBox>(extended).First(c => c.Name == v).Checked ^= true; break;
                        case "--settings-menu": i++; SettingsMenuClick(v); break;
                        // Seconds in the invariant culture: "1.5" waits 1500 ms.
                        case "--wait": i++; Pump((int)(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) * 1000)); break;
                        case "--keep-open": keepOpen = true; break;
                        // The groups are tried in order, and the first that knows the option wins.
                        // Its value is skipped unless the option is a print or a click action,
                        // which take none.
                        default: if (RunBasicControlAction(a, v) || RunPropertyViewAction(a, v) || RunMixedRevisedAction(a, v) || RunMixedViewAction(a, v)) { i += a.StartsWith("--print-") || a == "--properties-click" || a == "--mixed-click" ? 0 : 1; break; } throw new ArgumentException("Unknown option: " + a);
                    }
                }
                Pump(300);
            }
            catch (Exception e)
            {
                // Reflection calls wrap exceptions in TargetInvocationException, so unwrapping
                // prints the real message.
                while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.Error.WriteLine("Error: " + e.Message);
                ExitCode = 1;
            }
            // The output is flushed before the window may close, so nothing printed is lost.
            Console.Out.Flush();
            if (!keepOpen)
                Close();
        }

        /// <summary>
        /// Processes events at least once even for 0 ms, sleeping 10 ms between passes until the
        /// time is up.
        /// </summary>
        static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        void LoadScript(string file)
        {
            script = new XmlDocument();
            // The menu is built right after loading so the script's commands run once now, and the
            // item texts are printed.
            script.Load(file);
            // The script's commands run on the menu of the focused row, as a right-click would build it.
            var menu = BuildRowMenuAtFocus();
            Console.WriteLine("Menu: " + string.Join(" | ", MenuTexts(menu.Items)));
        }

        static IEnumerable<string> MenuTexts(ToolStripItemCollection items)
        {
            return items.OfType<ToolStripMenuItem>().Where(i => i.Available || i.Visible || true).Select(i => i.Text);
        }

        /// <summary>
        /// The path is split at '/' and matched by Name level by level, e.g. "root/a/b". The first
        /// missing part throws for the whole path.
        /// </summary>
        Node FindNode(string path)
        {
            IEnumerable<Node> level = roots;
            Node n = null;
            foreach (var part in path.Split('/'))
            {
                n = level.FirstOrDefault(x => x.Name == part);
                if (n == null)
                    throw new ArgumentException("No node " + path);
                level = n.Children;
            }
            return n;
        }

        /// <summary>PATH@COLUMN: the node shown (its parents expanded) and the column.</summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode Cell(string spec, out DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            // "root/a@Count" gives the row of root/a and the Count column. Without '@' the column
            // is null.
            var parts = spec.Split('@');
            var node = FindNode(parts[0]);
            Algorithms.MakeNodesVisible(tree, new[] { node }, true, ParentHint);
            Pump(100);
            var tln = TreeListNodeOf(node);
            column = parts.Length > 1 ? TL.Columns.FirstOrDefault(c => c.Caption == parts[1]) : null;
            // A column that is named but has no caption match is an error, not a null column.
            if (parts.Length > 1 && column == null)
                throw new ArgumentException("No column " + parts[1]);
            return tln;
        }

        void Focus(string spec)
        {
            var tln = Cell(spec, out var column);
            TL.SetFocusedNode(tln);
            if (column != null)
                TL.FocusedColumn = column;
        }

        void Select(string paths)
        {
            // The selection is rebuilt from nothing within one Begin/EndSelection pair.
            TL.BeginSelection();
            TL.Selection.Clear();
            foreach (var p in paths.Split(';'))
                TL.Selection.Add(Cell(p, out _));
            TL.EndSelection();

        }

        /// <summary>PATH@COLUMN=TEXT: opens the cell's editor as F2 does, enters the text (a set: its elements checked; a check box: toggled) and presses Enter.</summary>
        void Edit(string spec)
        {
            // Splits at the first '=', so the text entered may itself contain '='.
            int eq = spec.IndexOf('=');
            Focus(spec.Substring(0, eq));
            EditFocused(TL, spec.Substring(eq + 1), spec.Substring(0, eq));
        }

        /// <summary>Opens the editor of the focused cell of the tree list as F2 does, enters the text and presses Enter.</summary>
        void EditFocused(TreeList t, string text, string what)
        {
            t.Focus();
            // F2 is sent as a key, then the code waits up to 50 × 20 ms for the editor to appear.
            SendKey(Keys.F2, t);
            for (int i = 0; i < 50 && t.ActiveEditor == null; i++)
                Pump(20);
            var ed = t.ActiveEditor;
            if (ed == null)
            {
                Console.WriteLine("No editor: " + what);
                return;
            }
            // A check box is toggled whatever the text. For a checked list, comma-separated text
            // such as "north, west" checks exactly those items.
            if (ed is CheckEdit ce)
                ce.Toggle();
            else if (ed is CheckedComboBoxEdit cc)
            {
                cc.ShowPopup();
                Pump(100);
                var wanted = text.Split(',').Select(x => x.Trim()).ToList();
                foreach (var item in cc.Properties.Items)
                    item.CheckState = wanted.Contains(item.ToString()) ? CheckState.Checked : CheckState.Unchecked;
                cc.ClosePopup(DevExpress.XtraEditors.Controls.PopupCloseMode.CloseUpKey);
            }
            else if (ed is ComboBoxEdit combo && !(combo.Properties.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.Standard))
            {
                combo.ShowPopup();
                Pump(100);
                var item = combo.Properties.Items.Cast<object>().FirstOrDefault(x => x.ToString() == text);
                if (item != null)
                    combo.SelectedItem = item;
                combo.ClosePopup();
                if (item == null)
                    Console.WriteLine("Not in the list: " + text);
            }
            else
                ed.Text = text;
            Pump(50);
            // CloseEditor posts the value. An editor that is still open afterwards has refused it,
            // and its edit is cancelled.
            t.CloseEditor();
            Pump(50);
            if (t.ActiveEditor != null)
            {
                Console.WriteLine("Rejected: " + text + " (the editor keeps it)");
                t.CancelCurrentEdit();
            }
        }

        void SendKey(Keys key, TreeList t = null)
        {
            t = t ?? TL;
            t.Focus();
            // WM_KEYDOWN (0x0100) and then WM_KEYUP (0x0101) are sent with the key code and no
            // repeat data.
            var m = new Message { HWnd = t.Handle, Msg = 0x0100, WParam = (IntPtr)(int)key, LParam = IntPtr.Zero };
            PreProcessAndDispatch(t, ref m);
            m.Msg = 0x0101;
            PreProcessAndDispatch(t, ref m);
        }

        static void PreProcessAndDispatch(Control target, ref Message m)
        {
            // As the message loop does, PreProcessMessage gets the first chance. If it handles the
            // message, WndProc (protected, so reached by reflection) is not called.
            if (target.PreProcessMessage(ref m))
                return;
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, new object[] { m });
        }

        void Key(string key)
        {
            // Key names are parsed without regard to case, so "delete" works.
            var k = (Keys)Enum.Parse(typeof(Keys), key, true);
            // For F1 the window system sends the focused control WM_HELP before the key itself.
            var help = new Message { HWnd = TL.Handle, Msg = 0x0053 };
            if (k == Keys.F1)
                PreProcessAndDispatch(TL, ref help);
            SendKey(k);
        }

        /// <summary>COLUMN=TEXT[/re]: sets the column filter through the filter dialog; an invalid regular expression keeps the dialog open.</summary>
        void Filter(string spec)
        {
            // "Name=^a/re" filters Name by the regular expression "^a". Without "/re" the text is
            // used as plain text.
            int eq = spec.IndexOf('=');
            var col = columns[spec.Substring(0, eq)];
            string text = spec.Substring(eq + 1);
            bool asRegex = text.EndsWith("/re");
            if (asRegex)
                text = text.Substring(0, text.Length - 3);
            // The timer does the dialog's work while QueryNewFilterValueRegularExpression runs.
            // The first tick fills the dialog and clicks OK, and a later tick reports and closes a
            // dialog that is still visible.
            var timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // The dialog is the other open form that contains a RegexControl. Until it
                // appears, ticks do nothing.
                var f = Application.OpenForms.OfType<Form>().FirstOrDefault(x => x != this && Find<RegexControl>(x) != null);
                if (f == null)
                    return;
                var rc = Find<RegexControl>(f);
                if (ticks++ == 0)
                {
                    var boxes = All<Control>(rc).ToList();
                    boxes.OfType<TextBox>().First().Text = text;
                    // Every check box whose text mentions "regular" is set to match the "/re"
                    // suffix.
                    foreach (var cb in boxes.OfType<CheckBox>())
                        if (cb.Text.IndexOf("regular", StringComparison.OrdinalIgnoreCase) >= 0)
                            cb.Checked = asRegex;
                    All<Button>(f).First(b => b.Text == "OK").PerformClick();
                    return;
                }
                timer.Stop();
                if (f.Visible)
                {
                    Console.WriteLine("Filter refused: " + (rc.IsRegexValid ? "" : "Not a valid regular expression: ") + text);
                    f.Close();
                }
            };
            timer.Start();
            filters.QueryNewFilterValueRegularExpression(col, Point.Empty);
            timer.Stop();
            Pump(200);
        }

        static T Find<T>(Control c) where T : Control { return All<T>(c).FirstOrDefault(); }

        /// <summary>
        /// Yields every descendant of the given type, depth-first, each parent before its children.
        /// </summary>
        static IEnumerable<T> All<T>(Control c) where T : Control
        {
            foreach (Control x in c.Controls)
            {
                if (x is T t) yield return t;
                foreach (var y in All<T>(x)) yield return y;
            }
        }

        /// <summary>The view controller event arguments of a right-click at a point of the tree list, as the view makes them.</summary>
        ViewControllerEventArgs RightClickAt(Point p)
        {
            // Builds a right-click at the point and a steerer over the tree, so the controller can
            // tell which cell was hit.
            var m = new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0);
            var eA = new SimpleViewControllerEventArgs();
            eA.SetOriginalEventArgs(m);
            var steerer = new SimpleSteerer();
            steerer.AddQueryFunctor(EventSteererFunctor<Node>.Create(tree, m));
            eA.SetInfo(steerer);
            return eA;
        }

        Point FocusedCellCenter()
        {
            var t = TL;
            // Uses the focused cell's centre, or else the row's centre, or else a 1×1 rectangle at
            // the origin when the row is not laid out.
            var row = t.ViewInfo.RowsInfo[t.FocusedNode];
            var cell = row?[t.FocusedColumn];
            var r = cell != null ? cell.Bounds : row != null ? row.Bounds : new Rectangle(0, 0, 1, 1);
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }

        ContextMenuStrip BuildRowMenuAtFocus()
        {
            var eA = RightClickAt(FocusedCellCenter());
            return tree.ViewController.ContextMenu(tree, eA);
        }

        /// <summary>PATH@COLUMN:ITEM[/SUBITEM]: right-click on the cell (it becomes focused), then the item.</summary>
        void RowMenuClick(string spec)
        {
            // The last ':' ends the cell part, so the item path can't contain ':'.
            int colon = spec.LastIndexOf(':');
            Focus(spec.Substring(0, colon));
            var menu = BuildRowMenuAtFocus();
            ClickItem(menu, spec.Substring(colon + 1));
        }

        /// <summary>COLUMN:ITEM[/SUBITEM]: right-click on the column header, then the item.</summary>
        void HeaderMenuClick(string spec)
        {
            // Here the first ':' ends the column name, so the item path may contain ':'.
            int colon = spec.IndexOf(':');
            var column = TL.Columns.First(c => c.Caption == spec.Substring(0, colon));
            // Scans the header from left to right at a height of 5 for the first x that hits the
            // column.
            var hit = Enumerable.Range(0, TL.Width).Select(x => TL.CalcHitInfo(new Point(x, 5))).FirstOrDefault(h => h.Column == column);
            if (hit == null)
                throw new ArgumentException("Column not shown: " + column.Caption);
            // Right-clicks 5 pixels inside the column's header and asks the tree for its header
            // menu.
            var eA = RightClickAt(new Point(hit.Bounds.Left + 5, 5));
            var menu = tree.HeaderMenuFunctor(tree, eA);
            ClickItem(menu, spec.Substring(colon + 1));
        }

        void ClickItem(ToolStrip menu, string path)
        {
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            foreach (var part in path.Split('/'))
            {
                if (item != null)
                {
                    // The drop-down opens as a click opens it (its items are made then); Mono's ShowDropDown needs the menu on screen.
                    typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
                    items = item.DropDownItems;
                }
                // An item matches on its exact text, or on text that begins with the part and a
                // space: "Export" matches the first of "Export to XML" and "Export to CSV".
                item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == part || i.Text.StartsWith(part + " "));
                if (item == null)
                    throw new ArgumentException("No menu item '" + part + "' in: " + string.Join(" | ", MenuTexts(items)));
            }
            // A disabled item is reported and not clicked, and this is not an error.
            if (!item.Enabled)
            {
                Console.WriteLine("Menu item disabled: " + path);
                return;
            }
            Console.WriteLine("Menu: " + path);
            item.PerformClick();
            Pump(200);
        }

        /// <summary>Drags the selection onto the node at PATH: the drop goes to the view's drag-drop controller.</summary>
        void Drop(string path)
        {
            var tln = Cell(path, out _);
            var t = TL;
            var row = t.ViewInfo.RowsInfo[tln];
            // The drop point is 40 pixels into the row, at half its height, in screen coordinates.
            var screen = t.PointToScreen(new Point(row.Bounds.Left + 40, row.Bounds.Top + row.Bounds.Height / 2));
            var data = new DataObject();
            // The data carries the current selection, as dragging the selected rows would.
            CopyPaste.AddDataToDataObject(data, selection);
            var e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            var eA = new SimpleViewControllerEventArgs();
            eA.SetOriginalEventArgs(e);
            var steerer = new SimpleSteerer();
            steerer.AddQueryFunctor(EventSteererFunctor<Node>.Create(tree, e));
            eA.SetInfo(steerer);
            // DragOver runs before DragDrop, in the same order as a real drag.
            tree.ViewControllerDragDrop.DragOver(tree, eA);
            tree.ViewControllerDragDrop.DragDrop(tree, eA);
        }

        /// <summary>The visible rows as printed; a selected row is marked '*', the focused one '>'.</summary>
        /// <summary>Clicks an entry of the Settings menu of the settings strip.</summary>
        void SettingsMenuClick(string text)
        {
            // Uses the first MenuStrip in the extended view, the one that carries the Settings
            // menu.
            var strip = All<MenuStrip>(extended).First();
            ClickItem(strip, "Settings/" + text);
        }

        void PrintRows()
        {
            // When the no-elements overlay is visible, its text is printed before the rows.
            var overlay = All<Label>(tree).FirstOrDefault(l => l.AccessibleName == "NoDisplayedObjects");
            if (overlay != null && overlay.Visible)
                Console.WriteLine("Overlay: " + overlay.Text);
            // Rows in visible order line up with the print lines after the header, and the header
            // is printed with two blank marker columns.
            var rows = All(TL.Nodes).Where(n => TL.GetVisibleIndexByNode(n) >= 0).OrderBy(n => TL.GetVisibleIndexByNode(n)).ToList();
            var lines = TL.GetPrintLines().ToList();
            Console.WriteLine("  " + lines[0]);
            for (int i = 1; i < lines.Count; i++)
            {
                var n = rows[i - 1];
                // Each line is prefixed with '*' when its row is selected and '>' when it is
                // focused, or with blanks.
                Console.WriteLine((n.Selected ? "*" : " ") + (n.Focused ? ">" : " ") + lines[i]);
            }
        }
        #endregion
    }

    static class Extensions
    {
        /// <summary>
        /// Lets a lambda be applied to the value of an expression inline, as the --expand and
        /// --collapse actions do with FindNode.
        /// </summary>
        public static void Let<T>(this T t, Action<T> a) { a(t); }
    }
}
