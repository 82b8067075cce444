/*
 * Tests for the foundation containers: a heap that hands out items smallest first, an
 * insertion-ordered set backed by a dictionary, a set that doubles as its boolean characteristic
 * function, a forest whose children come from a dictionary with a default function, and helpers
 * for linked lists whose tails can be shared. Each test builds its own instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using LinkedList = torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<int>;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationContainersTests
    {
        [Fact]
        public void Heap_GivesItemsSmallestFirst()
        {
            var heap = new Heap<int>();
            // The value 1 is added twice and comes out twice, so the heap keeps duplicates.
            heap.Add(new[] { 5, 1, 4, 2, 3, 1 });
            var taken = new List<int>();
            int t;
            // Get returns false when it hands out the last item, so the loop takes five items and
            // the sixth is added after it; a loop that stopped on an empty heap would instead end
            // with a seventh value.
            while (heap.Get(out t))
            {
                taken.Add(t);
            }
            taken.Add(t);
            Assert.Equal(new[] { 1, 1, 2, 3, 4, 5 }, taken);
            Assert.True(heap.IsEmpty);
        }

        [Fact]
        public void OrderedSet_KeepsInsertionOrderWithoutDuplicates()
        {
            var set = new OrderedSetDictionaryBased<string>(new[] { "a", "b", "c" });
            Assert.False(set.Add("b"));
            // From a, b, c: Insert at index 1 gives a, x, b, c, and InsertAfter c gives a, x, b,
            // c, y.
            Assert.True(set.Insert(1, "x"));
            Assert.True(set.InsertAfter("c", "y"));
            Assert.Equal(new[] { "a", "x", "b", "c", "y" }, set.ToArray());
            int index;
            // Remove reports the index b had (2); later items shift down, so y moves from 4 to 3
            // and index 4 is out of range for the four items left.
            Assert.True(set.Remove("b", out index));
            Assert.Equal(2, index);
            Assert.Equal(3, set.IndexOf("y"));
            Assert.Throws<ArgumentOutOfRangeException>(() => set.GetAt(4));
        }

        [Fact]
        public void OrderedSet_CountsARepeatedItemOnceInSetOperations()
        {
            var set = new OrderedSetDictionaryBased<string>(new[] { "a", "b" });
            // The argument counts as the set {a}, which lacks b; in SymmetricExceptWith, c is
            // added once, whereas counting it twice would add and then remove it.
            Assert.False(set.SetEquals(new[] { "a", "a" }));
            set.SymmetricExceptWith(new[] { "c", "c" });
            Assert.Equal(new[] { "a", "b", "c" }, set.ToArray());
        }

        [Fact]
        public void Set_IsItsCharacteristicFunctionAndRaisesChanged()
        {
            var set = new Set<int>();
            int changes = 0;
            set.Changed += (s, e) => changes++;
            // Changed is raised once for the batch Add and once for Remove; the Add of 2 that
            // changes nothing raises none, giving 2.
            Assert.True(set.Add(new[] { 1, 2 }));
            Assert.False(set.Add(2));
            Assert.True(set.Remove(1));
            Assert.Equal(2, changes);
            IFunction<int, bool> f = set;
            Assert.True(f.Apply(2));
            Assert.False(f.Apply(1));
            // Backward, true relates to the members; false gives null rather than the non-members.
            Assert.Equal(new[] { 2 }, ((IRelation<int, bool>)f).GetRelatedBackward(true));
            Assert.Null(((IRelation<int, bool>)f).GetRelatedBackward(false));
        }

        [Fact]
        public void FunctorBasedForest_IsBuiltAndWalked()
        {
            var children = new ExtendedDictionary<int, IList<int>>();
            // Nodes without an entry get an empty list from the default function; the check at the
            // end shows that reading node 2 did not store one.
            children.SetDefaultFunction(n => new List<int>());
            children[1] = new List<int> { 2, 3 };
            children[3] = new List<int> { 4 };
            IForest<int> forest = new FunctorBasedForest<int>(() => new[] { 1 }) { ChildNodesFunctor = children.Apply };

            var walked = new List<int>();
            var stack = new Stack<int>(forest.TopNodes);
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                walked.Add(n);
                // Children are pushed in reverse so they pop in their own order, which makes the
                // walk preorder: 1, 2, 3, 4.
                foreach (var c in forest.Children(n).Reverse())
                {
                    stack.Push(c);
                }
            }
            Assert.Equal(new[] { 1, 2, 3, 4 }, walked);
            Assert.False(children.ContainsKey(2));
        }

        [Fact]
        public void LinkedListHelper_RemovesWithoutChangingSharedTails()
        {
            var shared = new LinkedList(3, new LinkedList(2, new LinkedList(1, null)));
            var list = shared;
            // Afterwards shared still yields 3, 2, 1, so list's head cannot be the original node
            // holding 3; the nodes before the removed one are new, and the tail holding 1 can stay
            // shared.
            LinkedListHelper.RemoveFromThisList(ref list, v => v == 2, 1);
            Assert.Equal(new[] { 3, 1 }, LinkedListHelper.GetEnumerable(list));
            Assert.Equal(new[] { 3, 2, 1 }, LinkedListHelper.GetEnumerable(shared));
        }
    }
}
