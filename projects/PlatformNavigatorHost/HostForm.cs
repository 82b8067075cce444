// The window of the example host: embeds the navigator through Create(handle) and runs the
// commands read from stdin on the UI thread (add FILE runs AddNodes from a worker thread).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.PlatformNavigator;
using torneTec.Common.TreeView;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;

namespace torneTec.Common.PlatformNavigatorHost
{
    /// <summary>
    /// The form owns the navigator controller and a list of the platforms handed to it; the list is
    /// locked where it changes, because the add command fills it from a worker thread.
    /// </summary>
    public class HostForm : Form
    {
        public readonly PlatformNavigatorController Navigator;
        readonly List<HostPlatform> platforms = new List<HostPlatform>();
        /// <summary>
        /// Holds the global context menu of the last file that had one.
        /// </summary>
        IForest<object> globalMenu;

        public HostForm()
        {
            Text = "PlatformNavigatorHost";
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            // The drop callback prints the target row's text and the dropped items.
            Navigator = new PlatformNavigatorController((node, dropped) => Console.WriteLine("Dropped on " + node.DisplayText + ": " + string.Join(", ", dropped)));
            // Reading Handle creates the form's window handle, so the navigator is embedded before
            // the form is shown.
            Navigator.Create(Handle);
            Navigator.SetContentSize(ClientSize.Width, ClientSize.Height);
            // Keeps the navigator's content size in step with the client area.
            Resize += (s, e) => Navigator.SetContentSize(ClientSize.Width, ClientSize.Height);
            Navigator.SetVisibleColumns((long)NavigatorColumnsEnum.NAVIGATOR_ALL_COLUMN);
            // Every platform object lookup answers null.
            Navigator.PlatformObjectGetter = name => null;
            Navigator.SelectionChanged += (s, e) => Console.WriteLine("SelectionChanged: " + Name(e.LastSelectedNode) + " -> " + Name(e.NewSelectedNode));
            Navigator.GotFocus += (s, e) => Console.WriteLine("GotFocus");
            Navigator.LostFocus += (s, e) => Console.WriteLine("LostFocus");
            Navigator.HelpRequested += (s, e) => Console.WriteLine("HelpRequested: " + Name(Navigator.SelectedNode()));
        }

        static string Name(object node)
        {
            // Prints (none) for a null node or for one that is not an IPlatformNode.
            return (node as IPlatformNode)?.DisplayText ?? "(none)";
        }

        /// <summary>Reads the platforms of the file and hands them over with AddNodes.</summary>
        public int Add(string file)
        {
            var read = Platforms.Read(file, out IForest<object> global);
            // Locked because Add runs on the worker thread of the add command.
            lock (platforms)
                platforms.AddRange(read);
            // A file without a global menu keeps the previous one.
            if (global != null)
            {
                globalMenu = global;
                Navigator.SetGlobalContextmenu(global);
            }
            // Called on the caller's thread; with the add command that is the worker. The return
            // value is the number of platforms the file had.
            Navigator.AddNodes(read);
            return read.Count;
        }

        /// <summary>
        /// The first TreeView&lt;object&gt; in a depth-first search of the form's controls; First
        /// throws if there is none.
        /// </summary>
        TreeView<object> Tree { get { return All<TreeView<object>>(this).First(); } }

        TreeList TL { get { return (TreeList)Tree.TreeViewImplementation; } }

        /// <summary>
        /// Depth-first, each parent before its children, over every nesting level.
        /// </summary>
        static IEnumerable<T> All<T>(Control c) where T : Control
        {
            foreach (Control x in c.Controls)
            {
                if (x is T t)
                    yield return t;
                foreach (var y in All<T>(x))
                    yield return y;
            }
        }

        /// <summary>
        /// Every node in pre-order, each node before its children.
        /// </summary>
        static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> AllNodes(DevExpress.XtraTreeList.Nodes.TreeListNodes ns)
        {
            foreach (var n in ns)
            {
                yield return n;
                foreach (var c in AllNodes(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>The platform node that a row shows (a set of merged nodes).</summary>
        static IPlatformNode Node(object shown)
        {
            // Takes the first of the merged nodes; a value that is not an enumerable of objects
            // gives null.
            return (shown as IEnumerable<object>)?.FirstOrDefault() as IPlatformNode;
        }

        IPlatformNode Find(string name)
        {
            // The first row in tree order whose platform node has this display text, or null.
            return AllNodes(TL.Nodes).Select(n => Node(Tree.RepresentedValue(n))).FirstOrDefault(n => n != null && n.DisplayText == name);
        }

        HostPlatform Platform(string name)
        {
            // A name that is not in the list yields a new HostPlatform that carries only that
            // name, so remove still hands the navigator an object.
            lock (platforms)
                return platforms.FirstOrDefault(p => p.Name == name) ?? new HostPlatform { Name = name };
        }

        /// <summary>Runs one command line; false ends the host.</summary>
        public bool Run(string line)
        {
            // At most three parts: the command, the first argument and the rest, so update A B C
            // gives update, A and B C.
            string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return true;
            // rest is everything after the command, trimmed: for remove My Platform it is My
            // Platform, while a1 is My.
            string a1 = w.Length > 1 ? w[1] : null, rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : null;
            switch (w[0])
            {
                // The only command that ends the host.
                case "quit": return false;
                case "add":
                    // AddNodes from a worker thread: the controller marshals it to this thread.
                    var worker = new Thread(() =>
                    {
                        try { Console.WriteLine("Added " + Add(rest) + " platform(s) from thread " + Thread.CurrentThread.ManagedThreadId); }
                        catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
                    });
                    worker.Start();
                    // The UI thread keeps pumping messages while the worker runs, polling every 10
                    // ms, so work that the controller marshals to this thread can run before the
                    // command returns.
                    while (worker.IsAlive) { Application.DoEvents(); Thread.Sleep(10); }
                    break;
                // The navigator is told first; then every list entry with that name is removed.
                case "remove": Navigator.RemoveNodes(new[] { Platform(rest) }); lock (platforms) platforms.RemoveAll(p => p.Name == rest); break;
                // update OLD [NEW]: the source node's Name property becomes NEW, or OLD again when
                // none is given, and UpdateNode gets OLD with NEW or null; an unknown name skips
                // the rename, and a source that is not a SimpleHardwareNode throws
                // InvalidCastException.
                case "update":
                    var node = Find(a1);
                    ((SimpleHardwareNode)node?.Source)?.SetProperty("Name", w.Length > 2 ? w[2] : a1);
                    Navigator.UpdateNode(a1, w.Length > 2 ? w[2] : null);
                    break;
                // Both hand the navigator a snapshot copy of the list.
                case "updatenodes": Navigator.UpdateNodes(platforms.ToList()); break;
                case "recreate": Navigator.Recreate(platforms.ToList()); break;
                case "clear": Navigator.Clear(); break;
                case "select": Navigator.SelectNode(Find(rest)); break;
                case "selected": Console.WriteLine("Selected: " + Name(Navigator.SelectedNode())); break;
                case "lock": Navigator.Locked = true; Console.WriteLine("Locked: " + Navigator.Locked); break;
                case "unlock": Navigator.Locked = false; Console.WriteLine("Locked: " + Navigator.Locked); break;
                // Parse failures throw out of Run to its caller.
                case "columns": Navigator.SetVisibleColumns(long.Parse(rest)); break;
                case "columnmove": Navigator.AllowColumnMove(bool.Parse(rest)); break;
                case "style": Navigator.SetTreeListStyle(rest); break;
                case "default": Navigator.SetDefaultContextMenuEntry(rest); break;
                // Only the exact word off disables drag and drop; any other argument enables it.
                case "dragdrop": Navigator.DragDropDisabled = rest == "off"; break;
                case "focus": Navigator.SetFocus(); break;
                case "drop": Drop(w); break;
                case "rows": PrintRows(); break;
                // The context menu is built fresh for the current selection each time.
                case "menu": PrintMenu(Tree.ViewController.ContextMenu(Tree, new SimpleViewControllerEventArgs())); break;
                case "click": Click(Tree.ViewController.ContextMenu(Tree, new SimpleViewControllerEventArgs()), rest); break;
                case "filter": Filter(rest); break;
                // The argument is a Keys member name such as F1 or Delete.
                case "key": Key((Keys)Enum.Parse(typeof(Keys), rest)); break;
                case "dispose": Navigator.Dispose(); break;
                default: Console.WriteLine("Unknown command: " + w[0]); break;
            }
            return true;
        }

        /// <summary>drop NODE [right] FILE...: drags the files onto the node's row, through the view's drag-drop controller.</summary>
        void Drop(string[] w)
        {
            // w[2] holds the optional right and the file names, split on single spaces.
            string[] args = w.Length > 2 ? w[2].Split(' ') : new string[0];
            bool right = args.FirstOrDefault() == "right";
            string[] files = right ? args.Skip(1).ToArray() : args;
            // The row whose node has this text; without one the drop lands 5 pixels in from the
            // list's bottom-left corner.
            var tln = AllNodes(TL.Nodes).FirstOrDefault(n => (Node(Tree.RepresentedValue(n)))?.DisplayText == w[1]);
            // For a row the point lies 120 pixels in from its left edge, at half its height.
            Point screen = tln == null ? TL.PointToScreen(new Point(5, TL.Height - 5))
                : TL.PointToScreen(new Point(TL.ViewInfo.RowsInfo[tln].Bounds.Left + 120, TL.ViewInfo.RowsInfo[tln].Bounds.Top + TL.ViewInfo.RowsInfo[tln].Bounds.Height / 2));
            // The tree finds the drop target under the mouse, as in a real drag.
            Cursor.Position = screen;
            var data = new DataObject(DataFormats.FileDrop, files);
            // Key state 2 is the right mouse button and 1 the left; Copy is the allowed effect and
            // Effect starts at None.
            var e = new DragEventArgs(data, right ? 2 : 1, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
            var eA = new SimpleViewControllerEventArgs();
            eA.SetOriginalEventArgs(e);
            var steerer = new SimpleSteerer();
            steerer.AddQueryFunctor(EventSteererFunctor<object>.Create(Tree, e));
            eA.SetInfo(steerer);
            // DragOver sets e.Effect first, which is printed before the drop runs.
            Tree.ViewControllerDragDrop.DragOver(Tree, eA);
            Console.WriteLine("Drag effect: " + e.Effect);
            Tree.ViewControllerDragDrop.DragDrop(Tree, eA);
        }

        void PrintRows()
        {
            // The name is matched as spelled.
            var label = All<Label>(this).FirstOrDefault(l => l.Name == "dsFilterLable");
            if (label != null)
                Console.WriteLine("Label: " + label.Text);
            // Visible rows in display order, so row i matches print line i + 1.
            var rows = AllNodes(TL.Nodes).Where(n => TL.GetVisibleIndexByNode(n) >= 0).OrderBy(n => TL.GetVisibleIndexByNode(n)).ToList();
            var lines = TL.GetPrintLines().ToList();
            // The first print line is the header; a star marks each selected row.
            Console.WriteLine("  " + lines[0]);
            for (int i = 1; i < lines.Count; i++)
                Console.WriteLine((rows[i - 1].Selected ? "*" : " ") + lines[i]);
        }

        /// <summary>Presses and releases the key in the tree list, as the keyboard does.</summary>
        void Key(Keys key)
        {
            // Focus first, so the tree list handles the key as the focused control.
            TL.Focus();
            foreach (string name in new[] { "OnKeyDown", "OnKeyUp" })
                typeof(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(TL, new object[] { new KeyEventArgs(key) });
            // F1 reaches a control as a help request.
            if (key == Keys.F1)
                typeof(Control).GetMethod("OnHelpRequested", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(TL, new object[] { new HelpEventArgs(Cursor.Position) });
        }

        /// <summary>Runs the menu item of the path (ITEM/SUBITEM) of the selection's context menu.</summary>
        static void Click(ToolStrip menu, string path)
        {
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            // Each part names a menu item at that level by its exact text, and the next part is
            // looked up among its drop-down items; a missing part throws.
            foreach (string part in path.Split('/'))
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == part);
                items = item.DropDownItems;
            }
            item.PerformClick();
            // A top item of a context menu runs through the menu's ItemClicked, which a click on an enabled item raises.
            if (item.OwnerItem == null && item.Enabled)
                typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(item) });
        }

        /// <summary>filter NAME,NAME: the filter dialog from the context menu, the named boxes checked (only), OK.</summary>
        void Filter(string names)
        {
            var wanted = (names ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Ticks run on the UI thread every 200 ms until the filter dialog is visible, so they
            // can fill it after Click opens it; the timer stops at the first hit.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<TreeFilter>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                // Each box is checked exactly when its text is among the wanted names; all others
                // are cleared.
                foreach (var box in All<CheckBox>(dialog))
                    box.Checked = wanted.Contains(box.Text);
                All<Button>(dialog).First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
            // The menu text is matched exactly, four dots included.
            Click(Tree.ViewController.ContextMenu(Tree, new SimpleViewControllerEventArgs()), "Filter....");
            // Disposed once Click returns.
            timer.Dispose();
        }

        static void PrintMenu(ToolStrip menu)
        {
            // Separators print as a dash, and a null menu as (none).
            Console.WriteLine("Menu items: " + (menu == null ? "(none)" : string.Join(" | ", menu.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text))));
        }
    }
}
