/*
 * Properties are built from other properties, functions and forests: stored values, plain
 * functions, values mapped by a functor, and properties seen through a function. Also built here
 * are path properties and values cached or inherited bottom-up over a forest. Each result
 * subscribes to its sources through its ChangedWrapper's connect and disconnect functors, and
 * re-raises their changes. Where a result cannot tell which objects were affected, it raises null,
 * meaning everything. The caching kinds clear their whole cache before raising, so that listeners
 * reading again get fresh values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>A property that keeps its values itself; PreSet lists the objects with a value.</summary>
    public class SimpleProperty2<O, V> : PropertyBase<O, V>
    {
        /// <summary>
        /// Keyed with the default comparer of O.
        /// </summary>
        readonly Dictionary<O, V> m_Values = new Dictionary<O, V>();

        /// <summary>A property that stores the values set; setting null (default) removes a value.</summary>
        public static SimpleProperty2<O, V> CreateSimpleStorage()
        {
            var p = new SimpleProperty2<O, V>();
            // A null object or one without an entry reads as default(V). PreSetFunctor hands out a
            // copy of the keys, so later sets do not alter a returned list.
            p.GetterFunction = new SimpleFunction<O, V>(o => { V v; return o != null && p.m_Values.TryGetValue(o, out v) ? v : default(V); }) { PreSetFunctor = () => p.m_Values.Keys.ToList() };
            p.SetterFunction = new SimpleFunction<Pair<O, V>, bool>(pair =>
            {
                // Default values are never stored. For example, with V = int, setting 0 removes
                // the entry, and it still reads as 0.
                if (EqualityComparer<V>.Default.Equals(pair.Second, default(V)))
                {
                    p.m_Values.Remove(pair.First);
                }
                else
                {
                    p.m_Values[pair.First] = pair.Second;
                }
                // Only objects equal to the one set are marked as changed. The event is raised on
                // every set, even when the value stays the same.
                var eA = new SimplePropertyChangedEventArgs<O, V>();
                eA.SetChanged(new SimpleFunction<O, bool>(o => EqualityComparer<O>.Default.Equals(o, pair.First)));
                p.RaiseEvent(eA);
                // Every set reports success.
                return true;
            });
            return p;
        }
    }

    /// <summary>A read-only property whose values come from a function.</summary>
    public static class PropertyCreator
    {
        public static IProperty<O, V> GenericProperty<O, V>(IFunction<O, V> f)
        {
            // No setter is given, so the inherited SettableFunction yields False and the value
            // type is the one registered for V.
            var p = new SimpleProperty<O, V>();
            p.SetGetterFunction(f);
            return p;
        }

        public static IProperty<O, V> GenericProperty<O, V>(Functor<O, V> f)
        {
            return GenericProperty(new SimpleFunction<O, V>(f));
        }
    }

    /// <summary>The values of a property mapped by a functor: value(o) = f(p(o)); read-only; its changes are the property's.</summary>
    public static class ConcatPropertyFunction<O, V, W>
    {
        public static IProperty<O, W> Create(Functor<V, W> f, IProperty<O, V> p)
        {
            var r = new SimpleProperty<O, W>();
            // The source getter is read at each call, so a getter later assigned to p is followed.
            // PreSet is taken from p once, here.
            r.SetGetterFunction(new SimpleFunction<O, W>(o => f(p.GetterFunction.Apply(o)), p.GetterFunction.PreSet));
            // A mapped value can change only where the source value changed, so the same
            // changed-object functions are passed on.
            VoidFunctor<object, PropertyChangedEventArgs<O, V>> h = (s, eA) => r.RaiseEvent(Convert<O, V, W>(eA));
            // No setter is set, so the result is read-only.
            r.ChangedWrapper.SetConnectFunctors(c => p.Changed += h, c => p.Changed -= h);
            return r;
        }

        internal static PropertyChangedEventArgs<X, Y> Convert<X, U, Y>(PropertyChangedEventArgs<X, U> eA)
        {
            // Null stays null, keeping the meaning that all values may have changed.
            if (eA == null)
            {
                return null;
            }
            var r = new SimplePropertyChangedEventArgs<X, Y>();
            r.SetChanged(eA.Changed);
            r.SetMetaDataChanged(eA.MetaDataChanged);
            return r;
        }
    }

    /// <summary>A property of A through a function to O: value(a) = p(f(a)); setting sets p at f(a); any change of p may change all.</summary>
    public class ConcatFunctionProperty<A, O, V> : PropertyBase<A, V>
    {
        readonly IProperty<O, V> m_Property;
        readonly IFunction<A, O> m_Function;
        /// <summary>
        /// Kept in a field so that the disconnect functor removes the same delegate instance that
        /// connect added.
        /// </summary>
        readonly VoidFunctor<object, PropertyChangedEventArgs<O, V>> m_Handler;

        public ConcatFunctionProperty(IProperty<O, V> property, IFunction<A, O> function)
        {
            m_Property = property;
            m_Function = function;
            // The counted references taken here are released in Dispose.
            IncrementRefCounter(property);
            IncrementRefCounter(function);
            // Both the property's getter and the function are looked up at each call, so
            // replacements on the property are followed.
            GetterFunction = new SimpleFunction<A, V>(a => property.GetterFunction.Apply(function.Apply(a)));
            // The setter is created only when the property has one at construction. Otherwise the
            // result is read-only through the base's settable default.
            if (property.SetterFunction != null)
            {
                SetterFunction = new SimpleFunction<Pair<A, V>, bool>(p => property.SetterFunction.Apply(new Pair<O, V>(function.Apply(p.First), p.Second)));
            }
            if (property.ValueTypeFunction != null)
            {
                ValueTypeFunction = new SimpleFunction<A, IType>(a => property.ValueTypeFunction.Apply(function.Apply(a)));
            }
            // The change arguments name objects of type O. Finding the objects of type A that map
            // to them would need the function's inverse, so every value is reported as possibly
            // changed.
            m_Handler = (s, eA) => RaiseEvent(null);
            ChangedWrapper.SetConnectFunctors(c => property.Changed += m_Handler, c => property.Changed -= m_Handler);
        }

        /// <summary>
        /// Only reading is forwarded; SetAdditionalInformation keeps the base behaviour and returns
        /// false.
        /// </summary>
        public override object AdditionalInformation(string name)
        {
            var a = m_Property as IAdditionalInformation;
            return a == null ? null : a.AdditionalInformation(name);
        }

        public override void Dispose()
        {
            // The counts are released before the base dispose, in the same order they were taken.
            DecrementRefCounter(m_Property);
            DecrementRefCounter(m_Function);
            base.Dispose();
        }
    }

    /// <summary>Properties of paths (a node first, then its ancestors) made from properties of nodes.</summary>
    public static class SeqProperty
    {
        /// <summary>The value of a path is the value of its first node.</summary>
        public static IProperty<IEnumerable<T>, V> CreateFromSimpleProperty<T, V>(IProperty<T, V> p)
        {
            if (p == null)
            {
                // A missing node property gives no path property.
                return null;
            }
            var r = new SimpleProperty<IEnumerable<T>, V>();
            // Only the first node is read; the ancestors that follow it do not affect the value.
            r.SetGetterFunction(new SimpleFunction<IEnumerable<T>, V>(path => p.GetterFunction.Apply(path.First())));
            if (p.SetterFunction != null)
            {
                r.SetSetterFunction(new SimpleFunction<Pair<IEnumerable<T>, V>, bool>(x => p.SetterFunction.Apply(new Pair<T, V>(x.First.First(), x.Second))));
            }
            VoidFunctor<object, PropertyChangedEventArgs<T, V>> h = (s, eA) =>
            {
                // Null arguments and a null Changed function both mean that everything changed,
                // and are passed on as null.
                if (eA == null || eA.Changed == null)
                {
                    r.RaiseEvent(null);
                    return;
                }
                var c = new SimplePropertyChangedEventArgs<IEnumerable<T>, V>();
                // A path is changed when its first node is; for the path [c, b, a], that is when c
                // changed.
                c.SetChanged(new SimpleFunction<IEnumerable<T>, bool>(path => eA.Changed.Apply(path.First())));
                r.RaiseEvent(c);
            };
            r.ChangedWrapper.SetConnectFunctors(c => p.Changed += h, c => p.Changed -= h);
            return r;
        }

        /// <summary>
        /// True for a path whose own value is not False, or one of whose ancestor paths (the path
        /// without its first nodes) has the value True; a change of p may change all paths.
        /// </summary>
        public static IProperty<IEnumerable<T>, bool> CreateHasTruePredecessor<T>(IProperty<IEnumerable<T>, Bool3> p)
        {
            if (p == null)
            {
                return null;
            }
            var r = new SimpleProperty<IEnumerable<T>, bool>();
            r.SetGetterFunction(new SimpleFunction<IEnumerable<T>, bool>(path =>
            {
                // The path is copied once because it is enumerated again for each ancestor path.
                var list = path.ToList();
                // The path's own Unknown counts like True, since only a definite False goes on to
                // the ancestors.
                if (!p.GetterFunction.Apply(list).IsFalse)
                {
                    return true;
                }
                // Skipping i nodes gives the ancestor paths from the nearest upward. For [c, b, a]
                // it checks [b, a], then [a]; these must be definitely True.
                for (int i = 1; i < list.Count; i++)
                {
                    if (p.GetterFunction.Apply(list.Skip(i).ToList()).IsTrue)
                    {
                        return true;
                    }
                }
                return false;
            }));
            // A change at one path can alter the result for every longer path that contains it, so
            // everything is reported.
            VoidFunctor<object, PropertyChangedEventArgs<IEnumerable<T>, Bool3>> h = (s, eA) => r.RaiseEvent(null);
            r.ChangedWrapper.SetConnectFunctors(c => p.Changed += h, c => p.Changed -= h);
            return r;
        }
    }

    /// <summary>
    /// A property computed bottom-up over a forest: value(t) = next(t, valueFunction), where
    /// valueFunction gives the (cached) values of other nodes, such as the children; a node met
    /// again while its value is computed gets the default value. The cache is dropped when the
    /// base property or the forest changes.
    /// </summary>
    public class CacheProperty<T, V> : PropertyBase<T, V>
    {
        readonly Dictionary<T, V> m_Cache;
        /// <summary>
        /// This is used only by CreateInheritProperty, to notice a node that is met again while its
        /// own value is still being computed.
        /// </summary>
        readonly HashSet<T> m_InProgress;

        CacheProperty(IEqualityComparer<T> comparer)
        {
            // Both collections share the comparer, or the default comparer of T when none is
            // given.
            m_Cache = new Dictionary<T, V>(comparer ?? EqualityComparer<T>.Default);
            m_InProgress = new HashSet<T>(comparer ?? EqualityComparer<T>.Default);
        }

        /// <summary>
        /// A property that keeps the values the decorated property gives until that property
        /// changes; setting, settable and the value type are the decorated property's.
        /// </summary>
        public CacheProperty(IProperty<T, V> decorated, IEqualityComparer<T> comparer = null)
            : this(comparer)
        {
            GetterFunction = new SimpleFunction<T, V>(t =>
            {
                V v;
                // A miss asks the decorated getter, read at that moment, and stores the result.
                // Default values are cached too.
                if (!m_Cache.TryGetValue(t, out v))
                {
                    v = decorated.GetterFunction.Apply(t);
                    m_Cache[t] = v;
                }
                return v;
            });
            SetterFunction = new SimpleFunction<Pair<T, V>, bool>(p =>
            {
                // The entry is dropped whatever the setter returns, so the next read fetches the
                // decorated value again.
                bool set = decorated.SetterFunction.Apply(p);
                m_Cache.Remove(p.First);
                return set;
            });
            // These two are copied once. Functions later assigned to the decorated property for
            // them are not followed, unlike its getter.
            SettableFunction = decorated.SettableFunction;
            ValueTypeFunction = decorated.ValueTypeFunction;
            // Any change clears the whole cache and raises null; the decorated property's
            // arguments are not passed on.
            VoidFunctor<object, PropertyChangedEventArgs<T, V>> h = (s, eA) => Invalidate();
            ChangedWrapper.SetConnectFunctors(c => decorated.Changed += h, c => decorated.Changed -= h);
        }

        public static IProperty<T, V> CreateInheritProperty<B>(IForest<T> forest, IProperty<T, B> baseProperty,
            Functor<T, V> defaultValue, Functor<T, IFunction<T, V>, V> next, IEqualityComparer<T> comparer)
        {
            var r = new CacheProperty<T, V>(comparer);
            // Declared first so the lambda can pass itself to next as the way to reach other
            // nodes' values.
            IFunction<T, V> valueFunction = null;
            valueFunction = new SimpleFunction<T, V>(t =>
            {
                V v;
                if (r.m_Cache.TryGetValue(t, out v))
                {
                    return v;
                }
                // Add fails when t is already being computed, that is, on a cycle. The default
                // value is returned and not cached. For a cycle a–b: computing a asks b, and b
                // gets defaultValue(a).
                if (!r.m_InProgress.Add(t))
                {
                    return defaultValue(t);
                }
                try
                {
                    // The try/finally releases t from the in-progress set even when next throws. A
                    // value is cached only after it is computed successfully.
                    v = next(t, valueFunction);
                }
                finally
                {
                    r.m_InProgress.Remove(t);
                }
                r.m_Cache[t] = v;
                return v;
            });
            r.GetterFunction = valueFunction;
            // The base property's values are not read here; it and the forest are only listened
            // to, and either one's change clears the cache.
            VoidFunctor<object, PropertyChangedEventArgs<T, B>> h = (s, eA) => r.Invalidate();
            VoidFunctor<object, ForestChangedEventArgs<T>> hF = (s, eA) => r.Invalidate();
            r.ChangedWrapper.SetConnectFunctors(
                c => { baseProperty.Changed += h; forest.Changed += hF; },
                c => { baseProperty.Changed -= h; forest.Changed -= hF; });
            return r;
        }

        void Invalidate()
        {
            // The cache is cleared before raising, so listeners that read in their handler see
            // recomputed values.
            m_Cache.Clear();
            RaiseEvent(null);
        }

        public override void ResetEventKnowledge()
        {
            // Clears without raising Changed.
            m_Cache.Clear();
        }
    }

    /// <summary>
    /// A property inherited up a forest: a node whose base value is relevant has its own value;
    /// any other starts from its own value, and each child whose passed-up value differs from the
    /// value so far changes it to NewInheritedFunctor(node, value so far, passed-up value) (the
    /// passed-up value itself when that functor is not set).
    /// </summary>
    public class InheritProperty<T, V, R> : PropertyBase<T, R>
    {
        readonly IProperty<T, V> m_Base;
        readonly IForest<T> m_Forest;
        readonly Dictionary<T, R> m_Cache;
        readonly HashSet<T> m_InProgress;
        readonly VoidFunctor<object, PropertyChangedEventArgs<T, V>> m_Handler;
        readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_ForestHandler;

        /// <summary>
        /// NewInheritedFunctor is not set here, so it stays null until assigned and differing
        /// children then replace the value outright.
        /// </summary>
        public InheritProperty(IProperty<T, V> baseProperty, Functor<T, V, bool> isRelevant, IForest<T> forest,
            Functor<T, V, R> ownValue, Functor<T, R, R> passedUp, IEqualityComparer<T> comparer)
        {
            m_Base = baseProperty;
            m_Forest = forest;
            m_Cache = new Dictionary<T, R>(comparer ?? EqualityComparer<T>.Default);
            m_InProgress = new HashSet<T>(comparer ?? EqualityComparer<T>.Default);
            IsRelevantFunctor = isRelevant;
            OwnValueFunctor = ownValue;
            PassedUpFunctor = passedUp;
            IncrementRefCounter(baseProperty);
            // Only a getter is given, so the property is read-only.
            GetterFunction = new SimpleFunction<T, R>(Compute);
            m_Handler = (s, eA) => Invalidate();
            m_ForestHandler = (s, eA) => Invalidate();
            ChangedWrapper.SetConnectFunctors(
                c => { m_Base.Changed += m_Handler; m_Forest.Changed += m_ForestHandler; },
                c => { m_Base.Changed -= m_Handler; m_Forest.Changed -= m_ForestHandler; });
        }

        public Functor<T, V, bool> IsRelevantFunctor { get; set; }
        public Functor<T, V, R> OwnValueFunctor { get; set; }
        public Functor<T, R, R> PassedUpFunctor { get; set; }
        public Functor<T, R, R, R> NewInheritedFunctor { get; set; }

        R Compute(T t)
        {
            R r;
            if (m_Cache.TryGetValue(t, out r))
            {
                return r;
            }
            V v = m_Base.GetterFunction.Apply(t);
            r = OwnValueFunctor(t, v);
            // A relevant node never looks at its children. The Add is attempted only for nodes
            // that are not relevant. When t is already in progress, it gets just its own value,
            // which is cached until the outer call overwrites it.
            if (!IsRelevantFunctor(t, v) && m_InProgress.Add(t))
            {
                try
                {
                    foreach (T child in m_Forest.Children(t))
                    {
                        // Each child's passed-up value is compared with the running value, not the
                        // own value. With own 0, children passing up 2, 2, 3 and no
                        // NewInheritedFunctor, the result is 2, stays 2, then becomes 3. The last
                        // differing child wins.
                        R up = PassedUpFunctor(child, Compute(child));
                        if (!EqualityComparer<R>.Default.Equals(up, r))
                        {
                            r = NewInheritedFunctor != null ? NewInheritedFunctor(t, r, up) : up;
                        }
                    }
                }
                finally
                {
                    m_InProgress.Remove(t);
                }
            }
            // Relevant and irrelevant results alike are cached until the next invalidation.
            m_Cache[t] = r;
            return r;
        }

        void Invalidate()
        {
            m_Cache.Clear();
            RaiseEvent(null);
        }

        public override void ResetEventKnowledge()
        {
            m_Cache.Clear();
        }

        public override void Dispose()
        {
            // Only the base property was counted, so only it is released; the forest was not.
            DecrementRefCounter(m_Base);
            base.Dispose();
        }
    }

    /// <summary>As InheritProperty, for the paths of a path forest: the children of a path are its child paths.</summary>
    public class InheritSeqProperty<T, V, R> : PropertyBase<IEnumerable<T>, R>
    {
        readonly IProperty<IEnumerable<T>, V> m_Base;
        readonly ISeqForest<T> m_Forest;
        readonly VoidFunctor<object, PropertyChangedEventArgs<IEnumerable<T>, V>> m_Handler;
        readonly VoidFunctor<ISeqForest<T>, SeqForestChangedEventArgs<T>> m_ForestHandler;
        /// <summary>
        /// Keyed by a string built from the path's nodes, because lists have no value equality as
        /// dictionary keys.
        /// </summary>
        readonly Dictionary<string, R> m_Cache = new Dictionary<string, R>();

        public InheritSeqProperty(IProperty<IEnumerable<T>, V> baseProperty, Functor<IEnumerable<T>, V, bool> isRelevant, ISeqForest<T> forest,
            Functor<IEnumerable<T>, V, R> ownValue, Functor<IEnumerable<T>, R, R> passedUp)
        {
            m_Base = baseProperty;
            m_Forest = forest;
            IsRelevantFunctor = isRelevant;
            OwnValueFunctor = ownValue;
            PassedUpFunctor = passedUp;
            IncrementRefCounter(baseProperty);
            // The path is copied so it can be enumerated several times and extended; every outside
            // call starts at depth 0.
            GetterFunction = new SimpleFunction<IEnumerable<T>, R>(path => Compute(path.ToList(), 0));
            m_Handler = (s, eA) => Invalidate();
            m_ForestHandler = (s, eA) => Invalidate();
            ChangedWrapper.SetConnectFunctors(
                c => { m_Base.Changed += m_Handler; m_Forest.Changed += m_ForestHandler; },
                c => { m_Base.Changed -= m_Handler; m_Forest.Changed -= m_ForestHandler; });
        }

        public Functor<IEnumerable<T>, V, bool> IsRelevantFunctor { get; set; }
        public Functor<IEnumerable<T>, V, R> OwnValueFunctor { get; set; }
        public Functor<IEnumerable<T>, R, R> PassedUpFunctor { get; set; }
        public Functor<IEnumerable<T>, R, R, R> NewInheritedFunctor { get; set; }

        /// <summary>Paths are cached by the identities of their nodes; the depth ends cyclic forests.</summary>
        R Compute(List<T> path, int depth)
        {
            // RuntimeHelpers.GetHashCode gives the identity hash code and ignores Equals
            // overrides, and null nodes count as 0. Nodes with identity hashes 17 and 42 give the
            // key "17/42".
            string key = string.Join("/", path.Select(x => x == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(x)));
            R r;
            if (m_Cache.TryGetValue(key, out r))
            {
                return r;
            }
            V v = m_Base.GetterFunction.Apply(path);
            r = OwnValueFunctor(path, v);
            // At depth 256 the children are no longer visited and the own value is kept, which
            // ends the recursion in a cyclic forest.
            if (!IsRelevantFunctor(path, v) && depth < 256)
            {
                foreach (T child in m_Forest.Children(path))
                {
                    // A child path is the child followed by the parent's path, so the nearest node
                    // stays first.
                    var childPath = new List<T>(path.Count + 1) { child };
                    childPath.AddRange(path);
                    R up = PassedUpFunctor(childPath, Compute(childPath, depth + 1));
                    if (!EqualityComparer<R>.Default.Equals(up, r))
                    {
                        // This works as in InheritProperty, with paths in place of nodes.
                        r = NewInheritedFunctor != null ? NewInheritedFunctor(path, r, up) : up;
                    }
                }
            }
            m_Cache[key] = r;
            return r;
        }

        void Invalidate()
        {
            m_Cache.Clear();
            RaiseEvent(null);
        }

        public override void ResetEventKnowledge()
        {
            m_Cache.Clear();
        }

        public override void Dispose()
        {
            // Only the base property was counted, so only it is released; the forest was not.
            DecrementRefCounter(m_Base);
            base.Dispose();
        }
    }
}
