// The basic controls of part 016 in the example host: the selected node's comment as plain text in
// an ExtendedRichTextBox (with its find dialog), Count and Weight of the selected node as the line
// of a LinearGraphControl, the shown columns chosen in a SequenceEditorBasicControl and the node
// kinds shown picked in a ToolStripSplitButtonCustomizer; and the command-line actions that use them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.BasicDotNetControls.Find;
using torneTec.Common.BasicDotNetControls.TextBox;
using torneTec.Common.BasicDotNetControls.ToolStripSplitButtonCustomizer;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.TreeViewExample
{
    public partial class ExampleForm
    {
        ExtendedRichTextBox text;
        LinearGraphControl graph;
        SequenceEditorBasicControl<string> columnEditor;
        ToolStripSplitButton kindsButton;
        ToolStripSplitButtonCustomizer<string> kinds;
        /// <summary>
        /// Set by the first ColumnsAction so that the editor's tab is selected and the editor
        /// refreshed only once.
        /// </summary>
        bool columnEditorFilled;
        /// <summary>
        /// The kinds checked in the Kinds drop-down. It starts with every kind and is rebuilt on
        /// each check change; IsKindShown reads it.
        /// </summary>
        readonly HashSet<string> shownKinds = new HashSet<string>();

        /// <summary>
        /// Every control already in Panel2 is moved onto its own "Comment" page of a new tab
        /// control. The Text, Graph and Columns pages follow, then the property and mixed views.
        /// The finished tab control is put back into Panel2, and a strip with the Kinds split
        /// button goes into Panel1.
        /// </summary>
        void BuildBasicControls(SplitContainer split)
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            // ToList takes a snapshot first, because adding a control to a page removes it from
            // Panel2.Controls and would change the collection while it is walked.
            foreach (Control c in split.Panel2.Controls.Cast<Control>().ToList())
            {
                var page = new TabPage("Comment");
                page.Controls.Add(c);
                tabs.TabPages.Add(page);
            }
            text = new ExtendedRichTextBox { Dock = DockStyle.Fill, Name = "NodeText" };
            text.StandardOptions = (ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions)0x03FF;
            text.ContextMenuEnabled = true;
            text.SilenceOption = true;
            AddTab(tabs, "Text", text);
            graph = new LinearGraphControl { Dock = DockStyle.Fill };
            graph.XValueRangeFunctor = () => new Pair<float, float>(-10, 10);
            AddTab(tabs, "Graph", graph);
            // The limit equals the count of types, which is also the number of names that the
            // available-items functor below returns.
            columnEditor = new SequenceEditorBasicControl<string> { Dock = DockStyle.Fill, MaximumLength = types.Count };
            columnEditor.ItemNameFunctor = c => c;
            columnEditor.SetAvailableItemsFunctor = () => types.Keys.ToList();
            // The editor starts from the current layout: the captions of the visible TreeList
            // columns, in their on-screen order.
            columnEditor.SetSelectedItemsFunctor = () => TL.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Where(t => t.Visible).OrderBy(t => t.VisibleIndex).Select(t => t.Caption).ToList();
            columnEditor.OnApplyFunctor = ApplyShownColumns;
            columnEditor.OnCancelFunctor = () => { Console.WriteLine("Columns: cancelled"); columnEditor.Refresh(); };
            AddTab(tabs, "Columns", columnEditor);
            // The editor keeps the height its lists need (the minimum it reports); the page scrolls where it is lower.
            columnEditor.Dock = DockStyle.Top;
            columnEditor.Height = columnEditor.MinimumControlSize().Height;
            ((TabPage)columnEditor.Parent).AutoScroll = true;
            BuildPropertyViews(tabs);
            BuildMixedView(tabs);
            split.Panel2.Controls.Add(tabs);
            // Starts the polling timer once, after every control that can raise a message box
            // exists.
            CloseMessageBoxes();

            var strip = new ToolStrip { Dock = DockStyle.Top, Renderer = new DSToolStripRenderer() };
            kindsButton = new ToolStripSplitButton("Kinds") { Name = "Kinds" };
            strip.Items.Add(kindsButton);
            split.Panel1.Controls.Add(strip);
            // The kinds of all nodes, without duplicates and sorted, so the drop-down lists its
            // items in that order.
            var allKinds = AllNodes().Select(n => n.Kind).Distinct().OrderBy(k => k).ToList();
            // Every kind is shown at first, matching the initial check state.
            shownKinds.UnionWith(allKinds);
            // The caption format takes two arguments, the description format one.
            Localization.AddTranslation("selected drop-down items", "BasicDotNetControls.ToolStripSplitButtonCustomizer", "{0} of {1}", "Caption");
            Localization.AddTranslation("selected drop-down items", "BasicDotNetControls.ToolStripSplitButtonCustomizer", "{0}", "Description");
            kinds = new ToolStripSplitButtonCustomizer<string>(kindsButton, allKinds.Select(k => System.Tuple.Create(k, true, k)), Env);
            kinds.CheckStateProperty.Changed += (s, e) =>
            {
                // The set is cleared and refilled so that unchecked kinds drop out; the kinds come
                // from the fixed allKinds list.
                shownKinds.Clear();
                shownKinds.UnionWith(allKinds.Where(k => kinds.CheckStateProperty.GetterFunction.Apply(k)));
                Console.WriteLine("Kinds: " + kindsButton.Text + " (" + kindsButton.ToolTipText + ")");
                // A full refresh makes the tree ask IsKindShown again for every node.
                tree.RefreshCompletely();
            };
        }

        /// <summary>Message boxes of the controls (an invalid regular expression) are printed and closed, as a user reads and closes them.</summary>
        void CloseMessageBoxes()
        {
            // Every 200 ms, any open MessageBoxForm has its texts printed and is closed.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList snapshots OpenForms, because closing a form removes it from that
                // collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The texts of all child controls are printed, leaving out empty texts and
                    // "OK". The private msgbox_text field is added when it exists; otherwise ?.
                    // yields null, which concatenates as nothing.
                    Console.WriteLine("Message box: " + string.Join(" ", All<Control>(f).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t) && t != "OK")) + " " + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(f));
                    f.Close();
                }
            };
            timer.Start();
        }

        static void AddTab(TabControl tabs, string title, Control c)
        {
            // The page's Name is its title, so --tab can find it through the TabPages string
            // indexer, which looks pages up by Name.
            var page = new TabPage(title) { Name = title };
            page.Controls.Add(c);
            tabs.TabPages.Add(page);
        }

        /// <summary>
        /// Lazy depth-first walk with an explicit stack. With roots A and B, B is yielded first,
        /// because a Stack pops in reverse order; children are reversed in the same way.
        /// </summary>
        IEnumerable<Node> AllNodes()
        {
            var stack = new Stack<Node>(roots);
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                foreach (var c in n.Children)
                    stack.Push(c);
            }
        }

        /// <summary>The kinds checked in the split button are the kinds that the tree shows.</summary>
        bool IsKindShown(Node n)
        {
            // While kinds is still null (during building), every node counts as shown.
            return kinds == null || shownKinds.Contains(n.Kind);
        }

        void ApplyShownColumns()
        {
            // The editor's selection is applied in two passes. Visibility comes first, then order:
            // chosen [Weight, Name] gives Weight VisibleIndex 0 and Name 1.
            var chosen = columnEditor.GetModifiedSelectedItems().ToList();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn c in TL.Columns)
                c.Visible = chosen.Contains(c.Caption);
            for (int i = 0; i < chosen.Count; i++)
                TL.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().First(c => c.Caption == chosen[i]).VisibleIndex = i;
            Console.WriteLine("Columns: " + string.Join(", ", chosen));
        }

        /// <summary>The selected node's comment as plain text, its Count and Weight as the slope and offset of the graph's line.</summary>
        void ShowNodeInBasicControls(Node n)
        {
            // Selection can arrive before BuildBasicControls has created the controls.
            if (text == null)
                return;
            // A missing key or a null node leaves the value null. A null node gives empty text and
            // Y=0X+0.
            object c = null, count = null, weight = null;
            n?.Values.TryGetValue("Comment", out c);
            n?.Values.TryGetValue("Count", out count);
            n?.Values.TryGetValue("Weight", out weight);
            text.Text = c as string ?? string.Empty;
            // With Count 3 and Weight 1.5 the line is "Y=3X+1.5", formatted in the current
            // culture. A non-numeric value makes Convert throw.
            float m = Convert.ToSingle(count ?? 0), b = Convert.ToSingle(weight ?? 0);
            // The lambda captures m and b, so the graph keeps this line until the next selection.
            graph.LinearEquationFunctor = () => "Y=" + m.ToString(CultureInfo.CurrentCulture) + "X+" + b.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>The actions of the basic controls; false for an action that is none of them.</summary>
        bool RunBasicControlAction(string a, string v)
        {
            switch (a)
            {
                // text sits on its page inside the tab control. v must be a page Name, which
                // AddTab sets to the title.
                case "--tab": { var tabs = (TabControl)text.Parent.Parent; tabs.SelectedTab = tabs.TabPages[v]; return true; }
                // A literal backslash-n in the argument becomes a newline, the same form PrintText
                // writes.
                case "--text": text.Text = v.Replace("\\n", "\n"); return true;
                // v is "start,length".
                case "--text-select": { var p = v.Split(','); text.Select(int.Parse(p[0]), int.Parse(p[1])); return true; }
                case "--text-key": TextKey(v); return true;
                case "--text-menu": TextMenu(v); return true;
                case "--find-set": FindSet(v); return true;
                case "--find-click": FindClick(v); return true;
                // Down, click and up are raised in that order through the protected handlers,
                // without real mouse input.
                case "--graph-click": { var p = ParsePoint(v); MouseAt(graph, "OnMouseDown", p, MouseButtons.Left); MouseAt(graph, "OnMouseClick", p, MouseButtons.Left); MouseAt(graph, "OnMouseUp", p, MouseButtons.Left); return true; }
                case "--graph-drag": GraphDrag(v); return true;
                case "--print-graph": PrintGraph(); return true;
                case "--columns": ColumnsAction(v); return true;
                case "--print-column-editor": PrintColumnEditor(); return true;
                case "--kinds": KindsClick(v); return true;
                // The Cast throws if a drop-down item is not a ToolStripMenuItem.
                case "--print-kinds": Console.WriteLine("Kinds: " + kindsButton.Text + " (" + kindsButton.ToolTipText + ") " + string.Join(", ", kindsButton.DropDownItems.Cast<ToolStripMenuItem>().Select(i => i.Name + "=" + i.CheckState))); return true;
            }
            return false;
        }

        /// <summary>
        /// The find actions need the dialog to be open already, for example through a key or a menu
        /// item of the text box; otherwise this throws.
        /// </summary>
        FindDialog Dialog { get { return Application.OpenForms.OfType<FindDialog>().FirstOrDefault() ?? throw new InvalidOperationException("The find dialog is not open"); } }

        void TextKey(string key)
        {
            // "Ctrl+F" becomes Keys.Control | Keys.F. "Ctrl" is renamed because Keys has no such
            // member, and parsing ignores case.
            var keys = key.Split('+').Select(k => (Keys)Enum.Parse(typeof(Keys), k == "Ctrl" ? "Control" : k, true)).Aggregate((x, y) => x | y);
            text.Focus();
            var e = new KeyEventArgs(keys);
            // Calling the protected OnKeyDown on the text box runs its key handling as a key-down
            // would; no key-up or key-press follows.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(text, new object[] { e });
            Pump(200);
            PrintText();
        }

        void TextMenu(string item)
        {
            var menu = text.ContextMenuStrip;
            // Showing the menu at (10,10) first lets its items take their current state before
            // Enabled is checked.
            menu.Show(text, new Point(10, 10));
            Pump(200);
            // The error lists every menu item, with disabled ones marked, so a wrong name can be
            // corrected.
            var it = menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == item) ?? throw new ArgumentException("No context menu item " + item + " (" + string.Join(", ", menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text + (i.Enabled ? "" : " (disabled)"))) + ")");
            if (!it.Enabled)
                throw new InvalidOperationException("The context menu item " + item + " is disabled");
            // The menu is closed and the text box refocused before the click, so the command acts
            // on the text box.
            menu.Close();
            text.Focus();
            it.PerformClick();
            Pump(200);
            PrintText();
        }

        void PrintText()
        {
            // Newlines are printed as \n so that each state stays on one output line.
            Console.WriteLine("Text: " + text.Text.Replace("\n", "\\n") + " | selected " + text.SelectionStart + "," + text.SelectionLength + " '" + text.SelectedText + "' | word wrap " + text.WordWrap);
        }

        /// <summary>find=TEXT, replace=TEXT, case|word|regex|up|nohighlight=true|false: the find dialog's fields.</summary>
        void FindSet(string spec)
        {
            // The spec is split at the first '=', so the value may contain '='. A spec without '='
            // makes Substring throw.
            int eq = spec.IndexOf('=');
            string field = spec.Substring(0, eq), value = spec.Substring(eq + 1);
            var d = Dialog;
            switch (field)
            {
                case "find": Field(d, "dsComboSearch").Text = value; break;
                case "replace": Field(d, "dsComboReplace").Text = value; break;
                default:
                    // The short names map to the dialog's controls; any other field name gets the
                    // "ds" prefix.
                    string name = field == "case" ? "dsIgnoreCase" : field == "word" ? "dsWholeWord" : field == "regex" ? "dsRegularExpression" : field == "nohighlight" ? "dsNoHighlight" : field == "up" ? "dsDirectionUp" : "ds" + field;
                    var box = All<Control>(d).FirstOrDefault(c => c.Name == name) ?? throw new ArgumentException("No field " + field + " in the find dialog");
                    // Only the exact text "true" switches a field on.
                    bool on = value == "true";
                    if (box is CheckBox cb)
                        cb.Checked = field == "case" ? !on : on;
                    else if (box is RadioButton rb)
                    {
                        rb.Checked = on;
                        ((RadioButton)All<Control>(d).First(c => c.Name == "dsDirectionDown")).Checked = !on;
                    }
                    break;
            }
            Pump(100);
        }

        void FindClick(string button)
        {
            var d = Dialog;
            // Buttons are found by their visible text.
            var b = All<Button>(d).FirstOrDefault(c => c.Text == button) ?? throw new ArgumentException("No button " + button + " in the find dialog");
            b.PerformClick();
            Pump(200);
            var provider = (ErrorProvider)typeof(FindDialog).GetField("m_ErrorProvider", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(d);
            // A button may close the dialog; then only the text box is printed.
            if (!d.IsDisposed)
            {
                // The error that the dialog sets on the search combo, for example for an invalid
                // regular expression.
                string hint = provider.GetError(Field(d, "dsComboSearch"));
                // Only the first panel of the first status bar is printed, with newlines
                // flattened.
                string status = d.Controls.OfType<StatusBar>().FirstOrDefault()?.Panels[0].Text;
                Console.WriteLine("Find dialog: " + button + " -> " + Field(d, "dsSearch").Text + (string.IsNullOrEmpty(status) ? "" : " | status: " + status.Replace("\n", " ")) + (string.IsNullOrEmpty(hint) ? "" : " | error: " + hint));
            }
            PrintText();
        }

        static Control Field(Form d, string name)
        {
            // First throws when no control has that name.
            return All<Control>(d).First(c => c.Name == name);
        }

        static Point ParsePoint(string v)
        {
            var p = v.Split(',');
            return new Point(int.Parse(p[0]), int.Parse(p[1]));
        }

        static void MouseAt(Control c, string method, Point p, MouseButtons buttons)
        {
            // Raises the protected mouse handler with one click and no wheel delta.
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { new MouseEventArgs(buttons, 1, p.X, p.Y, 0) });
        }

        /// <summary>X,Y:X,Y: presses the left button at the first point of the graph control, moves to the second and releases it there.</summary>
        void GraphDrag(string spec)
        {
            // spec is "x1,y1:x2,y2".
            var pts = spec.Split(':').Select(ParsePoint).ToArray();
            MouseAt(graph, "OnMouseDown", pts[0], MouseButtons.Left);
            for (int i = 1; i <= 4; i++)
            {
                // Four moves at quarter steps with integer division: from (0,0) to (10,20) they
                // are (2,5), (5,10), (7,15) and (10,20).
                var p = new Point(pts[0].X + (pts[1].X - pts[0].X) * i / 4, pts[0].Y + (pts[1].Y - pts[0].Y) * i / 4);
                MouseAt(graph, "OnMouseMove", p, MouseButtons.Left);
                Pump(50);
            }
            // The tooltip is read while the button is still down, before OnMouseUp.
            var tip = (ToolTip)typeof(LinearGraphControl).GetField("tooltip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(graph);
            // If ToolTip has no tooltip_window field, ?. yields null and GetToolTip is printed
            // instead.
            var window = (Control)typeof(ToolTip).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(tip);
            Console.WriteLine("Graph tooltip: " + (window?.Text ?? tip.GetToolTip(graph)));
            MouseAt(graph, "OnMouseUp", pts[1], MouseButtons.Left);
            Pump(100);
            PrintGraph();
        }

        void PrintGraph()
        {
            // Invokes the functor, so it prints the equation last set by ShowNodeInBasicControls.
            Console.WriteLine("Graph: " + graph.LinearEquationFunctor() + " (control " + graph.Width + "x" + graph.Height + ")");
        }

        /// <summary>add=NAME, remove=NAME, filter=TEXT, max=N, apply, cancel: the column editor's buttons and fields.</summary>
        void ColumnsAction(string spec)
        {
            if (!columnEditorFilled)
            {
                columnEditorFilled = true;
                // The editor is used on its tab, as a user does: Mono's list views select nothing before their windows exist.
                ((TabControl)columnEditor.Parent.Parent).SelectedTab = (TabPage)columnEditor.Parent;
                columnEditor.Refresh();
                Pump(500);
            }
            int eq = spec.IndexOf('=');
            // An action without '=' has a null value, so add or remove without names throws on
            // Split.
            string action = eq < 0 ? spec : spec.Substring(0, eq), value = eq < 0 ? null : spec.Substring(eq + 1);
            ListView available = All<ListView>(columnEditor).First(l => l.Name == "listViewAvailableItems");
            ListView selected = All<ListView>(columnEditor).First(l => l.Name == "listViewSelectedItems");
            switch (action)
            {
                case "add":
                case "remove":
                    var list = action == "add" ? available : selected;
                    foreach (ListViewItem i in list.Items)
                        i.Selected = value.Split(',').Contains(i.Text);
                    // Add moves the selection out of the available list; remove moves it out of
                    // the selected list.
                    All<Button>(columnEditor).First(b => b.Name == (action == "add" ? "btnAdd" : "btnRemove")).PerformClick();
                    break;
                case "filter": All<TextBox>(columnEditor).First(t => t.Name == "textBoxFilter").Text = value; break;
                // Changes the editor's limit while it is in use.
                case "max": columnEditor.MaximumLength = int.Parse(value); break;
                case "apply": All<Button>(columnEditor).First(b => b.Name == "btnApply").PerformClick(); break;
                case "cancel": All<Button>(columnEditor).First(b => b.Name == "btnCancel").PerformClick(); break;
                case "refresh": columnEditor.Refresh(); break;
                default: throw new ArgumentException("Unknown column editor action: " + action);
            }
            Pump(500);
            PrintColumnEditor();
        }

        void PrintColumnEditor()
        {
            ListView available = All<ListView>(columnEditor).First(l => l.Name == "listViewAvailableItems");
            ListView selected = All<ListView>(columnEditor).First(l => l.Name == "listViewSelectedItems");
            // The list heights are printed along with the items, so the editor's layout can be
            // checked.
            Console.WriteLine("Column editor: available " + string.Join(", ", available.Items.Cast<ListViewItem>().Select(i => i.Text)) + " | selected " + string.Join(", ", selected.Items.Cast<ListViewItem>().Select(i => i.Text)) + " (heights " + available.Height + ", " + selected.Height + ")");
        }

        /// <summary>NAME[;NAME]: opens the kinds drop-down, clicks the items and closes it.</summary>
        void KindsClick(string names)
        {
            // The drop-down is opened first so that the clicks happen on shown items, as a user's
            // would.
            kindsButton.ShowDropDown();
            Pump(200);
            // Names are separated by ';', and each name is clicked once in order.
            foreach (var name in names.Split(';'))
                (kindsButton.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Name == name) ?? throw new ArgumentException("No kind " + name)).PerformClick();
            // Closed with the AppClicked reason.
            kindsButton.DropDown.Close(ToolStripDropDownCloseReason.AppClicked);
            Pump(200);
        }
    }
}
