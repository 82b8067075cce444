/*
 * Forwards every IType member to the wrapped type given at construction, so a subclass overrides
 * only the members it changes and inherits the rest. ValueToString is the exception: it stays
 * local unless ForwardValueToString is set. The setters of Values, NumberOfValues and SuperTypes
 * throw, because those lists belong to the wrapped type. Changed subscriptions are attached to the
 * wrapped type's event. IsSmaller falls back to each value's position in the wrapped type's Values
 * when IComparable cannot decide. DefineDefaultValuesType asks its functor first and passes only
 * unmatched strings to the wrapped type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.ITypeImpl
{
    /// <summary>
    /// An IType that hands every member to the type it decorates; subclasses change some of them.
    /// ValueToString goes to the decorated type only with ForwardValueToString, else it is the
    /// value's own ToString.
    /// </summary>
    public class DecoratorType : IType
    {
        public DecoratorType(IType decorated)
        {
            // A null argument throws here, so every forwarding member below can use Decorated
            // without a null check.
            Decorated = decorated ?? throw new ArgumentNullException(nameof(decorated));
        }

        public IType Decorated { get; }

        /// <summary>
        /// Defaults to false, which means ValueToString writes v.ToString();
        /// DefineDefaultValuesType turns it on in its constructor.
        /// </summary>
        public bool ForwardValueToString { get; set; }

        public virtual object StringToValue(string s) => Decorated.StringToValue(s);

        public virtual string ValueToString(object v)
        {
            if (ForwardValueToString) return Decorated.ValueToString(v);
            // A null value is written as the empty string, not as "null".
            return v == null ? string.Empty : v.ToString();
        }

        public virtual bool IsValue(object v) => Decorated.IsValue(v);

        public virtual double RateIsValue(object v) => Decorated.RateIsValue(v);

        public virtual bool FromArbitraryValue(ref object v) => Decorated.FromArbitraryValue(ref v);

        public virtual bool FromArbitraryValue(ref object v, string staticEnv, string dynEnv) => Decorated.FromArbitraryValue(ref v, staticEnv, dynEnv);

        public virtual bool FromValueContainer(object container, out object v) => Decorated.FromValueContainer(container, out v);

        public virtual IEnumerable<object> Values
        {
            get { return Decorated.Values; }
            // The decorator holds no value list of its own, so assigning one throws instead of
            // being silently ignored.
            set { throw new NotSupportedException("The values of a decorated type come from the type it decorates."); }
        }

        public virtual int NumberOfValues
        {
            get
            {
                var v = Values;
                // Counts this.Values, so a subclass that narrows Values gets a matching count;
                // only when Values is null does it ask the wrapped type, which may report its own
                // "not enumerable" count.
                return v == null ? Decorated.NumberOfValues : v.Count();
            }
            set { throw new NotSupportedException("The values of a decorated type come from the type it decorates."); }
        }

        public virtual IEqualityComparer<object> EqualityComparer => Decorated.EqualityComparer;

        /// <summary>
        /// The environment arguments are dropped, and the call goes through the virtual
        /// one-argument overload so that subclass overrides of it also apply here.
        /// </summary>
        public virtual string ValueToString(object v, string staticEnv, string dynEnv) => ValueToString(v);

        public virtual bool TryGetDefaultValue(string kind, out object v) => Decorated.TryGetDefaultValue(kind, out v);

        public virtual System.Text.RegularExpressions.Regex GetStringRepresentationRegex(string kind, string env) => Decorated.GetStringRepresentationRegex(kind, env);

        public virtual bool HasInRangeNumberOfValues(int min, int max)
        {
            // Uses the virtual NumberOfValues, so a wrapped type that reports -1 for "not
            // enumerable" fails any range whose min is 0 or more, e.g. (0, 10) gives false.
            int n = NumberOfValues;
            return n >= min && n <= max;
        }

        public virtual Bool3 SupportsStringToValue() => Decorated.SupportsStringToValue();

        public virtual void RegisterDisposer(VoidFunctor disposer) => Decorated.RegisterDisposer(disposer);

        public virtual bool SetTypeCreate(ref object set, IEnumerable<object> elements) => Decorated.SetTypeCreate(ref set, elements);

        public virtual IEnumerable<object> SetTypeElements(object set) => Decorated.SetTypeElements(set);

        public virtual bool SetTypeElementIsInSet(object set, object element) => Decorated.SetTypeElementIsInSet(set, element);

        public virtual object SetTypeAddElements(object set, IEnumerable<object> elements) => Decorated.SetTypeAddElements(set, elements);

        public virtual object SetTypeRemoveElements(object set, IEnumerable<object> elements) => Decorated.SetTypeRemoveElements(set, elements);

        public virtual bool IsRangeType => Decorated.IsRangeType;

        public virtual object RangeTypeLowerBound => Decorated.RangeTypeLowerBound;

        public virtual bool RangeTypeLowerBoundIncluded => Decorated.RangeTypeLowerBoundIncluded;

        public virtual object RangeTypeUpperBound => Decorated.RangeTypeUpperBound;

        public virtual bool RangeTypeUpperBoundIncluded => Decorated.RangeTypeUpperBoundIncluded;

        public virtual bool IsSetType => Decorated.IsSetType;

        public virtual IType SetTypeElementType => Decorated.SetTypeElementType;

        public virtual string Unit => Decorated.Unit;

        public virtual IEnumerable<IType> SuperTypes
        {
            get { return Decorated.SuperTypes; }
            set { throw new NotSupportedException("The super types of a decorated type come from the type it decorates."); }
        }

        public event VoidFunctor<object, ITypeChangedEventArgs> Changed
        {
            // Handlers are added to the wrapped type's event, so they run when that type raises
            // it, with whatever sender it passes; the decorator never raises Changed itself.
            add { Decorated.Changed += value; }
            remove { Decorated.Changed -= value; }
        }

        /// <summary>
        /// Compares two values: by IComparable where they are, else by their place in Values.
        /// </summary>
        public virtual bool IsSmaller(object a, object b)
        {
            // A null on either side is never smaller, and no exception is thrown.
            if (a == null || b == null) return false;
            var cA = a as IComparable;
            // Values of the same runtime type are compared directly, e.g. IsSmaller(3, 5) is true.
            if (cA != null && a.GetType() == b.GetType()) return cA.CompareTo(b) < 0;
            if (cA != null)
            {
                try
                {
                    // A different runtime type is converted to a's type first, e.g. a = 5 (int), b
                    // = 7L becomes 7 and gives true; if the conversion throws, the code falls
                    // through to the position lookup.
                    return cA.CompareTo(Convert.ChangeType(b, a.GetType(), System.Globalization.CultureInfo.InvariantCulture)) < 0;
                }
                catch (Exception)
                {
                }
            }
            // Reads the wrapped type's Values rather than this.Values, so an override of Values in
            // a subclass does not affect the order used here.
            var values = Decorated.Values;
            if (values == null) return false;
            int iA = -1, iB = -1, i = 0;
            foreach (var v in values)
            {
                // Only the first match of each value is kept, using this type's EqualityComparer;
                // e.g. with Values {x, y, z}, IsSmaller(x, z) finds iA = 0 and iB = 2.
                if (iA < 0 && EqualityComparer.Equals(v, a)) iA = i;
                if (iB < 0 && EqualityComparer.Equals(v, b)) iB = i;
                i++;
            }
            // A value that is not in Values gives false, in either direction.
            return iA >= 0 && iB >= 0 && iA < iB;
        }
    }

    /// <summary>
    /// A decorator whose strings may also name default values: the functor maps such a string
    /// to its value, any other string goes to the decorated type.
    /// </summary>
    public class DefineDefaultValuesType : DecoratorType
    {
        /// <summary>
        /// Called as functor(out value, string) and returns true when the string names a default
        /// value, in which case the out value is the result.
        /// </summary>
        private readonly FunctorO<object, string, bool> m_DefaultValueFunctor;

        public DefineDefaultValuesType(IType decorated, FunctorO<object, string, bool> defaultValueFunctor)
            : base(decorated)
        {
            m_DefaultValueFunctor = defaultValueFunctor;
            // Writing through the wrapped type keeps ValueToString consistent with the fallback
            // path of StringToValue, so ordinary values round-trip.
            ForwardValueToString = true;
        }

        public override object StringToValue(string s)
        {
            object v;
            // A null functor sends every string to the wrapped type; a functor that returns false
            // does the same for that one string.
            if (m_DefaultValueFunctor != null && m_DefaultValueFunctor(out v, s))
            {
                return v;
            }
            return base.StringToValue(s);
        }
    }

    /// <summary>
    /// The generator of role based dispatchers that ITypeHelper.Initialize publishes in the
    /// ITypeServicePoint; nothing in the product asks it for a dispatcher yet.
    /// </summary>
    public class RoleBasedDispatcherGenerator
    {
    }
}
