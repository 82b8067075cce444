/*
 * Hosts the example's tool box for the tool box tests. It writes Content to a temp file, sends
 * Console.Out to a StringWriter, and shows a 240 px wide form holding a DrivenBox filled from the
 * file. It then pumps messages for 200 ms. Lines splits the captured output. Node and Texts look
 * nodes up by text, and Pump lets queued window messages and timers run. Dispose restores the
 * console, disposes the form and deletes the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.Layouter.Example;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// The example's box in a window under Xvfb, filled from a small file; mouse, keys and drags
    /// reach it through its own handlers, and its stdout lines are collected.
    /// </summary>
    internal class ToolBoxHost : IDisposable
    {
        /// <summary>
        /// Three unindented lines, each followed by four-space indented lines: Alpha has three
        /// items, Beta two and Gamma one, as the tests expect them.
        /// </summary>
        public const string Content = "Alpha\n    One\n    Two\n    Three\nBeta\n    Four\n    Five\nGamma\n    Six\n";

        /// <summary>
        /// Captured before SetOut replaces the writer, so Dispose can put it back.
        /// </summary>
        private readonly TextWriter m_Console = Console.Out;
        private readonly StringWriter m_Output = new StringWriter();
        /// <summary>
        /// GetTempFileName creates an empty file, which the constructor then overwrites with
        /// Content.
        /// </summary>
        private readonly string m_File = Path.GetTempFileName();

        public ToolBoxHost(int height = 300)
        {
            File.WriteAllText(m_File, Content);
            // Redirected before Fill and Show, so lines printed while filling and showing are
            // captured too.
            Console.SetOut(m_Output);
            Form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(240, height) };
            Box = new DrivenBox { Dock = DockStyle.Fill };
            Form.Controls.Add(Box);
            Box.Fill(ToolBoxFile.Read(m_File));
            Form.Show();
            Form.Activate();
            Pump(200);
        }

        public string FilePath
        {
            get { return m_File; }
        }

        public Form Form { get; private set; }
        public DrivenBox Box { get; private set; }

        public string[] Lines
        {
            // RemoveEmptyEntries drops the empty piece left after the final newline.
            get { return m_Output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries); }
        }

        public ToolBoxNode Node(string text)
        {
            // Searches categories and their direct items in display order; First throws if no node
            // matches, and a repeated text yields the earlier node.
            return Box.RootNode.Nodes.Cast<ToolBoxNode>().SelectMany(c => new[] { c }.Concat(c.Nodes.Cast<ToolBoxNode>())).First(n => n.Text == text);
        }

        public string[] Texts(ToolBoxNode parent)
        {
            return parent.Nodes.Cast<ToolBoxNode>().Select(n => n.Text).ToArray();
        }

        public static void Pump(int milliseconds = 50)
        {
            // The loop always calls DoEvents at least once, even for 0 ms, then spins until the
            // deadline.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
            }
            while (DateTime.Now < end);
        }

        public void Dispose()
        {
            Console.SetOut(m_Console);
            Form.Dispose();
            File.Delete(m_File);
        }
    }

    /// <summary>
    /// The example's box with its protected handlers opened to the tests.
    /// </summary>
    internal class DrivenBox : ExampleToolBox
    {
        public DrivenBox()
        {
            // Stores the menu passed in each time, so tests can inspect it after a right click.
            BeforeShowContextMenu += (menu, node) => LastMenu = (ContextMenuStrip)menu;
        }

        public ContextMenuStrip LastMenu { get; private set; }

        /// <summary>
        /// A point in client coordinates in the upper or lower half of the node's row.
        /// </summary>
        public Point At(ToolBoxNode node, int x, bool lowerHalf = true)
        {
            // Adding AutoScrollPosition.Y, which is zero or negative, turns the node's content
            // position into a client position; the point lies 4 px inside the row's bottom or top
            // edge.
            return new Point(x, node.Location.Y + AutoScrollPosition.Y + (lowerHalf ? ToolBox.ItemHeight - 4 : 4));
        }

        public void Key(Keys key)
        {
            OnKeyDown(new KeyEventArgs(key));
        }

        public void Click(Point p, MouseButtons button = MouseButtons.Left)
        {
            // The move comes first so hot tracking follows the click point before the button
            // events.
            OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            MouseEventArgs e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
            OnMouseDown(e);
            OnMouseClick(e);
            OnMouseUp(e);
        }

        public void DragOver(Point p, params ToolBoxNode[] dragged)
        {
            // Only the first call fills DragItems and raises enter; nodes passed on later calls
            // are ignored.
            if (!Dragging)
            {
                DragItems.AddRange(dragged);
                OnDragEnter(DragArgs(p, new DataObject()));
            }
            OnDragOver(DragArgs(p, new DataObject()));
        }

        public void Drop(Point p, IDataObject data)
        {
            OnDragDrop(DragArgs(p, data));
        }

        public void Hover()
        {
            OnHoverTimer(this, EventArgs.Empty);
        }

        public void Leave()
        {
            OnDragLeave(EventArgs.Empty);
        }

        private DragEventArgs DragArgs(Point p, IDataObject data)
        {
            // DragEventArgs carries screen coordinates, so the point is converted and the real
            // cursor moved to match.
            Point screen = PointToScreen(p);
            Cursor.Position = screen;
            return new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move);
        }
    }
}
