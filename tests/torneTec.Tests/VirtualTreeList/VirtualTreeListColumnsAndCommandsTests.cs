/*
 * Checks two pieces the tree list builds on: the column layout, written and read back with
 * XmlSerializer as Column objects, and the standard context-menu commands, run on one row or on
 * several rows passed as object[]. The commands are registered in a TreeContextMenuModel by id and
 * run against a Tree over the test forest, whose top-level rows are A, B, L and C.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using torneTec.Common.GUI.VirtualTreeListControl.Commands;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using Xunit;

namespace torneTec.Tests.VirtualTreeList
{
    /// <summary>
    /// Parts 013 and 021: the column layout as the tree list saves and loads it, and the context
    /// menu's commands as the tree list runs them (one row, or the selected rows as object[]).
    /// </summary>
    public class VirtualTreeListColumnsAndCommandsTests
    {
        [Fact]
        public void ColumnLayout_WrittenAsGetSerializationData_ReadsBack()
        {
            var forest = new TestForest();
            // The changed width, the hidden column and the swapped indexes are what the round trip
            // has to keep.
            forest.Size.Width = 42;
            forest.Created.IsVisible = false;
            forest.Created.Index = 1;
            forest.Size.Index = 2;

            // GetSerializationData: the columns as Column, by Index, through XmlSerializer.
            var list = forest.Columns.Select(c => new Column(c)).OrderBy(c => c.Index).ToList();
            var sb = new StringBuilder();
            using (var writer = new StringWriter(sb))
            {
                new XmlSerializer(list.GetType()).Serialize(writer, list);
            }
            // The header text is not part of the saved layout.
            Assert.DoesNotContain("Header", sb.ToString());

            List<Column> read;
            using (var reader = new StringReader(sb.ToString()))
            {
                read = (List<Column>)new XmlSerializer(typeof(List<Column>)).Deserialize(reader);
            }
            // Columns come back in Index order, so Created (1) comes before Size (2).
            Assert.Equal(new[] { "Name", "Created", "Size" }, read.Select(c => c.UniqueId));
            Assert.Equal(new[] { true, false, true }, read.Select(c => c.IsVisible));
            // Size keeps its width of 42 and the others the default 100.
            Assert.Equal(new[] { 100.0, 100.0, 42.0 }, read.Select(c => c.Width));
            Assert.True(read[0].IsMainColumn);
        }

        [Fact]
        public void StandardCommands_CheckExpandCollapseCopyPath_OnRowsAndSelections()
        {
            var tree = new Tree<Item>(new TestForest(false));
            var menu = new TreeContextMenuModel();
            menu.CommandMapping["check"] = StandardCommandFactory.CreateCheckCommand();
            menu.CommandMapping["expand"] = StandardCommandFactory.CreateExpandCommand((s, n) => ((INodeInfo)n).ExpandAll());
            menu.CommandMapping["collapse"] = StandardCommandFactory.CreateCollapseCommand((s, n) => ((INodeInfo)n).CollapseAll());
            menu.CommandMapping["copy"] = StandardCommandFactory.CreateCopyPathCommand();
            // The only menu item, and so the one found below as the default.
            menu.MenuItems.Add(new TreeMenuItem("Expand all", "expand", true));
            // Row 0 is A and row 2 is the lazy L, in the order A B L C.
            var a = tree.SelectForwardSingleRow(0);
            var l = tree.SelectForwardSingleRow(2);

            // The default item's command, as OnDefaultCommand finds and runs it.
            var item = menu.MenuItems.Single(i => i.IsDefault);
            var expand = menu.CommandMapping.First(c => c.Key.Equals(item.CommandId)).Value;
            Assert.True(expand.IsSupported(null, a) && expand.CanExecute(null, a));
            expand.Execute(null, a);
            // ExpandAll on A shows A1, A2 and A2a, so the 4 top-level rows plus 3 give 7.
            Assert.Equal(7, tree.Count);

            var collapse = menu.CommandMapping["collapse"];
            Assert.True(collapse.IsSupported(null, new object[] { a }));
            collapse.Execute(null, new object[] { a, l });
            // Collapsing A and L leaves the four top-level rows.
            Assert.Equal(4, tree.Count);
            Assert.False(collapse.CanExecute(null, a));

            // An unread lazy node can be expanded but shows no collapsed children.
            Assert.True(expand.CanExecute(null, l));
            // L alone is not supported, yet an array holding L and A is, and an empty array is
            // not.
            Assert.False(expand.IsSupported(null, l));
            Assert.True(expand.IsSupported(null, new object[] { l, a }));
            Assert.False(expand.IsSupported(null, new object[0]));

            var check = menu.CommandMapping["check"];
            check.Execute(null, new object[] { a, l });
            Assert.True(a.IsChecked && l.IsChecked);
            // Checking A spreads to its descendant A2a.
            Assert.True(tree.FindForward(i => i.Name == "A2a").Single().IsChecked);
            // A single row toggles: L, checked above, becomes unchecked.
            check.Execute(null, l);
            Assert.False(l.IsChecked);
            Assert.False(check.IsChecked(null, a));

            var copy = menu.CommandMapping["copy"];
            Assert.True(copy.IsSupported(null, a) && copy.CanExecute(null, a));
            copy.Execute(null, a);
            // Copying the path leaves the rows unchanged.
            Assert.Equal(4, tree.Count);

            var ran = new List<object>();
            var onlyA = new DelegateCommand((s, n) => ran.Add(n), (s, n) => n == a);
            // The second delegate filters the array, so only A runs.
            onlyA.Execute(null, new object[] { l, a });
            Assert.Equal(new object[] { a }, ran);
        }
    }
}
