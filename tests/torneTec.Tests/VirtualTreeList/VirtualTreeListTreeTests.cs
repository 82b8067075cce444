/*
 * Builds `Tree<Item>` engines over `TestForest` models and checks the visible row order,
 * expansion, lazy loading, check-state propagation, selection, sorting and filtering. Rows and
 * Find are the two lenses the tests use: Rows shows only what is visible, and Find also reaches
 * nodes under collapsed parents. Each test makes its own forest and tree, so no state passes
 * between tests.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;
using Xunit;

namespace torneTec.Tests.VirtualTreeList
{
    /// <summary>
    /// Part 013: the tree engine built over a model as the tree list's LoadData builds it.
    /// </summary>
    public class VirtualTreeListTreeTests
    {
        /// <summary>
        /// Asks the tree for each row index from 0 to Count - 1 and joins the row names with
        /// spaces, so nodes under a collapsed parent never appear and the string matches what a
        /// user would see.
        /// </summary>
        private static string Rows(Tree<Item> tree) =>
            string.Join(" ", Enumerable.Range(0, tree.Count).Select(i => tree.SelectForwardSingleRow(i).Tag.Name));

        /// <summary>
        /// FindForward also walks nodes under collapsed parents, as the checks on A2a rely on.
        /// Single throws when the name is missing or occurs twice.
        /// </summary>
        private static INodeInfoEx<Item> Find(Tree<Item> tree, string name) =>
            tree.FindForward(i => i.Name == name).Single();

        [Fact]
        public void ExpandCollapse_LazyLoad_ExpandToRoot_RowsAndNodeInfo()
        {
            var forest = new TestForest();
            var tree = new Tree<Item>(forest);
            // Only the top-level items under the hidden root show at first, all collapsed.
            Assert.Equal("A B L C", Rows(tree));

            var a = tree.SelectForwardSingleRow(0);
            var changed = new List<string>();
            ((NodeInfo<Item>)a).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.True(a.HasChilds);
            // A reports two children before any expansion. After ExpandAll also opens A2, it
            // reports 3, so the count follows the opened subtree and not only the direct children.
            Assert.Equal(2, a.ChildCount);
            a.IsExpanded = true;
            Assert.Equal(new[] { "IsExpanded" }, changed);
            Assert.Equal("A A1 A2 B L C", Rows(tree));
            var a2 = tree.SelectForwardSingleRow(2);
            // The hidden root is on the path, so A2 sits two levels below it.
            Assert.Equal(2u, a2.Level);
            Assert.Equal(2u, a2.Index);
            // GetPath runs from the node up to and including the root, even though the root is not
            // shown.
            Assert.Equal(new[] { "A2", "A", "root" }, a2.GetPath().Select(i => i.Name));
            // The nearest visible ancestor is A, because the root itself is hidden.
            Assert.Equal("A", a2.GetFirstReachableParent().Tag.Name);

            a.IsExpanded = false;
            Assert.Equal("A B L C", Rows(tree));
            // ExpandAll opens the whole subtree, so A2a appears under A2.
            a.ExpandAll();
            Assert.Equal("A A1 A2 A2a B L C", Rows(tree));
            Assert.Equal(3, a.ChildCount);
            // CollapseAll closes the descendants as well, which the A2 check proves.
            a.CollapseAll();
            Assert.Equal("A B L C", Rows(tree));
            Assert.False(Find(tree, "A2").IsExpanded);

            // The lazy node shows an expander and reads its children on the first expansion only.
            var l = tree.SelectForwardSingleRow(2);
            Assert.True(l.IsLazy && l.HasChilds && !l.HasChildrenLoaded);
            // Requested logs the items whose children the model was asked for. L's absence shows
            // that the expander came without a load.
            Assert.DoesNotContain("L", forest.Requested);
            l.IsExpanded = true;
            Assert.Equal("A B L L1 L2 C", Rows(tree));
            l.IsExpanded = false;
            l.IsExpanded = true;
            // Collapsing and re-expanding reuses the loaded children, so the model was asked only
            // once.
            Assert.Single(forest.Requested, "L");

            // A2a lies under the collapsed A, so it has no row yet.
            var deep = Find(tree, "A2a");
            Assert.False(deep.IsReachable);
            // ExpandPath opens every ancestor, and after this call with true the node is also
            // selected. Its row is 3: A is 0, A1 is 1, A2 is 2, A2a is 3.
            deep.ExpandPath(true);
            Assert.True(deep.IsReachable);
            Assert.True(deep.IsSelected);
            Assert.Equal(3, deep.GetUpdatedIndex());
            // L stays expanded from earlier, so its children still follow B.
            Assert.Equal("A A1 A2 A2a B L L1 L2 C", Rows(tree));
        }

        [Fact]
        public void RootVisible_IsFirstRow()
        {
            // With the root visible, it becomes row 0 and comes already expanded, so A moves to
            // row 1.
            var tree = new Tree<Item>(new TestForest { IsRootVisible = true });
            Assert.Equal("root A B L C", Rows(tree));
            Assert.Equal(1, tree.SelectForwardSingleRow(1).GetUpdatedIndex());
            // Collapsing the visible root is refused: all five rows remain.
            tree.SelectForwardSingleRow(0).IsExpanded = false;
            Assert.Equal(5, tree.Count);
        }

        [Fact]
        public void ExpandingNodesGoneFromTheModelOrWithoutChildren_ChangesNothing()
        {
            var forest = new TestForest();
            var tree = new Tree<Item>(forest);
            var l = tree.SelectForwardSingleRow(2);
            // The row for L was handed out before L was removed from the model. Expanding that
            // stale row leaves it collapsed and adds nothing.
            forest.Root.Children.Remove(forest["L"]);
            l.IsExpanded = true;
            Assert.False(l.IsExpanded);
            Assert.Equal(4, tree.Count);

            // E is lazy and has no children in the model. In the new tree the rows are A B C E, so
            // E is row 3.
            forest.Root.Children.Add(new Item("E", 0) { IsLazy = true });
            var tree2 = new Tree<Item>(forest);
            var e = tree2.SelectForwardSingleRow(3);
            e.IsExpanded = true;
            Assert.False(e.IsExpanded);
            // The expander stays after an empty load, because a lazy node keeps HasChilds true.
            Assert.True(e.HasChilds);
            Assert.Equal(4, tree2.Count);

            // A row of a cleared tree is no longer in it.
            var a = tree2.SelectForwardSingleRow(0);
            // Clear detaches rows handed out earlier. Expanding one adds no rows and does not make
            // it reachable.
            tree2.Clear();
            a.IsExpanded = true;
            Assert.Equal(0, tree2.Count);
            Assert.False(a.IsReachable);
        }

        [Fact]
        public void CheckStates_FollowChildrenAndParents_WithoutStateModel()
        {
            // No state model is given here, so check states are kept by the tree itself.
            var tree = new Tree<Item>(new TestForest(false));
            int changes = 0;
            tree.CheckStatesChanged += (s, e) => changes++;
            INodeInfo a = tree.SelectForwardSingleRow(0);
            // Checking A checks the whole subtree, including the unreachable A2a, and raises
            // CheckStatesChanged once for the batch.
            a.IsChecked = true;
            Assert.Equal(1, changes);
            Assert.True(Find(tree, "A2a").IsChecked);
            Assert.False(Find(tree, "A2a").IsReachable);

            INodeInfo a2a = Find(tree, "A2a");
            // Unchecking a leaf unchecks every ancestor up to A, while a sibling branch such as A1
            // keeps its state.
            a2a.IsChecked = false;
            Assert.False(Find(tree, "A2").IsChecked);
            Assert.False(Find(tree, "A").IsChecked);
            Assert.True(Find(tree, "A1").IsChecked);
            // A2a is A2's only child and A1 is still checked, so re-checking A2a makes A2 and then
            // A fully checked again.
            a2a.IsChecked = true;
            Assert.True(Find(tree, "A").IsChecked);

            // Children read later under a checked lazy node come checked.
            INodeInfo l = Find(tree, "L");
            // L is checked before its children exist, and the children read on expansion inherit
            // the check.
            l.IsChecked = true;
            l.IsExpanded = true;
            Assert.True(Find(tree, "L2").IsChecked);
        }

        [Fact]
        public void Selection_SelectAllClearAndCount()
        {
            var forest = new TestForest();
            var tree = new Tree<Item>(forest);
            tree.SelectForwardSingleRow(0).IsExpanded = true;
            // With A expanded there are six visible rows. SelectAll selects only those, so the
            // unreachable A2a stays unselected.
            tree.SelectAll();
            Assert.Equal(6, tree.SelectedCount);
            Assert.False(Find(tree, "A2a").IsSelected);
            tree.ClearSelection();
            Assert.Equal(0, tree.SelectedCount);
            // Row 3 is B in the expanded order A A1 A2 B L C.
            tree.SelectForwardSingleRow(3).IsSelected = true;
            Assert.Equal(new[] { "B" }, tree.All().Where(n => n.IsSelected).Select(n => n.Tag.Name));
            // Indices past the end (6 = Count) or below zero give null instead of throwing.
            Assert.Null(tree.SelectForwardSingleRow(6));
            Assert.Null(tree.SelectForwardSingleRow(-1));
        }

        [Fact]
        public void Sorting_ByTextNumberAndNullableColumns_AndBack()
        {
            var forest = new TestForest();
            // Only A and B get a Created value. Every other node has none, which drives the null
            // ordering checked below.
            forest["B"].Created = new System.DateTime(2020, 1, 1);
            forest["A"].Created = new System.DateTime(2021, 1, 1);
            var tree = new Tree<Item>(forest);
            int sortings = 0;
            tree.SortingChanged += (s, e) => sortings++;
            tree.SelectForwardSingleRow(0).IsExpanded = true;

            // Sorting applies within each sibling group, so A1 and A2 are ordered under A while
            // the top level is ordered on its own.
            tree.SetSorting(forest.Size, SortOrder.Ascending);
            Assert.Equal("B L A A2 A1 C", Rows(tree));
            tree.SetSorting(forest.Size, SortOrder.Descending);
            Assert.Equal("C A A1 A2 L B", Rows(tree));
            tree.SetSorting(forest.Name, SortOrder.Descending);
            Assert.Equal("L C B A A2 A1", Rows(tree));
            // Nodes without a date sort first ascending, then B (2020) and A (2021). Ties among
            // them, L C and A1 A2, keep the model's order and not the previous sort's.
            tree.SetSorting(forest.Created, SortOrder.Ascending);
            Assert.Equal("L C B A A1 A2", Rows(tree));
            // L's children are loaded only now, after the last sort, and the next SetSorting
            // places them (L2 before L1).
            Find(tree, "L").IsExpanded = true;
            tree.SetSorting(forest.Size, SortOrder.Descending);
            Assert.Equal("C A A1 A2 L L2 L1 B", Rows(tree));

            IColumnInfo column = null;
            var order = SortOrder.None;
            // GetSorting reports the current column and order through the ref parameters.
            tree.GetSorting(ref column, ref order);
            Assert.Same(forest.Size, column);
            Assert.Equal(SortOrder.Descending, order);
            // SortOrder.None restores the model order, keeping L expanded.
            tree.SetSorting(forest.Size, SortOrder.None);
            Assert.Equal("A A1 A2 B L L1 L2 C", Rows(tree));
            // SortingChanged fires once per SetSorting call: six calls, six events.
            Assert.Equal(6, sortings);
        }

        [Fact]
        public void SearchAndFilter_WildcardsChainsAndPredicates()
        {
            var forest = new TestForest();
            var tree = new Tree<Item>(forest);
            // Like without the case flag ignores case. "a*" matches A, A1, A2 and A2a, returned in
            // tree order although A2a is under a collapsed node.
            var like = FilterBuilder.BuildPredicate(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "a*"));
            Assert.Equal(new[] { "A", "A1", "A2", "A2a" }, tree.FindForward(like).Select(n => n.Tag.Name));
            var startsWith = FilterBuilder.BuildPredicate(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "?2", false, true));
            Assert.Equal(new[] { "A2", "A2a" }, tree.FindForward(startsWith).Select(n => n.Tag.Name));
            // Case-sensitive, the lowercase "a" matches only A2a, the one name that holds a
            // lowercase a.
            var caseSensitive = FilterBuilder.BuildPredicate(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "a", true));
            Assert.Equal(new[] { "A2a" }, tree.FindForward(caseSensitive).Select(n => n.Tag.Name));

            // A column that is not text is matched by its value's text; an empty value never matches.
            var number = FilterBuilder.BuildPredicate(new MyPredicate<Item>(forest.Size, ComparisionOperator.Like, "?"));
            // All() counts every node, collapsed ones too, so this shows that every node's size
            // text matched.
            Assert.Equal(tree.All().Count(), tree.FindForward(number).Count());
            var date = FilterBuilder.BuildPredicate(new MyPredicate<Item>(forest.Created, ComparisionOperator.Like, "*"));
            // No Created value is set in this test, so every date value is empty and even "*"
            // matches none.
            Assert.Empty(tree.FindForward(date));

            int resets = 0;
            tree.RowsReset += (s, e) => resets++;
            // Filtering keeps matching nodes and their ancestors. A is collapsed, so only A shows
            // until ExpandAll reveals A2 and A2a, with A1 filtered out.
            tree.SetFilter(new PredicateChain<Item>(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "a2a")), null);
            Assert.Equal("A", Rows(tree));
            var a = tree.SelectForwardSingleRow(0);
            Assert.True(a.IsReachable);
            a.ExpandAll();
            Assert.Equal("A A2 A2a", Rows(tree));
            // A1 is filtered out, so looking it up by its path from node to root finds nothing.
            Assert.Null(tree.FindNode(new[] { forest["A1"], forest["A"], forest.Root }, new ObjectEqualityComparer<Item>()));

            // An empty chain lets the predicate alone decide which rows remain. A is still
            // expanded from ExpandAll.
            tree.SetFilter(new PredicateChain<Item>(), i => i.Size > 4);
            Assert.Equal("A A1 A2 A2a C", Rows(tree));
            // A node must pass the chain as well as the predicate, so a chain matching nothing
            // empties the tree even with an always-true predicate. Searching then finds nothing
            // either.
            tree.SetFilter(new PredicateChain<Item>(new MyPredicate<Item>(forest.Name, ComparisionOperator.Like, "zz")), i => true);
            Assert.Equal(0, tree.Count);
            Assert.Empty(tree.All());
            Assert.Empty(tree.FindForward(like));
            // Removing both filters brings back every row, with A and A2 still expanded.
            tree.SetFilter(null, null);
            Assert.Equal("A A1 A2 A2a B L C", Rows(tree));
            // RowsReset fires once per SetFilter call: four calls, four resets.
            Assert.Equal(4, resets);
        }
    }
}
