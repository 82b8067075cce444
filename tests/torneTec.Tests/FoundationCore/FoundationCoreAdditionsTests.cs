/*
 * Tests for further foundation pieces: a reader-writer transaction, sets that collect their
 * changes into one Changed event at the end of the outermost transaction, sequence forests whose
 * nodes are paths written newest node first, with cycle cutting, filtering and change reporting,
 * generic objects built on properties that keep values their properties cannot take, decorators
 * over forests and properties that forward to a swappable target, translation types, a two-way
 * dictionary, and enumerable helpers that stop reading early. The seq-forest tests share Forest,
 * which builds a functor-based forest from a table of children, and Walk, which lists every path
 * depth-first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationTransactionTests
    {
        [Fact]
        public void SimpleTransaction_WriterWaitsForReadersAndRunsAlone()
        {
            var t = new SimpleTransaction();
            var log = new List<string>();
            // Two reads are open here: r1 and the scope's own.
            var r1 = t.BeginReadTransaction();
            using (new ReadTransactionScope(t))
            {
                // Two reads at once, and a writer on another thread that has to wait for both.
                var writer = Task.Run(() =>
                {
                    using (new WriteTransactionScope(t))
                    {
                        // The writer thread and the test thread both append to log, hence the
                        // lock.
                        lock (log) log.Add("write");
                    }
                });
                // After 200 ms the writer has not finished, so it is blocked behind the open
                // reads.
                Assert.False(writer.Wait(200));
                lock (log) log.Add("reads end");
                t.EndReadTransaction(r1);
                Thread.Sleep(50);
                // With r1 ended, the scope's read is still open, so the writer keeps waiting; it
                // can run only once the scope is disposed.
                Assert.DoesNotContain("write", log);
            }
            // Waits up to five seconds for the writer's entry before checking the order.
            SpinWait.SpinUntil(() => { lock (log) return log.Count == 2; }, 5000);
            Assert.Equal(new[] { "reads end", "write" }, log);
        }

        [Fact]
        public void SimpleTransaction_EndWithWrongOrEndedInstanceThrows()
        {
            var t = new SimpleTransaction();
            var w = t.BeginWriteTransaction();
            // Ending a write instance as a read, ending it on a transaction object that did not
            // issue it, and ending it twice each throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => t.EndReadTransaction(w));
            Assert.Throws<InvalidOperationException>(() => new SimpleTransaction().EndWriteTransaction(w));
            t.EndWriteTransaction(w);
            Assert.Throws<InvalidOperationException>(() => t.EndWriteTransaction(w));
        }

        [Fact]
        public void SetTransaction_RaisesChangedOnceAtTheOutermostEnd()
        {
            var set = new TransactionedSet<int>();
            set.Add(1);
            int changes = 0;
            set.Changed += (s, e) => changes++;
            set.BeginTransaction(false);
            set.Clear();
            // A nested transaction inside the outer one: its end raises nothing, and the outer end
            // raises a single Changed for both the Clear and the Add.
            set.BeginTransaction();
            set.Add(2);
            set.EndTransaction();
            Assert.Equal(0, changes);
            set.EndTransaction();
            Assert.Equal(1, changes);
            Assert.Equal(new[] { 2 }, set.ToArray());
            set.BeginTransaction();
            // 2 is already in the set, so this transaction changes nothing and raises no Changed;
            // the count stays 1.
            set.Add(2);
            set.EndTransaction();
            Assert.Equal(1, changes);
            // All transactions are closed here, so one more end throws.
            Assert.Throws<InvalidOperationException>(() => set.EndTransaction());
        }

        [Fact]
        public void OneValueSet_AddReplacesTheValue()
        {
            var set = new OneValueSet<string>();
            int changes = 0;
            set.Changed += (s, e) => changes++;
            set.BeginTransaction();
            Assert.True(set.Add("a"));
            // The set holds at most one value: adding b replaces a, and both Adds raise only one
            // Changed at the end of the transaction.
            Assert.True(set.Add("b"));
            set.EndTransaction();
            Assert.Equal(1, changes);
            Assert.Equal(new[] { "b" }, set.ToArray());
            Assert.False(set.IsIn("a"));
            Assert.False(set.Add("b"));
            // Outside a transaction, Remove raises Changed at once, taking the count to 2.
            Assert.True(set.Remove("b"));
            Assert.Equal(0, set.Count);
            Assert.Equal(2, changes);
        }
    }

    public class FoundationSeqForestTests
    {
        /// <summary>
        /// Nodes missing from the table get an empty array, so they are leaves.
        /// </summary>
        private static FunctorBasedForest<int> Forest(Dictionary<int, int[]> children, params int[] top)
        {
            return new FunctorBasedForest<int>(() => top)
            {
                ChildNodesFunctor = n => children.TryGetValue(n, out var c) ? c : new int[0]
            };
        }

        /// <summary>
        /// Each child is put in front of its parent's path, so "4&lt;3&lt;1" reads as 4 under 3
        /// under 1; recursion makes the listing preorder, depth-first.
        /// </summary>
        private static List<string> Walk(ISeqForest<int> f, IEnumerable<int> path, List<string> into = null)
        {
            into = into ?? new List<string>();
            foreach (var c in f.Children(path))
            {
                var p = new[] { c }.Concat(path).ToArray();
                into.Add(string.Join("<", p));
                Walk(f, p, into);
            }
            return into;
        }

        [Fact]
        public void SeqForest_OfAForest_IsWalkedByPaths()
        {
            // Top nodes are 1 and 5; 5 has no entry and so no children.
            var f = SeqForestCreator.CreateForIForest(Forest(new Dictionary<int, int[]> { { 1, new[] { 2, 3 } }, { 3, new[] { 4 } } }, 1, 5));
            Assert.Equal(new[] { "1", "2<1", "3<1", "4<3<1", "5" }, Walk(f, new int[0]));
        }

        [Fact]
        public void SeqForest_NoRepetitions_EndsACycle()
        {
            // 1 and 2 are each other's children. The path 2<1 would lead back to 1, which is
            // already on the path, so that child is dropped and only 3 is kept.
            var cyclic = Forest(new Dictionary<int, int[]> { { 1, new[] { 2 } }, { 2, new[] { 1, 3 } } }, 1);
            var f = SeqForestCreator.CreateForIForestNoRepetitions(cyclic, null);
            Assert.Equal(new[] { "1", "2<1", "3<2<1" }, Walk(f, new int[0]));
        }

        [Fact]
        public void SeqForest_Filtered_KeepsAcceptedPathsAndFollowsTheFilter()
        {
            var baseF = SeqForestCreator.CreateForIForest(Forest(new Dictionary<int, int[]> { { 1, new[] { 2, 3 } } }, 1));
            var filter = new SimpleProperty<IEnumerable<int>, bool>();
            int largest = 2;
            // A path passes when its newest node is at most largest; with 2, the path 3<1 is left
            // out.
            filter.SetGetterFunction(path => path.First() <= largest);
            var f = SeqForestCreator.CreateFiltered(baseF, filter);
            Assert.Equal(new[] { "1", "2<1" }, Walk(f, new int[0]));

            var raised = new List<SeqForestChangedEventArgs<int>>();
            f.Changed += (s, e) => raised.Add(e);
            largest = 3;
            // The filter's event reaches the forest's subscribers as one Changed with null args,
            // and the next walk reads the filter anew, so 3<1 now appears.
            filter.RaiseEvent(null);
            Assert.Single(raised);
            Assert.Null(raised[0]);
            Assert.Equal(new[] { "1", "2<1", "3<1" }, Walk(f, new int[0]));
        }

        [Fact]
        public void SeqForest_ReportsWhichPathsChanged_AndTheGathererCombinesThem()
        {
            var forest = Forest(new Dictionary<int, int[]> { { 1, new[] { 2 } } }, 1);
            var f = SeqForestCreator.CreateForIForest(forest);
            var gatherer = new SeqForestChangedEventArgsGatherer<int>();
            f.Changed += (s, e) => gatherer.Add(e);

            var eA = new SimpleForestChangedEventArgs<int>();
            eA.SetTopNodesChanged(false);
            // Only node 2's children changed; the seq forest reports this per path, so any path
            // whose newest node is 2, such as 2<1, counts as changed.
            eA.SetChildrenChanged(new SimpleFunction<int, bool>(n => n == 2));
            forest.RaiseEvent(eA);
            var eB = new SimpleForestChangedEventArgs<int>();
            eB.SetChildrenChanged(new ConstantFunction<int, bool>(false));
            forest.RaiseEvent(eB);

            Assert.Equal(2, gatherer.NumberOfGatheredEventArgs);
            // Reading the combination empties the gatherer.
            var combined = gatherer.CombinedSeqEventArgs;
            Assert.Equal(0, gatherer.NumberOfGatheredEventArgs);
            Assert.True(combined.ChildrenChanged.Apply(new[] { 2, 1 }));
            // The empty path stands for the top nodes; the combination reports it as changed even
            // though eA marked the top nodes unchanged, while path [1] stays unchanged because
            // neither event marks node 1.
            Assert.True(combined.ChildrenChanged.Apply(new int[0]));
            Assert.False(combined.ChildrenChanged.Apply(new[] { 1 }));

            forest.RaiseEvent(null);
            forest.RaiseEvent(eA);
            // Once a null args has been gathered, the combination is null, even with eA gathered
            // after it.
            Assert.Null(gatherer.CombinedSeqEventArgs);
        }

        [Fact]
        public void DecoratorForest_ShowsTheDecoratedForestAndReportsTheSwap()
        {
            var d = new DecoratorForest<int>();
            int changes = 0;
            d.Changed += (s, e) => changes++;
            Assert.Empty(d.TopNodes);
            var inner = Forest(new Dictionary<int, int[]> { { 7, new[] { 8 } } }, 7);
            // Count trace: 1 for setting Decorated, 2 for the inner forest's event, 3 for setting
            // Decorated to null; after that the inner event is no longer forwarded, so the count
            // stays 3.
            d.Decorated = inner;
            Assert.Equal(1, changes);
            Assert.Equal(new[] { 8 }, d.Children(7));
            Assert.True(d.IsLeaf(8));
            inner.RaiseEvent(null);
            Assert.Equal(2, changes);
            d.Decorated = null;
            inner.RaiseEvent(null);
            Assert.Equal(3, changes);
        }
    }

    public class FoundationGenericObjectTests
    {
        private sealed class Item
        {
            public string Name = "pump";
            public int Speed = 3;
        }

        /// <summary>
        /// Name has only a getter; Speed also has a setter, which receives the item as First and
        /// the new value as Second, and a value type. Any other name gives a null property.
        /// </summary>
        private static Functor<string, IProperty<Item, object>> Properties()
        {
            var name = new SimpleProperty<Item, object>();
            name.SetGetterFunction(i => i.Name);
            var speed = new SimpleProperty<Item, object>();
            speed.SetGetterFunction(i => i.Speed);
            speed.SetSetterFunction(p => { p.First.Speed = (int)p.Second; return true; });
            speed.SetValueTypeFunction(i => ITypeServicePoint.intType);
            return n => n == "Name" ? name : n == "Speed" ? speed : null;
        }

        [Fact]
        public void PropertyBasedGenericObject_ReadsAndSetsThroughItsProperties()
        {
            // The standard types are registered before the Speed property's type is compared with
            // intType.
            SimpleType.RegisterStandardTypes();
            var item = new Item();
            var gO = new PropertyBasedGenericObject<Item, object>(Properties(), item);
            int changes = 0;
            gO.Changed += (s, e) => changes++;

            Assert.Equal("pump", gO.GetPropertyValue("Name"));
            Assert.True(gO.GetPropertyIsSettable("Speed").IsTrue);
            Assert.True(gO.GetPropertyIsSettable("Name").IsFalse);
            Assert.Same(ITypeServicePoint.intType, gO.GetPropertyType("Speed"));
            // Speed is set through its property on the item itself, and that raises no Changed on
            // the generic object.
            Assert.True(gO.SetPropertyValue("Speed", 5));
            Assert.Equal(5, item.Speed);
            Assert.Equal(0, changes);

            // A property that can't be set, or none at all, keeps the value in the generic object.
            Assert.True(gO.SetPropertyValue("Name", "tagged"));
            // No property is named Type, so this value is kept in the generic object; each value
            // kept there raises Changed, which makes 2 while the item's Name stays pump.
            Assert.True(gO.SetPropertyValue("Type", "RootObjectNode"));
            Assert.Equal("tagged", gO.GetPropertyValue("Name"));
            Assert.Equal("RootObjectNode", gO.GetPropertyValue("Type"));
            Assert.Equal("pump", item.Name);
            Assert.Equal(2, changes);
            Assert.Null(gO.GetPropertyValue("Unknown"));
        }

        [Fact]
        public void PropertyBasedGenericObject_InvalidHasNoValues_AndChildrenComeFromTheFunctor()
        {
            bool valid = false;
            var gO = new PropertyBasedGenericObject<Item, object>(Properties(), new Item())
            {
                IsValidFunctor = i => valid,
                ChildrenFunctor = (o, name, args) => name == "Main" ? new object[] { "a", "b" } : null
            };
            // While IsValidFunctor returns false, GetPropertyValue gives null and Speed reads as
            // not settable, but GetPropertyValue1 still reads through the property.
            Assert.Null(gO.GetPropertyValue("Name"));
            Assert.Equal("pump", gO.GetPropertyValue1("Name"));
            Assert.True(gO.GetPropertyIsSettable("Speed").IsFalse);
            valid = true;
            Assert.Equal(3, gO.GetPropertyValue("Speed"));
            Assert.Equal(new object[] { "a", "b" }, gO.GetChildren("Main"));
            // ChildrenFunctor returns null for this name, and GetChildren gives an empty sequence
            // instead.
            Assert.Empty(gO.GetChildren("Unfold"));
        }

        [Fact]
        public void GenericObjectProperty_ReportsChangesOfReadObjectsUntilReset()
        {
            var objects = new List<IGenericObject>();
            // The list collects the generic objects read through this property, so their changes
            // can be reported; ResetEventKnowledge empties it.
            var prop = new GenericObjectProperty<IGenericObject, object>("Name", objects);
            var gO = new PropertyBasedGenericObject<Item, object>(Properties(), new Item());
            var other = new PropertyBasedGenericObject<Item, object>(Properties(), new Item());
            var raised = new List<PropertyChangedEventArgs<IGenericObject, object>>();
            prop.Changed += (s, e) => raised.Add(e);

            Assert.Equal("pump", prop.GetterFunction.Apply(gO));
            // The setter takes an (object, value) pair; Name has no setter, so valve is kept in
            // the generic object, whose Changed reaches the property because gO was read above.
            Assert.True(prop.SetterFunction.Apply(FTuple.Get((IGenericObject)gO, (object)"valve")));
            Assert.Equal("valve", prop.GetterFunction.Apply(gO));
            Assert.Single(raised);
            Assert.True(raised[0].Changed.Apply(gO));
            // The args' Changed function names the objects that changed: gO, and not the object
            // never touched.
            Assert.False(raised[0].Changed.Apply(other));

            prop.ResetEventKnowledge();
            Assert.Empty(objects);
            // After the reset gO is no longer known, so its event does not reach the property.
            gO.RaiseEvent();
            Assert.Single(raised);
        }

        [Fact]
        public void DecoratorProperty_FollowsTheDecoratedPropertyAndReportsTheSwap()
        {
            // Only a is created with a dictionary, so it can store the Caption; b cannot, which is
            // why setting it fails once b is decorated.
            var a = SimpleProperty<int, int>.CreateWithDictionary();
            a.SetGetterFunction(i => i + 1);
            a.SetAdditionalInformation("Caption", "A");
            var b = new SimpleProperty<int, int>();
            b.SetGetterFunction(i => i * 10);
            b.SetSetterFunction(p => true);
            var d = new DecoratorProperty<int, int>(a);
            int changes = 0;
            d.Changed += (s, e) => changes++;

            // a's getter gives 2 + 1 = 3, and with no setter it is not settable; after the swap b
            // gives 2 × 10 = 20 and is settable.
            Assert.Equal(3, d.GetterFunction.Apply(2));
            Assert.True(d.SettableFunction.Apply(2).IsFalse);
            Assert.Equal("A", d.AdditionalInformation("Caption"));
            a.RaiseEvent(null);
            Assert.Equal(1, changes);

            d.Decorated = b;
            Assert.Equal(2, changes);
            Assert.Equal(20, d.GetterFunction.Apply(2));
            Assert.True(d.SettableFunction.Apply(2).IsTrue);
            Assert.False(d.SetAdditionalInformation("Caption", "B"));
            // a is no longer decorated, so its event does not reach d.
            a.RaiseEvent(null);
            Assert.Equal(2, changes);
        }
    }

    public class FoundationTranslationAndHelpersTests
    {
        [Fact]
        public void SimpleTranslationType_ConvertsBothWaysAndKnowsItsHiddenValues()
        {
            var values = SimpleType.Create<int>();
            values.Values = new object[] { 1, 2 };
            values.IsValueFunctor = v => v is int && ((int)v == 1 || (int)v == 2);
            // 0 is passed as an extra value: it converts and counts as a value, but Values and
            // NumberOfValues list only 1 and 2.
            IType t = SimpleTranslationType.CreateLocalizationBased(values, "ChannelType", new object[] { 0 });

            // Spaces around the text are trimmed before it is converted.
            Assert.Equal(2, t.StringToValue(" 2 "));
            Assert.Equal("2", t.ValueToString(2));
            Assert.Equal(0, t.StringToValue("0"));
            Assert.True(t.IsValue(0));
            Assert.Equal(new object[] { 1, 2 }, t.Values);
            Assert.Equal(2, t.NumberOfValues);
            // A number outside the values throws exactly Exception; text that is not a number
            // throws some exception.
            Assert.Throws<Exception>(() => t.StringToValue("7"));
            Assert.ThrowsAny<Exception>(() => t.StringToValue("x"));
        }

        [Fact]
        public void SimpleTranslationType_FindsAValueByItsTranslation()
        {
            var values = SimpleType.Create<int>();
            values.Values = new object[] { 1, 2 };
            var t = new SimpleTranslationType(values, v => (int)v == 1 ? "Analog" : "Digital", null);
            // digital matches the translation Digital despite the different case and converts to
            // 2.
            Assert.Equal(2, t.StringToValue("digital"));
            Assert.Equal("Analog", t.ValueToString(1));
        }

        [Fact]
        public void ExtendedDictionaryBiDir_FindsAllKeysOfAValue()
        {
            var d = new ExtendedDictionaryBiDir<string, int>(null, null);
            d.Set("n1", 7);
            d.Set("n2", 7);
            d.Set("n3", 8);
            // Keys of one value come back in no set order, hence the sort.
            Assert.Equal(new[] { "n1", "n2" }, d.Reverse(7).OrderBy(k => k));
            // Set replaces n1's value, so n1 drops out of 7's keys and only n2 remains.
            d.Set("n1", 8);
            Assert.Equal(new[] { "n2" }, d.Reverse(7));
            Assert.True(d.Remove("n2"));
            Assert.Empty(d.Reverse(7));
            Assert.Equal(8, d.Apply("n1"));
            Assert.Throws<KeyNotFoundException>(() => d.Apply("n2"));
        }

        /// <summary>
        /// This sequence never ends, so any helper that read to the end would hang.
        /// </summary>
        private static IEnumerable<int> Endless()
        {
            for (int i = 0; ; i++) yield return i;
        }

        [Fact]
        public void CompareEnumerables_CountsAndIndexesWithoutReadingToTheEnd()
        {
            // Reading stops after three items for at least three, and after the fourth for at most
            // three.
            Assert.True(Endless().HasAtLeastCountValues(3));
            Assert.False(Endless().HasAtMostCountValues(3));
            Assert.True(new[] { 1, 2 }.HasAtMostCountValues(2));
            Assert.False(new[] { 1, 2 }.HasAtLeastCountValues(3));
            Assert.Equal(5, Endless().AccessIndex(5));
            // AccessIndex counts from 0; past the end it gives the type's default, or the fallback
            // when one is passed, as d is in the next line.
            Assert.Null(new[] { "a" }.AccessIndex(1));
            Assert.Equal("d", CompareEnumerables.AccessIndex(new[] { "a" }, 3, "d"));
            Assert.Equal(new[] { 0, 2, 4 }, CompareEnumerables.Map(Endless(), i => i * 2).Take(3));
        }
    }
}
