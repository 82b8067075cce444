/*
 * Defines list and dictionary property values that take part in transactions, and an enumerator
 * that asks the kernel's transaction manager for read permission before each step. Each action
 * class records one change to one object's collection together with the collection and the values
 * it needs. Undo puts the collection back into its earlier state and Redo applies the change
 * again. Both go through the interfaces' Unchecked members rather than the normal IList or
 * IDictionary members. Each action's TriggerChangedEvent does nothing, because the accessor's
 * record raises one event for the whole change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelBase.Collections
{
    /// <summary>A list property value that takes part in transactions; the Unchecked members replay undo and redo.</summary>
    public interface ITransactionedList<T> : IList<T>
    {
        /// <summary>
        /// Replaces the entry at an existing index; the action classes call it to restore an old
        /// value or apply a new one.
        /// </summary>
        void SetUnchecked(int index, T entry);

        void InsertUnchecked(int index, T entry);

        void RemoveAtUnchecked(int index);

        /// <summary>
        /// Replaces the whole content with the given entries; undoing a clear uses it to restore
        /// the list.
        /// </summary>
        void SetUnchecked(IEnumerable<T> entries);

        void ClearUnchecked();
    }

    /// <summary>A dictionary property value that takes part in transactions; the Unchecked members replay undo and redo.</summary>
    public interface ITransactionedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Sets the value of a key whether or not it exists; it backs both kinds of set action
        /// below.
        /// </summary>
        void SetUnchecked(TKey key, TValue value);

        void RemoveUnchecked(TKey key);

        void AddUnchecked(TKey key, TValue value);

        void AddUnchecked(KeyValuePair<TKey, TValue> entry);

        /// <summary>
        /// Removes one key and value pair; it is the inverse of the pair overload of AddUnchecked.
        /// </summary>
        void RemoveUnchecked(KeyValuePair<TKey, TValue> entry);

        void ClearUnchecked();

        /// <summary>
        /// Replaces the whole content with the given pairs; undoing a clear uses it to restore the
        /// dictionary.
        /// </summary>
        void SetUnchecked(IEnumerable<KeyValuePair<TKey, TValue>> entries);
    }

    /// <summary>Enumerates a transactioned collection; each step needs read permission.</summary>
    public class TransactionedEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        /// Its transaction manager supplies the read check made on each step.
        /// </summary>
        private readonly DataKernel kernel;
        /// <summary>
        /// The wrapped enumerator; Current, Reset and Dispose pass straight through to it.
        /// </summary>
        private readonly IEnumerator<T> decorated;

        public TransactionedEnumerator(DataKernel kernel, IEnumerator<T> decorated)
        {
            this.kernel = kernel;
            this.decorated = decorated;
        }

        public T Current => decorated.Current;

        object IEnumerator.Current => decorated.Current;

        public bool MoveNext()
        {
            // The check runs before every step rather than once at the start, so each element read
            // during a long enumeration is covered by it.
            kernel.TransactionManager.EnsureReadPermission();
            return decorated.MoveNext();
        }

        public void Reset()
        {
            // Reset and Dispose make no permission check.
            decorated.Reset();
        }

        public void Dispose()
        {
            decorated.Dispose();
        }
    }

    /// <summary>Base of the actions on one object's collection: the part of a change that the accessor's record holds.</summary>
    [Serializable]
    public abstract class CollectionAction : ISerializableUndoRedoAction
    {
        /// <summary>
        /// The name and the entity are passed through unchanged to the Name and Entity properties.
        /// </summary>
        protected CollectionAction(string name, IObjectBase entity)
        {
            Name = name;
            Entity = entity;
        }

        public string Name { get; }

        public IObjectBase Entity { get; }

        public abstract void Undo();

        public abstract void Redo();

        /// <summary>The accessor's record raises the event for the whole change.</summary>
        public void TriggerChangedEvent()
        {
        }
    }

    /// <summary>
    /// One slot of a list changed its value. For example, index 2 changed from "a" to "b": Undo
    /// writes "a" back to index 2 and Redo writes "b".
    /// </summary>
    [Serializable]
    public class ListDataAccessorEntrySet<T> : CollectionAction
    {
        private readonly ITransactionedList<T> list;
        private readonly int index;
        private readonly T oldValue;
        private readonly T newValue;

        public ListDataAccessorEntrySet(string name, IObjectBase entity, ITransactionedList<T> list, int index, T oldValue, T newValue)
            : base(name, entity)
        {
            this.list = list;
            this.index = index;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// The index is used as stored, so the list must be in the state it had right after the
        /// change (for Redo, right before it).
        /// </summary>
        public override void Undo() => list.SetUnchecked(index, oldValue);

        public override void Redo() => list.SetUnchecked(index, newValue);
    }

    /// <summary>An entry inserted at index (inserted true) or removed from there.</summary>
    [Serializable]
    public class ListDataAccessorEntryInserted<T> : CollectionAction
    {
        private readonly ITransactionedList<T> list;
        private readonly int index;
        private readonly T item;
        private readonly bool inserted;

        public ListDataAccessorEntryInserted(string name, IObjectBase entity, ITransactionedList<T> list, int index, T item, bool inserted)
            : base(name, entity)
        {
            this.list = list;
            this.index = index;
            this.item = item;
            this.inserted = inserted;
        }

        /// <summary>
        /// The flag is inverted for Undo. With inserted true, Undo removes the entry at index and
        /// Redo inserts item there again. With inserted false (a removal), Undo puts item back at
        /// index and Redo removes it again.
        /// </summary>
        public override void Undo() => Do(!inserted);

        public override void Redo() => Do(inserted);

        private void Do(bool insert)
        {
            if (insert)
            {
                // The item goes back at the stored index, so the list must have the same length
                // and order as when the action was recorded.
                list.InsertUnchecked(index, item);
            }
            else
            {
                list.RemoveAtUnchecked(index);
            }
        }
    }

    /// <summary>
    /// A cleared list, with the entries it held before the clear.
    /// </summary>
    [Serializable]
    public class ListDataAccessorCleared<T> : CollectionAction
    {
        private readonly ITransactionedList<T> list;
        private readonly List<T> oldEntries;

        public ListDataAccessorCleared(string name, IObjectBase entity, ITransactionedList<T> list, IEnumerable<T> oldEntries)
            : base(name, entity)
        {
            this.list = list;
            // The entries are copied into a new list when the action is built, so later changes to
            // the source sequence do not alter what Undo restores.
            this.oldEntries = new List<T>(oldEntries);
        }

        /// <summary>
        /// Undo rebuilds the whole list in the recorded order through SetUnchecked, rather than
        /// inserting the entries one by one.
        /// </summary>
        public override void Undo() => list.SetUnchecked(oldEntries);

        public override void Redo() => list.ClearUnchecked();
    }

    /// <summary>The value of an existing key changed.</summary>
    [Serializable]
    public class DictionaryDataAccessorEntrySet<TKey, TValue> : CollectionAction
    {
        private readonly ITransactionedDictionary<TKey, TValue> dictionary;
        private readonly TKey key;
        private readonly TValue oldValue;
        private readonly TValue newValue;

        public DictionaryDataAccessorEntrySet(string name, IObjectBase entity, ITransactionedDictionary<TKey, TValue> dictionary, TKey key, TValue oldValue, TValue newValue)
            : base(name, entity)
        {
            this.dictionary = dictionary;
            this.key = key;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// The key existed before the change, so both directions only overwrite its value and never
        /// add or remove it.
        /// </summary>
        public override void Undo() => dictionary.SetUnchecked(key, oldValue);

        public override void Redo() => dictionary.SetUnchecked(key, newValue);
    }

    /// <summary>A new key was set through the indexer.</summary>
    [Serializable]
    public class DictionaryDataAccessorEntrySet1<TKey, TValue> : CollectionAction
    {
        private readonly ITransactionedDictionary<TKey, TValue> dictionary;
        private readonly TKey key;
        private readonly TValue value;

        public DictionaryDataAccessorEntrySet1(string name, IObjectBase entity, ITransactionedDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            : base(name, entity)
        {
            this.dictionary = dictionary;
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// The key did not exist before the set, so Undo removes it instead of restoring an old
        /// value.
        /// </summary>
        public override void Undo() => dictionary.RemoveUnchecked(key);

        public override void Redo() => dictionary.SetUnchecked(key, value);
    }

    /// <summary>An entry added (added true) or removed.</summary>
    [Serializable]
    public class DictionaryDataAccessorEntryAdd<TKey, TValue> : CollectionAction
    {
        private readonly ITransactionedDictionary<TKey, TValue> dictionary;
        private readonly TKey key;
        private readonly TValue value;
        private readonly bool added;

        public DictionaryDataAccessorEntryAdd(string name, IObjectBase entity, ITransactionedDictionary<TKey, TValue> dictionary, TKey key, TValue value, bool added)
            : base(name, entity)
        {
            this.dictionary = dictionary;
            this.key = key;
            this.value = value;
            this.added = added;
        }

        /// <summary>
        /// The flag is inverted for Undo, as in the list insert action: an add is undone by
        /// removing the key, and a removal is undone by adding the key with its stored value.
        /// </summary>
        public override void Undo() => Do(!added);

        public override void Redo() => Do(added);

        private void Do(bool add)
        {
            if (add)
            {
                dictionary.AddUnchecked(key, value);
            }
            else
            {
                // A removal uses only the key; the stored value is needed only for adding the
                // entry back.
                dictionary.RemoveUnchecked(key);
            }
        }
    }

    /// <summary>A key and value pair added (added true) or removed.</summary>
    [Serializable]
    public class DictionaryDataAccessorEntryAdd1<TKey, TValue> : CollectionAction
    {
        private readonly ITransactionedDictionary<TKey, TValue> dictionary;
        private readonly KeyValuePair<TKey, TValue> entry;
        private readonly bool added;

        public DictionaryDataAccessorEntryAdd1(string name, IObjectBase entity, ITransactionedDictionary<TKey, TValue> dictionary, KeyValuePair<TKey, TValue> entry, bool added)
            : base(name, entity)
        {
            this.dictionary = dictionary;
            this.entry = entry;
            this.added = added;
        }

        public override void Undo() => Do(!added);

        public override void Redo() => Do(added);

        /// <summary>
        /// Same inversion as the key-based action, but it works through the pair overloads, which
        /// pass the key and the value together.
        /// </summary>
        private void Do(bool add)
        {
            if (add)
            {
                dictionary.AddUnchecked(entry);
            }
            else
            {
                dictionary.RemoveUnchecked(entry);
            }
        }
    }

    /// <summary>
    /// A cleared dictionary, with the key and value pairs it held before the clear.
    /// </summary>
    [Serializable]
    public class DictionaryDataAccessorCleared<TKey, TValue> : CollectionAction
    {
        private readonly ITransactionedDictionary<TKey, TValue> dictionary;
        private readonly List<KeyValuePair<TKey, TValue>> oldEntries;

        public DictionaryDataAccessorCleared(string name, IObjectBase entity, ITransactionedDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> oldEntries)
            : base(name, entity)
        {
            this.dictionary = dictionary;
            // The pairs are copied when the action is built, so Undo restores the content as it
            // was at the clear.
            this.oldEntries = new List<KeyValuePair<TKey, TValue>>(oldEntries);
        }

        /// <summary>
        /// Undo restores all pairs at once through SetUnchecked; Redo clears the dictionary again.
        /// </summary>
        public override void Undo() => dictionary.SetUnchecked(oldEntries);

        public override void Redo() => dictionary.ClearUnchecked();
    }
}
