/*
 * Fills a tool box from parsed categories, writes each callback to the console, checks renames and
 * handles dragging nodes out and nodes or text in. Fill adds one category node per category, then
 * that category's items, and sizes the content once at the end. A drag from the box puts the
 * dragged nodes under NodeFormat and their names as text. A drop into the box goes through Drop,
 * which moves dragged nodes or adds one item per text line at the insert position. Drop returns
 * its result as a message line instead of throwing, and OnDragDrop prints it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.Visualization.Layouter.Example
{
    /// <summary>
    /// The host's ToolBox: filled from the input file, F2 renames, names must be unique and not
    /// empty, items are dragged out with DoDragDrop and dropped in where the insert line shows.
    /// </summary>
    internal class ExampleToolBox : ToolBox
    {
        public ExampleToolBox()
            : base(true)
        {
            this.ShowInsertLine = true;
            this.Removed += (sender, e) => Console.WriteLine("removed: " + ((ToolBoxNode)sender).Text);
            // A null node means the menu was opened over an empty spot.
            this.BeforeShowContextMenu += (sender, node) =>
                Console.WriteLine((node == null) ? "context menu: empty spot, no Remove" : "context menu: " + node.Text);
        }

        public void Fill(List<ToolBoxFile.Category> categories)
        {
            foreach (ToolBoxFile.Category category in categories)
            {
                CreateNode(category.Name, RootNode, true);
                // The category node is read back as root's last child, so this relies on
                // CreateNode appending it at the end.
                ToolBoxNode categoryNode = (ToolBoxNode)RootNode.Nodes[RootNode.Nodes.Count - 1];
                foreach (ToolBoxFile.Item item in category.Items)
                {
                    ToolBoxNode node = CreateNode(item.Text, item.Text, categoryNode);
                    if (item.IconFile != null)
                    {
                        // ToolBoxFile.Read has already made IconFile a full path and checked that
                        // it exists, but a file that is not a valid icon still throws here.
                        node.Icon = new Icon(item.IconFile);
                    }
                }
            }
            ResizeContent(true);
        }

        /// <summary>
        /// The format of the dragged nodes, as the box looks for it.
        /// </summary>
        public static readonly string NodeFormat = typeof(ToolBoxNode).ToString();

        private static string Names(IEnumerable<IToolBoxNode> nodes)
        {
            return string.Join(", ", nodes.Cast<ToolBoxNode>().Select(n => n.Text));
        }

        /// <summary>
        /// Yields every node below node depth first, parent before children; node itself is not
        /// yielded.
        /// </summary>
        private IEnumerable<ToolBoxNode> AllNodes(ToolBoxNode node)
        {
            foreach (ToolBoxNode child in node.Nodes)
            {
                yield return child;
                foreach (ToolBoxNode grandChild in AllNodes(child))
                {
                    yield return grandChild;
                }
            }
        }

        protected override void OnSelectionChanged()
        {
            Console.WriteLine("selection changed: " + ((Selection.Count == 0) ? "(none)" : Names(Selection)));
        }

        protected override void OnEnterPressed(IToolBoxNode tbn)
        {
            Console.WriteLine("enter: " + ((ToolBoxNode)tbn).Text + (StickySelection ? " (sticky selection)" : ""));
            base.OnEnterPressed(tbn);
        }

        protected override bool IsNameValid(string name)
        {
            string refusal = null;
            if (string.IsNullOrWhiteSpace(name))
            {
                refusal = "the name is empty";
            }
            else if (AllNodes(RootNode).Any(n => n.Text == name))
            {
                refusal = "'" + name + "' exists already";
            }
            Console.WriteLine((refusal == null) ? "rename accepted: " + name : "rename refused: " + refusal);
            return refusal == null;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Reports the arrow keys as input keys so they reach OnKeyDown instead of moving focus
            // between controls.
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only a single selected node can be renamed.
            if (e.KeyCode == Keys.F2 && Selection.Count == 1)
            {
                ((ToolBoxNode)Selection[0]).StartRename();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override bool StartDrag()
        {
            bool started = base.StartDrag();
            if (started)
            {
                // Text targets get the node names, one per line.
                DataObject data = new DataObject(NodeFormat, DragItems.ToArray());
                data.SetText(string.Join(Environment.NewLine, DragItems.Select(n => n.Text)));
                // DoDragDrop returns only when the drop is over, so EndDrag runs after the target
                // has used DragItems.
                DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
                EndDrag();
            }
            return started;
        }

        public void DroppedOutside(IEnumerable<ToolBoxNode> nodes)
        {
            Console.WriteLine("dropped outside: " + Names(nodes));
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            string text = null;
            // During a drag started in this box, DragItems still holds the nodes, so dropped text
            // is only read when the drag came from outside.
            if (DragItems.Count == 0 && e.Data.GetDataPresent(DataFormats.Text))
            {
                text = (string)e.Data.GetData(DataFormats.Text);
            }
            ToolBoxNode category = GetInsertCategory();
            Console.WriteLine(Drop(category, GetInsertIndex(category), DragItems, text));
            base.OnDragDrop(e);
        }

        /// <summary>
        /// Moves the dragged nodes, or adds one item a line of the text, into the category at the
        /// index; categories go between categories, items into a category.
        /// </summary>
        public string Drop(ToolBoxNode category, int index, List<ToolBoxNode> nodes, string text)
        {
            if (category == null)
            {
                return "drop refused: no insert position";
            }
            if (nodes.Count > 0)
            {
                // Nodes may go into the root only if they are categories, and into a category only
                // if they are items.
                if (nodes.Any(n => n.IsCategory != (category == RootNode)))
                {
                    return "drop refused: a category goes between categories, an item into a category";
                }
                string names = Names(nodes);
                int at = index;
                foreach (ToolBoxNode node in nodes.ToList())
                {
                    // Removing a node that sits before the target shifts the target left. For
                    // example, with A,B,C,D, moving A to index 3 gives at=2; after removal the
                    // list is B,C,D, and the insert gives B,C,A,D.
                    if (node.Parent == category && category.Nodes.IndexOf(node) < at)
                    {
                        at--;
                    }
                    node.Remove();
                    node.Parent = category;
                    // Incrementing at keeps the dragged nodes in their dragged order.
                    category.Nodes.Insert(at++, node);
                }
                ResizeContent(false);
                return "dropped in: " + names + " -> " + Where(category, nodes[0]);
            }
            if (text == null || category == RootNode)
            {
                return "drop refused: a text goes into a category";
            }
            int position = index;
            ToolBoxNode first = null;
            // Trimming also drops the '\r' of "\r\n" line ends. Blank lines add nothing.
            foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                ToolBoxNode node = CreateNode(line, line, category);
                // CreateNode appends the node, so it is moved to the insert position.
                category.Nodes.Remove(node);
                category.Nodes.Insert(position++, node);
                first = first ?? node;
            }
            ResizeContent(false);
            return (first == null) ? "drop refused: the text is empty" : "dropped in: text '" + text.Trim() + "' -> " + Where(category, first);
        }

        private string Where(ToolBoxNode category, ToolBoxNode node)
        {
            // For example, "Tools[2]", or "top level[0]" for a category.
            return ((category == RootNode) ? "top level" : category.Text) + "[" + category.Nodes.IndexOf(node) + "]";
        }
    }
}
