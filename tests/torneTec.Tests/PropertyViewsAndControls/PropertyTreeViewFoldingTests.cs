/*
 * Checks folding on small Row trees. A FunctorBasedForest exposes the top rows and their children,
 * and FoldForest groups rows that the comparer finds equal (by Name) into List<Row> nodes whose
 * children are the folded children of all parts, sorted by the order comparer. ValueProperty
 * builds a SimpleProperty whose setter records every row it writes, and FoldProperty maps a folded
 * row to its part rows to read, test and write that property across them.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using Xunit;

namespace torneTec.Tests.PropertyViewsAndControls
{
    /// <summary>
    /// The rules the folded property tree of part 034 rests on: equal nodes of several objects'
    /// trees fold into one node whose children are the folded children of its parts, in the order
    /// of their order numbers; a folded value counts the differing values of its parts, and a
    /// value set on it is written to every part through the property's setter.
    /// </summary>
    public class PropertyTreeViewFoldingTests
    {
        /// <summary>
        /// A minimal tree node: name, order number, value, read-only flag and children.
        /// </summary>
        sealed class Row
        {
            public string Name;
            public double Order;
            public object Value;
            public bool ReadOnly;
            public List<Row> Children = new List<Row>();
        }

        [Fact]
        public void FoldForest_FoldsEqualNodes_ChildrenOfAllParts_SortedByTheOrderComparer()
        {
            // a and b are both named Values and fold into one node of two parts. c (Text) stands
            // between them in the top list.
            var a = new Row { Name = "Values", Children = { new Row { Name = "Weight", Order = 2 }, new Row { Name = "Count", Order = 1 } } };
            var b = new Row { Name = "Values", Children = { new Row { Name = "Count", Order = 1 }, new Row { Name = "Color", Order = 3 } } };
            var c = new Row { Name = "Text" };
            // The top rows are listed in the order a, c, b. Because b folds into a's group, only
            // two top nodes come out: Values, then Text.
            var source = new FunctorBasedForest<Row>(() => new[] { a, c, b }) { ChildNodesFunctor = r => r.Children };
            var fold = new FoldForest<List<Row>, Row>(source, new Common.Foundation.BasicDataStructures.FunctorBasedEqualityComparer<Row>((x, y) => x.Name == y.Name, x => x.Name.GetHashCode()),
                rows => rows.ToList(), rows => rows);
            // Sorts folded siblings by Order. Count (1) from both parts, Weight (2) and Color (3)
            // give Count, Weight, Color.
            fold.SetOrderComparer((x, y) => x.Order.CompareTo(y.Order));

            var top = fold.TopNodes.ToList();
            Assert.Equal(new[] { "Values", "Text" }, top.Select(g => g[0].Name));
            Assert.Equal(2, top[0].Count);
            var children = fold.Children(top[0]).ToList();
            Assert.Equal(new[] { "Count", "Weight", "Color" }, children.Select(g => g[0].Name));
            // Count is found in both a and b, so its group has two parts.
            Assert.Equal(2, children[0].Count);
        }

        static SimpleProperty<Row, object> ValueProperty(List<string> written)
        {
            var p = new SimpleProperty<Row, object>();
            p.SetGetterFunction(r => r.Value);
            // A row can be set exactly when it is not read-only.
            p.SetSettableFunction(r => new Bool3(!r.ReadOnly));
            p.SetSetterFunction(pair =>
            {
                // Any value that is not an int is rejected without writing, and the setter returns
                // false.
                if (!(pair.Second is int))
                    return false;
                pair.First.Value = pair.Second;
                // Records the name of each row written, so the tests can see which parts received
                // an edit.
                written.Add(pair.First.Name);
                return true;
            });
            return p;
        }

        [Fact]
        public void FoldProperty_CountsDifferingValues_AndWritesAnEditToEveryPart()
        {
            var written = new List<string>();
            var parts = new[] { new Row { Name = "a", Value = 1 }, new Row { Name = "b", Value = 7 }, new Row { Name = "c", Value = 7 } };
            var folded = new Row { Name = "folded" };
            // Only the folded row maps to the three parts, and any other row maps to none.
            var fold = new FoldProperty<Row, Row, object, object>(ValueProperty(written), r => r == folded ? parts : new Row[0]);
            // The second functor lists each distinct value with acc.Apply(t), here its count.
            // Values 1, 7 and 7 give "1 (1), 7 (2)".
            fold.SetGatherAllAccumulatorFunctors(acc => null, acc => string.Join(", ", acc.PreSet.OrderBy(t => t.Value).Select(t => t.Value + " (" + acc.Apply(t) + ")")));

            Assert.Equal("1 (1), 7 (2)", fold.GetterFunction.Apply(folded));
            Assert.True(fold.SettableFunction.Apply(folded).IsTrue);
            // Setting 9 on the folded row writes a, b and c in order. Afterwards all three hold 9,
            // read back as "9 (3)".
            Assert.True(fold.SetterFunction.Apply(new Pair<Row, object>(folded, 9)));
            Assert.Equal(new[] { "a", "b", "c" }, written);
            Assert.Equal("9 (3)", fold.GetterFunction.Apply(folded));
        }

        [Fact]
        public void FoldProperty_APartThatCantBeSet_MakesTheFoldedValueNotSettable_ARejectedValueIsReported()
        {
            var written = new List<string>();
            var parts = new[] { new Row { Name = "a", Value = 1 }, new Row { Name = "b", Value = 2, ReadOnly = true } };
            var folded = new Row();
            var fold = new FoldProperty<Row, Row, object, object>(ValueProperty(written), r => parts);

            // b is read-only, so the folded value reports not settable.
            Assert.True(fold.SettableFunction.Apply(folded).IsFalse);
            // The string is rejected by the setter of the first part already, so nothing is
            // written.
            Assert.False(fold.SetterFunction.Apply(new Pair<Row, object>(folded, "not a number")));
            Assert.Empty(written);
        }
    }
}
