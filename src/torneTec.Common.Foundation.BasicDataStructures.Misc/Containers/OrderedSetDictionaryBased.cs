/*
 * Keeps a set of unique items in a chosen order by pairing a dictionary from each item to its node
 * with a doubly linked chain of those nodes running from head to tail. The dictionary answers
 * membership and finds the node for an item, while the chain alone holds the order, so positions
 * are found by walking links. Every mutating method updates both the map and the links, then
 * increments version. Enumerators compare version against the value they captured to detect
 * changes. The set operations at the end are built from Add, AddRange, Remove and map lookups,
 * using the same equality comparer as the map.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

#endregion

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
   public class OrderedSetDictionaryBased<T> : IOrderedSet<T>
   {
      #region Private Fields

      private const string IndexTooBig    = "Index exceeds collection size."; 
      private const string IndexTooSmall  = "Index must not be less than zero.";
      private const string NotAMember     = "Item is not a collection member.";
      /// <summary>
      /// Maps each member to its node; Count is read from here, so the map and the chain must
      /// always hold exactly the same items.
      /// </summary>
      private readonly IDictionary<T, Item> map;
      // version counter to find changes during enumeration
      private int version;
      /// <summary>
      /// Ends of the chain: both are null when the set is empty, head has no Predecessor and tail
      /// has no Successor.
      /// </summary>
      private Item head;
      private Item tail;


      #endregion

      #region Types

      private sealed class Item
      {
         public Item(T payload)
         {
            Payload = payload;
         }

         public T Payload { get; }

         public Item Predecessor { get; set; }
         public Item Successor { get; set; }

         /// <summary>
         /// Counts predecessors back to head, so the cost grows with position; a third node has two
         /// predecessors and reports 2.
         /// </summary>
         public int Index
         {
            get
            {
               var index = 0;
               for(Item pre = Predecessor; pre != null; pre = pre.Predecessor) {
                  index++;
               }
               return index;
            }
         }
      }

      #endregion

      #region Constructor

      public OrderedSetDictionaryBased(IEqualityComparer<T> comparer = null)
      {
         if(comparer == null) {
            comparer = EqualityComparer<T>.Default;
         }

         // The comparer given here defines membership, and the Comparer property below reuses it
         // so that the set operations agree with the map.
         map = new Dictionary<T, Item>(comparer);
      }


      public OrderedSetDictionaryBased(IEnumerable<T> collection, IEqualityComparer<T> comparer = null) : this(comparer)
      {
         if(collection == null) {
            throw new ArgumentException("collection");
         }

         AddRange(collection);
      }


      #endregion

      #region ICollection<T> Members

      public int Count
      {
         get { return map.Count; }
      }


      public bool IsReadOnly
      {
         get;
      }


      public int IndexOf(T item)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         Item node;

         // Checking head first skips the lookup entirely on an empty set.
         if(head != null && map.TryGetValue(item, out node)) {
            return node.Index;
         }

         return -1;
      }


      public T GetAt(int index)
      {
         AssertValidIndex(index);

         return FromIndex(index).Payload;
      }


      public bool Contains(T item)
      {
         return item != null && map.ContainsKey(item);
      }


      public void CopyTo(T[] array, int arrayIndex)
      {
         // The space check happens before any write; items are then copied in chain order.
         if(array.Length - arrayIndex < Count) {
            throw new ArgumentException("The number of elements in the source is " +
                                        "greater than the available space from array index to the end " +
                                        "of the destination array.");
         }

         foreach(T item in this) {
            array[arrayIndex++] = item;
         }
      }


      public bool Add(T item)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(map.ContainsKey(item)) {
            return false;
         }

         var node = new Item(item);

         // The first node becomes both head and tail; otherwise the node is appended after the
         // current tail.
         if(head == null) {
            head = node;
         }
         else {
            node.Predecessor = tail;
            tail.Successor = node;
         }

         tail = node;
         // The map entry is added once the links are set, and the version bump makes live
         // enumerators throw on their next step.
         map.Add(item, node);

         version++;
         return true;
      }


      public void AddRange(IEnumerable<T> items)
      {
         if(items == null) {
            throw new ArgumentNullException("items");
         }

         // Builds a detached chain of only the new items and registers them in the map, so all
         // that remains is splicing it onto the tail.
         CreateListAndAddToMap(items, out Item first, out Item last);

         if(first == null) { // items is empty
            return;
         }

         // On an empty set the detached chain becomes the whole list.
         if(head == null) {
            // This is the first element to add
            head = first;
            tail = last;
         }
         else {
            tail.Successor = first;
            first.Predecessor = tail;
            tail = last;
         }

         version++;
      }


      void ICollection<T>.Add(T item)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         Add(item);
      }


      #endregion

      #region IOrderedSet<T> Members

      public bool Insert(int index, T item)
      {
         // Appending through Add also covers index 0 on an empty set, since Count is then 0.
         if(index == Count) {
            return Add(item);
         }

         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(map.ContainsKey(item)) {
            return false;
         }

         var node = new Item(item);

         if(index == 0) {
            if(head == null) {
               head = node;
               tail = node;
            }
            else {
               AssertValidIndex(index);
               // If index == 0 we should add a new node as head!
               node.Successor = head;
               head.Predecessor = node;
               head = node;
            }
         }
         else {
            AssertValidIndex(index);
            // Insert a new node in the middle of the list
            Item next = FromIndex(index);
            Item previous = next.Predecessor;
            node.Predecessor = previous;
            node.Successor = next;
            next.Predecessor = node;
            previous.Successor = node;
         }

         map.Add(item, node);
         version++;
         return true;
      }


      public void InsertRange(int index, IEnumerable<T> items)
      {
         // index may equal Count, which means append, but must not exceed it.
         if(index > map.Count) throw new ArgumentOutOfRangeException(IndexTooBig);
         if(index < 0) throw new ArgumentOutOfRangeException(IndexTooSmall);
         if(items == null) throw new ArgumentNullException("items");

         if(index == map.Count) {
            AddRange(items);
            return;
         }

         // Here before holds the node at index and after holds its predecessor, so the call at the
         // end passes after as InsertList's left neighbour.
         Item before = head != null ? FromIndex(index) : null;
         Item after = before?.Predecessor;

         CreateListAndAddToMap(items, out Item first, out Item last);

         // Also reached when every item was already a member, in which case version stays
         // unchanged.
         if(first == null) { // items is empty
            return; // do nothing
         }

         InsertList(after, before, first, last);
      }


      public bool InsertBefore(T item, T newValue)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         // This check runs before item's membership is checked, so a duplicate newValue returns
         // false even when item is not a member.
         if(map.ContainsKey(newValue)) {
            return false;
         }

         if(!map.TryGetValue(item, out Item node)) {
            throw new ArgumentException(NotAMember);
         }

         // Predecessor is null when node is head; InsertList then makes the new node the head.
         Insert(node.Predecessor, node, newValue);

         return true;
      }

      public void InsertRangeBefore(T item, IEnumerable<T> items)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(items == null) {
            throw new ArgumentNullException("items");
         }

         if(!map.TryGetValue(item, out Item node)) {
            throw new ArgumentException(NotAMember);
         }

         CreateListAndAddToMap(items, out Item first, out Item last);

         // first is null when items is empty or all its items were already members.
         if(first != null) {
            InsertList(node.Predecessor, node, first, last);
         }
      }


      public void InsertRangeAfter(T item, IEnumerable<T> items)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(items == null) {
            throw new ArgumentNullException("items");
         }

         if(!map.TryGetValue(item, out Item node)) {
            throw new ArgumentException(NotAMember);
         }

         CreateListAndAddToMap(items, out Item first, out Item last);

         if(first != null) {
            // Successor is null when node is tail; InsertList then moves tail to the new last
            // node.
            InsertList(node, node.Successor, first, last);
         }
      }


      public bool InsertAfter(T item, T newValue)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(newValue == null) {
            throw new ArgumentNullException("newValue");
         }

         if(map.ContainsKey(newValue)) {
            return false;
         }

         if(!map.TryGetValue(item, out Item node)) {
            throw new ArgumentException(NotAMember);
         }

         Insert(node, node.Successor, newValue);

         return true;
      }


      /// <summary>
      /// Registers the node in the map first, then passes it to InsertList as both first and last
      /// of a one-node chain.
      /// </summary>
      private void Insert(Item before, Item after, T item)
      {
         var node = new Item(item);

         map.Add(item, node);
         InsertList(before, after, node, node);
      }


      /// <summary>
      /// Splices first..last between two neighbours; a null neighbour means the splice sits at that
      /// end, so head or tail moves instead. The map is not touched, so callers must already have
      /// registered the nodes.
      /// </summary>
      private void InsertList(Item before, Item after, Item first, Item last)
      {
         #region before -> nF -> nL -> after

         if(after != null) {
            last.Successor = after;
            after.Predecessor = last;
         } else {
            tail = last;
         }

         if(before != null) {
            first.Predecessor = before;
            before.Successor = first;
         } else {
            head = first;
         }

         #endregion

         version++;
      }


      public bool Remove(T item)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         // Fetches the node and drops its map entry in one step; false means item was not a
         // member.
         if(!RemoveAndGet(map, item, out Item node)) {
            return false;
         }

         // Joins the neighbours to each other; at either end, head or tail moves past the node.
         if(node.Predecessor != null) {
            node.Predecessor.Successor = node.Successor;
         }
         else {
            head = node.Successor;
         }

         if(node.Successor != null) {
            node.Successor.Predecessor = node.Predecessor;
         }
         else {
            tail = node.Predecessor;
         }

         version++;
         return true;
      }


      public bool Remove(T item, out int index)
      {
         if(item == null) {
            throw new ArgumentNullException("item");
         }

         if(!RemoveAndGet(map, item, out Item node)) {
            index = -1;
            return false;
         }

         // Read before unlinking, because Index walks the Predecessor links that are about to
         // change.
         index = node.Index;

         if(node.Predecessor != null) {
            node.Predecessor.Successor = node.Successor;
         }
         else {
            head = node.Successor;
         }

         if(node.Successor != null) {
            node.Successor.Predecessor = node.Predecessor;
         }
         else {
            tail = node.Predecessor;
         }

         version++;
         return true;
      }


      public void RemoveRange(int index, int count)
      {
         // index must name an existing item, count must be at least 1, and index + count must not
         // pass Count.
         AssertValidIndex(index);

         if(count < 1) {
            throw new ArgumentOutOfRangeException("count", "Count must be greater than zero.");
         }

         if(count + index > Count) {
            throw new ArgumentOutOfRangeException("count", "Removing range will exceed collection size.");
         }

         // For [a,b,c,d] with index 1 and count 2: this is b, previous is a, and the loop drops b
         // and c and stops on d, which is then linked to a.
         Item firstToRemove = FromIndex(index);
         Item previous = firstToRemove.Predecessor; // take the predecessor as it will become obsolete

         for(var i = 0; i < count; i++) {
            map.Remove(firstToRemove.Payload);
            firstToRemove = firstToRemove.Successor;
         }

         // Fix the pointers
         if(previous == null) {
            head = firstToRemove;
         }
         else {
            previous.Successor = firstToRemove;
         }

         // A null here means the range ran to the end, so previous becomes the new tail.
         if(firstToRemove == null) {
            tail = previous;
         }
         else {
            firstToRemove.Predecessor = previous;
         }

         version++;
      }


      public void Clear()
      {
         map.Clear();
         head = null;
         tail = null;

         version++;
      }


      /// <summary>
      /// Each new item enters the map at once, so repeats inside items are skipped as well; for
      /// [x,y,x] with x already a member, the chain holds only y.
      /// </summary>
      private void CreateListAndAddToMap(IEnumerable<T> items, out Item first, out Item last)
      {
         first = null;
         last = null;

         foreach(T item in items) {
            if(map.ContainsKey(item)) {
               continue;
            }

            var node = new Item(item);

            if(first == null) {
               first = node;
               last = first;
            }
            else {
               last.Successor = node;
               node.Predecessor = last;
               last = node;
            }

            map.Add(item, node);
         }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// The upper bound excludes Count itself, so callers that accept an append handle index ==
      /// Count before calling this.
      /// </summary>
      private void AssertValidIndex(int index)
      {
         if(index >= map.Count) {
            throw new ArgumentOutOfRangeException(IndexTooBig);
         }

         if(index < 0) {
            throw new ArgumentOutOfRangeException(IndexTooSmall);
         }
      }

      /// <summary>
      /// Captures version at creation; MoveNext and Reset both compare it, so any change to the set
      /// after creation makes the next call throw.
      /// </summary>
      private struct Enumerator : IEnumerator<T>
      {
         private const string ChangedWhileReading = "Collection changed during enumeration";
         private readonly OrderedSetDictionaryBased<T> collection;
         // version counter to find changes during enumeration
         private readonly int version;
         private Item current;
         private bool reset;

         internal Enumerator(OrderedSetDictionaryBased<T> collection) : this()
         {
            reset = true;
            this.collection = collection;
            this.version = collection.version;
            current = null;
         }

         public void Dispose()
         {
            // Not necessary
         }

         #region IEnumerator<T> Members

         public bool MoveNext()
         {
            AssertCollectionWasNotChanged();

            // The first call after creation or Reset starts at head and returns false on an empty
            // set.
            if(reset) {
               reset = false;
               current = collection.head;
               return current != null;
            }

            if(current?.Successor == null) {
               return false;
            }

            current = current.Successor;
            return true;
         }


         /// <summary>
         /// Yields default(T) before the first MoveNext.
         /// </summary>
         public T Current => current != null ? current.Payload : default(T);

         #endregion

         #region IEnumerator Members

         object System.Collections.IEnumerator.Current => Current;

         void System.Collections.IEnumerator.Reset()
         {
            AssertCollectionWasNotChanged();

            current = null;
            reset = true;
         }

         private void AssertCollectionWasNotChanged()
         {
            if(version != collection.version) {
               throw new InvalidOperationException(ChangedWhileReading);
            }
         }

         #endregion
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Walks from whichever end is nearer; with Count 10 and index 7 it starts at tail (i = 9)
      /// and steps back twice, stopping when i reaches 7.
      /// </summary>
      private Item FromIndex(int index)
      {
         // We assume that the index is within range

         if(index < Count / 2)
         {
            var i = 0;
            Item result = head;
            while(i++ < index) {
               result = result.Successor;
            }

            return result;
         }
         else
         {
            var i = Count - 1 ;
            Item result = tail;
            while(i-- > index) {
               result = result.Predecessor;
            }

            return result;
         }
      }

      /// <summary>
      /// Returns true only when the key was found and removed; value is default when it is absent.
      /// </summary>
      private static bool RemoveAndGet<TKey, TValue>(IDictionary<TKey, TValue> source, TKey item, out TValue value)
      {
         return source.TryGetValue(item, out value) && source.Remove(item);
      }

      /// <summary>
      /// The cast holds because the constructor always creates a Dictionary; hash sets and Distinct
      /// built with this comparer match the set's equality.
      /// </summary>
      private IEqualityComparer<T> Comparer => ((Dictionary<T, Item>)map).Comparer;

      public IEnumerator<T> GetEnumerator()
      {
         return new Enumerator(this);
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      public void UnionWith(IEnumerable<T> other)
      {
         AddRange(other);
      }

      public void IntersectWith(IEnumerable<T> other)
      {
         // Victims are collected first, because Remove bumps version and would make the running
         // foreach enumerator throw.
         var otherAsHashSet = new HashSet<T>(other, Comparer);
         var deleted = new List<T>();

         foreach(T item in this) {
            if(!otherAsHashSet.Contains(item)) {
               deleted.Add(item);
            }
         }

         foreach(T item in deleted) {
            Remove(item);
         }
      }


      /// <summary>
      /// Items in other that are not members are ignored, since Remove simply returns false for
      /// them.
      /// </summary>
      public void ExceptWith(IEnumerable<T> other)
      {
         foreach(T item in other) {
            Remove(item);
         }
      }

      public void SymmetricExceptWith(IEnumerable<T> other)
      {
         // An item that occurs more than once in the collection is toggled only once.
         foreach(T item in other.Distinct(Comparer)) {
            // When Remove returns false the item was absent, so Add appends it at the tail; {a,b}
            // with [b,c] becomes {a,c}.
            if(!Remove(item)) {
               Add(item);
            }
         }
      }

      public bool IsSubsetOf(IEnumerable<T> other)
      {
         var otherAsHashSet = new HashSet<T>(other, Comparer);
         // Every member must appear in other; an empty set is a subset of anything.
         return map.Keys.All(otherAsHashSet.Contains);
      }

      public bool IsSupersetOf(IEnumerable<T> other)
      {
         // Duplicates in other do no harm, and an empty other returns true.
         return other.All(map.ContainsKey);
      }

      public bool IsProperSupersetOf(IEnumerable<T> other)
      {
         // count counts the distinct elements of other. All also stops at the first element that
         // is not a member, but that case returns false anyway.
         var count = 0;

         return other.Distinct(Comparer).All(x =>
                          {
                             ++count;
                             return map.ContainsKey(x);
                          }) && Count > count;
      }

      public bool IsProperSubsetOf(IEnumerable<T> other)
      {
         // The hash set collapses duplicates, so its Count is the number of distinct items; {a}
         // against [a,a,b] gives 2 > 1, so the result is true.
         var otherAsHashSet = new HashSet<T>(other, Comparer);

         return map.Keys.All(otherAsHashSet.Contains) && otherAsHashSet.Count > map.Keys.Count;
      }

      public bool Overlaps(IEnumerable<T> other)
      {
         // Stops at the first item of other that is a member.
         return other.Any(map.ContainsKey);
      }


      public bool SetEquals(IEnumerable<T> other)
      {
         var count = 0;

         // As with IsProperSupersetOf, duplicates in other are counted once. So a set
         // {a, b} compared with {a, a} returns false here.
         return other.Distinct(Comparer).All(x => {
                             ++count;
                             return map.ContainsKey(x);
                          }) && Count == count;
      }

      #endregion
   }

}
