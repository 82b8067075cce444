/*
 * Builds the small tree model that the tree-list tests run on: a fixed forest of Item objects
 * below a root that IsRootVisible leaves hidden by default, three columns over it, and an optional
 * default tree state model. GetChildren logs every request in Requested, so tests can see which
 * nodes the tree actually read, the lazy node L included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel;

namespace torneTec.Tests.VirtualTreeList
{
    /// <summary>
    /// An item of the test forest: a name, a size and a date that may be missing.
    /// </summary>
    public class Item
    {
        public Item(string name, int size, params Item[] children)
        {
            Name = name;
            Size = size;
            // The children are copied into a new list, so changing the array passed in later does
            // not change the tree.
            Children = children.ToList();
        }

        public string Name { get; }
        public int Size { get; }
        public DateTime? Created { get; set; }
        public bool IsLazy { get; set; }
        public List<Item> Children { get; }
        public override string ToString() => Name;
    }

    public class TestColumn : IColumnInfo
    {
        /// <summary>
        /// Reads a column's cell from an Item; GetValue casts its argument to Item and so fails for
        /// any other object.
        /// </summary>
        private readonly Func<Item, object> value;

        public TestColumn(string id, Type type, Func<Item, object> value, bool isMain = false)
        {
            UniqueId = id;
            DisplayString = id;
            PropertyType = type;
            this.value = value;
            IsMainColumn = isMain;
            IsVisible = true;
            Width = 100;
        }

        public string UniqueId { get; }
        public int Index { get; set; }
        public bool IsMainColumn { get; }
        public bool IsVisible { get; set; }
        public double Width { get; set; }
        public string DisplayString { get; }
        public double MinWidth => 20;
        public bool AllowSort => true;
        /// <summary>
        /// Only string columns count as text, so of the three only Name does.
        /// </summary>
        public bool HasText => PropertyType == typeof(string);
        public Type PropertyType { get; }
        public object GetValue(object item) => value((Item)item);
    }

    /// <summary>
    /// The meta model that a tree list's subclass would hand in, over the forest
    /// A (A1, A2 (A2a)), B (B1), L (lazy: L1, L2), C below an unseen root.
    /// </summary>
    public class TestForest : ITreeMetaModel<Item>, ITreeModel<Item>
    {
        public readonly Item Root = new Item("root", 0,
            new Item("A", 3, new Item("A1", 5), new Item("A2", 1, new Item("A2a", 7))),
            new Item("B", 1, new Item("B1", 2)),
            new Item("L", 2, new Item("L1", 4), new Item("L2", 8)) { IsLazy = true },
            new Item("C", 9));

        /// <summary>
        /// Index gives each column's position: Name 0, Size 1, Created 2.
        /// </summary>
        public readonly TestColumn Name = new TestColumn("Name", typeof(string), i => i.Name, true) { Index = 0 };
        public readonly TestColumn Size = new TestColumn("Size", typeof(int), i => i.Size) { Index = 1 };
        public readonly TestColumn Created = new TestColumn("Created", typeof(DateTime?), i => i.Created) { Index = 2 };

        /// <summary>
        /// Names of the nodes passed to GetChildren, in call order and with repeats.
        /// </summary>
        public readonly List<string> Requested = new List<string>();

        public TestForest(bool withStateModel = true)
        {
            // Passing false builds the model without a tree state model, as the collection and
            // command tests do.
            TreeStateModel = withStateModel ? new DefaultTreeStateModel<Item>() : null;
        }

        /// <summary>
        /// Searches depth-first from the root and returns the first item of that name; an unknown
        /// name throws.
        /// </summary>
        public Item this[string name] => Flatten(Root).First(i => i.Name == name);

        /// <summary>
        /// Pre-order walk: root, A, A1, A2, A2a, B, B1, L, L1, L2, C.
        /// </summary>
        private static IEnumerable<Item> Flatten(Item item) => new[] { item }.Concat(item.Children.SelectMany(Flatten));

        public ITreeModel<Item> TreeModel => this;
        public ITreeStateModel<Item> TreeStateModel { get; }
        public TreeContextMenuModel ContextMenuModel { get; } = new TreeContextMenuModel();
        public IColumnInfo InitiallySortedColumn => null;
        public bool IsRootVisible { get; set; }

        Item ITreeModel<Item>.Root => Root;

        /// <summary>
        /// Only the items still in the forest have children; a removed one gets none.
        /// </summary>
        public IEnumerable<Item> GetChildren(Item node)
        {
            Requested.Add(node.Name);
            // Contains compares by reference, since Item keeps the default equality; a node cut
            // out of the forest gets null, a node still in it a copy of its children list.
            return Flatten(Root).Contains(node) ? node.Children.ToList() : null;
        }

        /// <summary>
        /// Counts the children straight from the node, so a lazy node reports its count without a
        /// GetChildren call.
        /// </summary>
        public int GetChildrenCount(Item node) => node.Children.Count;
        public Type GetNodeType(Item node) => node.GetType();
        /// <summary>
        /// The node type is ignored; only the IsLazy flag decides.
        /// </summary>
        public bool IsLazy(Item node, Type nodeType) => node.IsLazy;
        public bool IsVisible(Item node) => true;
        public IEnumerable<IColumnInfo> Columns => new IColumnInfo[] { Name, Size, Created };

        public bool IsValidName(string name, Item node, out string message)
        {
            // A name of only whitespace counts as empty too.
            message = string.IsNullOrWhiteSpace(name) ? "The name must not be empty." : null;
            return message == null;
        }
    }
}
