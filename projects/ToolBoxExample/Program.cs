using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("torneTec.Tests")]

namespace torneTec.Visualization.Layouter.Example
{
    /// <summary>
    /// Example host of the ToolBox (part 061): shows the categories and items of a text file in
    /// an ExampleToolBox, with a drop target beside it, and writes one line a callback to stdout.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ToolBoxExample FILE");
                return 2;
            }

            List<ToolBoxFile.Category> categories;
            try
            {
                categories = ToolBoxFile.Read(args[0]);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            Application.EnableVisualStyles();
            Application.Run(new ExampleForm(categories));
            return 0;
        }
    }

    /// <summary>
    /// The box on the left, the drop target on the right, below it a text to drag into the box.
    /// </summary>
    internal class ExampleForm : Form
    {
        public ExampleForm(List<ToolBoxFile.Category> categories)
        {
            this.Text = "ToolBoxExample";
            this.ClientSize = new Size(420, 300);
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);

            Box = new ExampleToolBox();
            Box.Dock = DockStyle.Left;
            Box.Width = 240;

            Label target = new Label();
            target.Text = "Drop target";
            target.TextAlign = ContentAlignment.MiddleCenter;
            target.BorderStyle = BorderStyle.FixedSingle;
            target.Dock = DockStyle.Fill;
            target.AllowDrop = true;
            target.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(ExampleToolBox.NodeFormat) ? DragDropEffects.Move : DragDropEffects.None;
            target.DragDrop += (s, e) => Box.DroppedOutside((ToolBoxNode[])e.Data.GetData(ExampleToolBox.NodeFormat));

            // A text dragged from here is dropped into the box as a new item.
            TextBox source = new TextBox();
            source.Text = "NewItem";
            source.Dock = DockStyle.Bottom;
            source.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && source.Text.Length > 0)
                {
                    source.DoDragDrop(source.Text, DragDropEffects.Copy | DragDropEffects.Move);
                }
            };

            this.Controls.Add(target);
            this.Controls.Add(source);
            this.Controls.Add(Box);
            this.ActiveControl = Box;
            Box.Fill(categories);
        }

        public ExampleToolBox Box { get; private set; }
    }

    /// <summary>
    /// The input file: one category a line, its items indented below it, each item optionally
    /// followed by "| icon file" (relative to the file's folder). Empty lines are skipped.
    /// </summary>
    internal static class ToolBoxFile
    {
        internal class Category
        {
            public string Name;
            public List<Item> Items = new List<Item>();
        }

        internal class Item
        {
            public string Text;
            public string IconFile;
        }

        public static List<Category> Read(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The file " + path + " does not exist.", path);
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            List<Category> categories = new List<Category>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                if (!char.IsWhiteSpace(line[0]))
                {
                    categories.Add(new Category { Name = line.Trim() });
                    continue;
                }
                if (categories.Count == 0)
                {
                    throw new InvalidDataException(path + ", line " + (i + 1) + ": an item before any category.");
                }
                string[] parts = line.Split('|');
                Item item = new Item { Text = parts[0].Trim() };
                if (parts.Length > 1 && parts[1].Trim().Length > 0)
                {
                    item.IconFile = Path.Combine(folder, parts[1].Trim());
                    if (!File.Exists(item.IconFile))
                    {
                        throw new InvalidDataException(path + ", line " + (i + 1) + ": the icon file " + item.IconFile + " does not exist.");
                    }
                }
                categories[categories.Count - 1].Items.Add(item);
            }
            return categories;
        }
    }
}
