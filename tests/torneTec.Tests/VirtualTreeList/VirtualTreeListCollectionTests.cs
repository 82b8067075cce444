/*
 * Checks that the virtualizing collection over a Tree reports every change the way a list view
 * needs it. Each CollectionChanged event is written to the events log as text and replayed by
 * Follow on a shadow list of row names, which has to match the collection after every single
 * event; the other events are only logged. Take returns and clears the log, so each assertion sees
 * just the events since the previous one.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using torneTec.Common.GUI.VirtualTreeListControl.Data;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;
using Xunit;

namespace torneTec.Tests.VirtualTreeList
{
    /// <summary>
    /// Part 021: the virtualizing collection that LoadData sets as the tree list's ItemsSource.
    /// </summary>
    public class VirtualTreeListCollectionTests
    {
        /// <summary>
        /// Built without a tree state model.
        /// </summary>
        private readonly TestForest forest = new TestForest(false);
        private readonly Tree<Item> tree;
        private readonly VirtualizingCollection<Item> collection;
        private readonly List<string> events = new List<string>();

        public VirtualTreeListCollectionTests()
        {
            tree = new Tree<Item>(forest);
            collection = new VirtualizingCollection<Item>(tree);
            collection.CollectionChanged += (s, e) =>
            {
                // Adds and removes are written as action, row name, then NewStartingIndex and
                // OldStartingIndex with nothing between them, the unused index being -1: adding A1
                // at row 1 reads "Add A1 1-1", removing it from row 1 "Remove A1 -11".
                events.Add(e.Action == NotifyCollectionChangedAction.Reset
                    ? "Reset"
                    : $"{e.Action} {((e.NewItems ?? e.OldItems)[0] as INodeInfoEx<Item>).Tag.Name} {e.NewStartingIndex}{e.OldStartingIndex}");
                Follow(e);
            };
            // Starts the shadow from the rows the collection has before any change.
            shadow.AddRange(collection.Select(r => r.Tag.Name));
            collection.PrepareCollectionChange += clearData => events.Add("Prepare " + clearData);
            collection.AfterCollectionChange += (s, e) => events.Add("After");
            collection.SortingChanged += (s, e) => events.Add("Sorting");
            collection.PropertyChanged += (s, e) => events.Add($"{((INodeInfoEx<Item>)s).Tag.Name}.{e.PropertyName}");
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this list exists when the
        /// constructor fills it.
        /// </summary>
        private readonly List<string> shadow = new List<string>();

        /// <summary>
        /// Follows each report as a list view does, and finds the list as the report says.
        /// </summary>
        private void Follow(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    shadow.Insert(e.NewStartingIndex, ((INodeInfoEx<Item>)e.NewItems[0]).Tag.Name);
                    // An added row has to be found at the index the event named.
                    Assert.Equal(e.NewStartingIndex, collection.IndexOf(e.NewItems[0]));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // A removed row has to be the one the shadow holds at the reported index, and
                    // the collection must no longer contain it.
                    Assert.Equal(shadow[e.OldStartingIndex], ((INodeInfoEx<Item>)e.OldItems[0]).Tag.Name);
                    shadow.RemoveAt(e.OldStartingIndex);
                    Assert.Equal(-1, collection.IndexOf(e.OldItems[0]));
                    break;
                // A reset or any other action rebuilds the shadow from the collection.
                default:
                    shadow.Clear();
                    shadow.AddRange(collection.Select(r => r.Tag.Name));
                    break;
            }
            // The whole list is compared after each event, so a batch of adds passes only if
            // reported one row at a time in the order the rows appear.
            Assert.Equal(shadow, collection.Select(r => r.Tag.Name));
        }

        private string Rows() => string.Join(" ", collection.Select(r => r.Tag.Name));

        private List<string> Take()
        {
            var taken = events.ToList();
            events.Clear();
            return taken;
        }

        [Fact]
        public void ExpandCollapseFilterSort_ReportRowsAtTheirPositions()
        {
            Assert.Equal("A B L C", Rows());
            var a = collection[0];
            collection.Expand(a, false);
            // Expanding A without recursion adds only its direct children, A1 at row 1 and A2 at
            // row 2, between Prepare and After.
            Assert.Equal(new[] { "Prepare False", "Add A1 1-1", "Add A2 2-1", "After" }, Take());
            Assert.Equal("A A1 A2 B L C", Rows());
            Assert.Equal(2, collection.IndexOf(collection[2]));

            collection.Expand(collection[0], true);
            // Expanding A recursively while it is open first removes its children, each from row
            // 1, then adds all three descendants.
            Assert.Equal(new[] { "Prepare False", "Remove A1 -11", "Remove A2 -11", "After", "Prepare False", "Add A1 1-1", "Add A2 2-1", "Add A2a 3-1", "After" }, Take());
            collection.Collapse(a, false);
            Assert.Equal(new[] { "Prepare False", "Remove A1 -11", "Remove A2 -11", "Remove A2a -11", "After" }, Take());
            Assert.Equal(4, collection.Count);

            // A row forwards its changes; a check state that spreads refreshes all rows made.
            collection[1].IsChecked = true;
            // Sorted, because the order in which rows report is not what is checked.
            Assert.Equal(new[] { "A.IsChecked", "B.IsChecked", "B.IsChecked", "C.IsChecked", "L.IsChecked" }, Take().OrderBy(x => x));

            collection.FindForward(i => true).First().ExpandPath();
            // The first node found sits at the top level, so its path is already open and no row
            // is added.
            Assert.Empty(Take());
            Find("A2a").ExpandPath();
            // Expanding A2a's path opens A and A2, adding all three rows below A.
            Assert.Equal(new[] { "Prepare False", "Add A1 1-1", "Add A2 2-1", "Add A2a 3-1", "After" }, Take());

            var search = new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "*2*");
            // The wildcard "*2*" matches names containing 2, returned in row order.
            Assert.Equal(new[] { "A2", "A2a" }, collection.FindForward(search, SortOrder.None).Select(n => n.Tag.Name));

            tree.SetSorting(forest.Name, SortOrder.Descending);
            Assert.Equal(new[] { "Sorting" }, Take());
            // Sorting only raises Sorting, with no single adds or removes; each level is sorted on
            // its own: top level L C B A, and below A first A2 with A2a, then A1.
            Assert.Equal("L C B A A2 A2a A1", Rows());

            var b = Find("B");
            tree.SetFilter(new PredicateChain<Item>(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "A1")), null);
            // A filter is reported as one Reset, with Prepare True instead of False.
            Assert.Equal(new[] { "Prepare True", "Reset", "After" }, Take());
            // Only A1 matches, and its ancestor A stays as its path.
            Assert.Equal("A A1", Rows());
            Assert.Equal(-1, collection.IndexOf(b));
            Assert.False(collection.Contains(b));

            collection.Clear(false, true);
            Assert.Equal(new[] { "Prepare True", "After" }, Take());
            // Clear reports Prepare True and After but no CollectionChanged event, so Follow is
            // not called.
            Assert.Empty(collection);
        }

        private INodeInfoEx<Item> Find(string name)
        {
            // Single throws unless exactly one node has the name; the log is cleared so anything
            // the search logs does not reach the next Take.
            var node = collection.FindForward(i => i.Name == name).Single();
            events.Clear();
            return node;
        }
    }
}
