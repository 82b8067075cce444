using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>
    /// A relation between A and B, walked in both directions. PreSet and PostSet are the sides
    /// as far as they are known (null: not enumerable); a null result of a walk means the same.
    /// </summary>
    public interface IRelation<A, B>
    {
        IEnumerable<A> PreSet { get; }

        IEnumerable<B> PostSet { get; }

        Bool3 IsIn(A a, B b);

        IEnumerable<B> GetRelatedForward(A a);

        IEnumerable<A> GetRelatedBackward(B b);
    }

    /// <summary>A function from T to R: the relation that relates each t to Apply(t) alone.</summary>
    public interface IFunction<T, R> : IRelation<T, R>
    {
        R Apply(T t);
    }

    /// <summary>What changed in a property: the objects whose value or meta data changed.</summary>
    public abstract class PropertyChangedEventArgs<O, V> : EventArgs
    {
        /// <summary>Changed(o) is true when the value of o may have changed; null: all may have.</summary>
        public abstract IFunction<O, bool> Changed { get; }

        public abstract IFunction<O, bool> MetaDataChanged { get; }
    }

    /// <summary>A property of objects of type O with values of type V.</summary>
    public interface IProperty<O, V>
    {
        IFunction<O, V> GetterFunction { get; }

        /// <summary>Sets the value of an object; false when it was not set.</summary>
        IFunction<Pair<O, V>, bool> SetterFunction { get; }

        IFunction<O, Bool3> SettableFunction { get; }

        IFunction<O, IType> ValueTypeFunction { get; }

        /// <summary>Information of one object under a name (such as "IsCurrentlySignificantProperty"); null: none.</summary>
        IFunction<Pair<O, string>, object> IndividualAdditionalInformationFunction { get; }

        event VoidFunctor<object, PropertyChangedEventArgs<O, V>> Changed;
    }

    /// <summary>What changed in a forest: its top nodes and the children of which nodes.</summary>
    public abstract class ForestChangedEventArgs<T> : EventArgs
    {
        public abstract bool TopNodesChanged { get; }

        /// <summary>ChildrenChanged(n) is true when the children of n may have changed; null: all may have.</summary>
        public abstract IFunction<T, bool> ChildrenChanged { get; }

        public abstract IFunction<T, bool> MetaDataChanged { get; }
    }

    /// <summary>A forest: top nodes and the children of each node.</summary>
    public interface IForest<T>
    {
        IEnumerable<T> TopNodes { get; }

        IEnumerable<T> Children(T t);

        event VoidFunctor<object, ForestChangedEventArgs<T>> Changed;
    }

    /// <summary>
    /// A forest whose children depend on the whole path: Children(path) gives the children of
    /// the path's first node (the path runs from a node up to its top node); the empty path
    /// gives the top nodes.
    /// </summary>
    public interface ISeqForest<T>
    {
        IEnumerable<T> Children(IEnumerable<T> path);

        /// <summary>Whether the path has no children.</summary>
        bool IsLeaf(IEnumerable<T> path);

        event VoidFunctor<ISeqForest<T>, SeqForestChangedEventArgs<T>> Changed;
    }

    /// <summary>What changed in a path forest; raised as null when all may have changed.</summary>
    public abstract class SeqForestChangedEventArgs<T> : EventArgs
    {
        /// <summary>ChildrenChanged(path) is true when the children of the path may have changed; null: all may have.</summary>
        public abstract IFunction<IEnumerable<T>, bool> ChildrenChanged { get; }
    }

    /// <summary>A forest whose nodes carry marks of type M (such as the category of a property).</summary>
    public interface IMarkedForest<T, M> : IForest<T>
    {
        /// <summary>The marks of a node.</summary>
        IEnumerable<M> Marks(T t);
    }

    /// <summary>A forest whose nodes lie on levels.</summary>
    public interface ILevelledForest<T> : IForest<T>
    {
    }

    public interface IReadSet<T> : IEnumerable<T>
    {
        int Count { get; }

        bool IsIn(T t);

        /// <summary>The members, as a plain enumeration.</summary>
        IEnumerable<T> Set { get; }

        event VoidFunctor<IReadSet<T>, ReadSetChangedEventArgs<T>> Changed;
    }

    /// <summary>A read set changed; raised as null when its members may have changed in any way.</summary>
    public class ReadSetChangedEventArgs<T> : EventArgs
    {
    }

    public interface IChangeSet<T> : IReadSet<T>
    {
        bool Add(T t);

        bool Remove(T t);

        void Clear();

        /// <summary>
        /// Holds the Changed event back until the matching EndTransaction; a transaction may
        /// be nested, and the outermost end raises Changed once when something changed.
        /// </summary>
        /// <param name="readOnly">The caller only reads in it; the events are held back all the same.</param>
        void BeginTransaction(bool readOnly = false);

        void EndTransaction();
    }

    /// <summary>A set that keeps its items in the order they were put in.</summary>
    public interface IOrderedSet<T> : ISet<T>
    {
        int IndexOf(T item);

        T GetAt(int index);

        void AddRange(IEnumerable<T> items);

        bool Insert(int index, T item);

        void InsertRange(int index, IEnumerable<T> items);

        bool InsertBefore(T item, T newValue);

        bool InsertAfter(T item, T newValue);

        void InsertRangeBefore(T item, IEnumerable<T> items);

        void InsertRangeAfter(T item, IEnumerable<T> items);

        bool Remove(T item, out int index);

        void RemoveRange(int index, int count);
    }
}
