/*
 * Builds an IType from optional functors, where each functor set replaces one behavior and the
 * default falls back to the .NET type given at construction. Without a type, every object is a
 * value and strings pass through unchanged. Values and their count can be set explicitly, or they
 * are derived for bool and enums. RegisterStandardTypes creates one instance per standard type and
 * publishes it in ITypeServicePoint under a name and, where there is one, a .NET type. Changed
 * subscriptions are kept in ChangedWrapper and raised through RaiseEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.ITypeImpl
{
    /// <summary>
    /// An IType made of functors. Without a functor it works on the .NET type given to it:
    /// strings are read and written invariantly (enums by name), and its values are the
    /// instances of that type (and null, where the type holds null).
    /// </summary>
    public class SimpleType : IType
    {
        /// <summary>
        /// Holds the Changed subscribers; RaiseEvent passes this instance as the sender.
        /// </summary>
        public EventWrapper<object, ITypeChangedEventArgs> ChangedWrapper;

        private readonly Type m_Type;
        /// <summary>
        /// SetEqualityComparer replaces it, mapping null to the default comparer, so it is never
        /// null.
        /// </summary>
        private IEqualityComparer<object> m_EqualityComparer = EqualityComparer<object>.Default;
        private IEnumerable<object> m_Values;
        /// <summary>
        /// -1 means no explicit count, and NumberOfValues then counts Values.
        /// </summary>
        private int m_NumberOfValues = -1;
        private IEnumerable<IType> m_SuperTypes = new IType[0];

        /// <summary>
        /// Leaves the type null: IsValue accepts everything and StringToValue returns the string
        /// itself.
        /// </summary>
        public SimpleType()
        {
        }

        public SimpleType(Type type)
        {
            m_Type = type;
        }

        /// <summary>
        /// Create&lt;int&gt;() is the same as new SimpleType(typeof(int)).
        /// </summary>
        public static SimpleType Create<T>()
        {
            return new SimpleType(typeof(T));
        }

        public Functor<string, object> StringToValueFunctor { get; set; }

        public Functor<object, string> ValueToStringFunctor { get; set; }

        public Functor<object, bool> IsValueFunctor { get; set; }

        /// <summary>
        /// The result's First tells success and its Second is the converted value; a null result
        /// counts as failure.
        /// </summary>
        public Functor<object, Pair<bool, object>> FromArbitraryValueFunctor { get; set; }

        public Functor<IEnumerable<object>> ValuesFunctor { get; set; }

        public event VoidFunctor<object, ITypeChangedEventArgs> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        /// <summary>Tells the listeners of Changed that the values or conversions changed.</summary>
        public void RaiseEvent(ITypeChangedEventArgs eA)
        {
            ChangedWrapper.RaiseEvent(this, eA);
        }

        public void SetEqualityComparer(IEqualityComparer<object> eC)
        {
            m_EqualityComparer = eC ?? EqualityComparer<object>.Default;
        }

        /// <summary>
        /// Any failure, including one inside StringToValueFunctor, is rethrown as one exception
        /// with the input string in its message.
        /// </summary>
        public virtual object StringToValue(string s)
        {
            try
            {
                if (StringToValueFunctor != null)
                {
                    return StringToValueFunctor(s);
                }
                // Strings need no conversion for string, object or untyped types.
                if (m_Type == null || m_Type == typeof(string) || m_Type == typeof(object))
                {
                    return s;
                }
                // A Nullable<T> type is parsed as T.
                var t = Nullable.GetUnderlyingType(m_Type) ?? m_Type;
                // For a type that ITypeHelper.IsNullable accepts, null or "" reads as null, e.g.
                // "" for int? gives null; for plain int, "" reaches ChangeType and fails.
                if (string.IsNullOrEmpty(s) && ITypeHelper.IsNullable(m_Type))
                {
                    return null;
                }
                if (t.IsEnum)
                {
                    // Enums are parsed by name, ignoring case and surrounding spaces.
                    return Enum.Parse(t, s.Trim(), true);
                }
                // Uses the invariant culture, so "1.5" reads as 1.5 for double on any machine.
                return Convert.ChangeType(s.Trim(), t, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("String cannot be converted to value of IType: " + s, e);
            }
        }

        public virtual string ValueToString(object v)
        {
            if (ValueToStringFunctor != null)
            {
                return ValueToStringFunctor(v);
            }
            // Written with the invariant culture, e.g. 1.5 becomes "1.5"; null becomes the empty
            // string.
            return v == null ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public virtual bool IsValue(object v)
        {
            if (IsValueFunctor != null)
            {
                return IsValueFunctor(v);
            }
            // An untyped SimpleType accepts every object, null included.
            if (m_Type == null)
            {
                return true;
            }
            // Subclass instances count as values; null counts only when ITypeHelper.IsNullable
            // holds for the type.
            return v == null ? ITypeHelper.IsNullable(m_Type) : m_Type.IsInstanceOfType(v);
        }

        public virtual double RateIsValue(object v)
        {
            // The rating is binary: 1.0 for a value and 0.0 otherwise.
            return IsValue(v) ? 1.0 : 0.0;
        }

        public virtual bool FromArbitraryValue(ref object v)
        {
            // When set, the functor replaces the whole conversion, including the IsValue shortcut
            // below.
            if (FromArbitraryValueFunctor != null)
            {
                var r = FromArbitraryValueFunctor(v);
                if (r == null || !r.First) return false;
                v = r.Second;
                return true;
            }
            if (IsValue(v)) return true;
            // A null that is not already a value, or any object for an untyped type, cannot be
            // converted.
            if (m_Type == null || v == null) return false;
            try
            {
                // Strings go through StringToValue, and other objects go through ChangeType to the
                // underlying type, e.g. 3L for int gives 3; a failure such as overflow lands in
                // the catch and returns false.
                var c = v is string ? StringToValue((string)v)
                    : Convert.ChangeType(v, Nullable.GetUnderlyingType(m_Type) ?? m_Type, CultureInfo.InvariantCulture);
                // The result is checked again, so a conversion that yields a non-value leaves v
                // unchanged.
                if (!IsValue(c)) return false;
                v = c;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The environment arguments play no part in the conversion.
        /// </summary>
        public virtual bool FromArbitraryValue(ref object v, string staticEnv, string dynEnv)
        {
            return FromArbitraryValue(ref v);
        }

        /// <summary>
        /// The container itself is taken as the value, and the result tells whether it is one.
        /// </summary>
        public virtual bool FromValueContainer(object container, out object v)
        {
            v = container;
            return IsValue(v);
        }

        public virtual IEnumerable<object> Values
        {
            get
            {
                // Precedence: the functor, then an assigned list, then false/true for bool, then
                // enum members; null means the values cannot be enumerated.
                if (ValuesFunctor != null) return ValuesFunctor();
                if (m_Values != null) return m_Values;
                var t = m_Type == null ? null : Nullable.GetUnderlyingType(m_Type) ?? m_Type;
                if (t == typeof(bool)) return new object[] { false, true };
                if (t != null && t.IsEnum) return Enum.GetValues(t).Cast<object>();
                return null;
            }
            set { m_Values = value; }
        }

        public virtual int NumberOfValues
        {
            get
            {
                // An explicit count wins even when it disagrees with Values.
                if (m_NumberOfValues >= 0) return m_NumberOfValues;
                var v = Values;
                return v == null ? -1 : v.Count();
            }
            set { m_NumberOfValues = value; }
        }

        public virtual IEqualityComparer<object> EqualityComparer => m_EqualityComparer;

        public virtual string ValueToString(object v, string staticEnv, string dynEnv) => ValueToString(v);

        /// <summary>Compares comparable values (b converted to the type of a first).</summary>
        public virtual bool IsSmaller(object a, object b)
        {
            // Unlike the decorator's version, values that cannot be compared throw instead of
            // returning false.
            var c = a as IComparable;
            if (c == null || b == null)
            {
                throw new ArgumentException("The values can't be compared: " + a + ", " + b);
            }
            if (b.GetType() != a.GetType())
            {
                // b is converted to a's runtime type first; a failed conversion, e.g. "x" against
                // an int, throws out of this method.
                b = Convert.ChangeType(b, a.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            }
            return c.CompareTo(b) < 0;
        }

        /// <summary>Default values by kind; a value type without one gives its zero value when that is a value.</summary>
        public Functor<string, object> DefaultValueFunctor { get; set; }

        public virtual bool TryGetDefaultValue(string kind, out object v)
        {
            // Without a functor, a value type gives its default instance, e.g. 0 for int or false
            // for bool; int? gives null here, and a reference type also gives null, so both return
            // false.
            v = DefaultValueFunctor != null ? DefaultValueFunctor(kind) : (m_Type != null && m_Type.IsValueType ? Activator.CreateInstance(m_Type) : null);
            return v != null && IsValue(v);
        }

        /// <summary>The pattern the string form of a value matches; null: any.</summary>
        public System.Text.RegularExpressions.Regex StringRepresentationRegex { get; set; }

        /// <summary>
        /// The kind and env arguments are ignored: one pattern serves every kind and environment.
        /// </summary>
        public virtual System.Text.RegularExpressions.Regex GetStringRepresentationRegex(string kind, string env) => StringRepresentationRegex;

        public virtual bool HasInRangeNumberOfValues(int min, int max)
        {
            // A count of -1, meaning not enumerable, fails every range whose min is 0 or more.
            int n = NumberOfValues;
            return n >= min && n <= max;
        }

        public virtual Bool3 SupportsStringToValue()
        {
            // Decimal is listed on its own because it is not a primitive type in .NET, whereas it
            // is supported by Convert.ChangeType.
            return new Bool3(StringToValueFunctor != null || (m_Type != null && (m_Type == typeof(string) || m_Type.IsPrimitive || m_Type.IsEnum || m_Type == typeof(decimal))));
        }

        private readonly List<VoidFunctor> m_Disposers = new List<VoidFunctor>();

        public virtual void RegisterDisposer(VoidFunctor disposer)
        {
            // Each registration is called once, including duplicates.
            m_Disposers.Add(disposer);
        }

        /// <summary>Calls the registered disposers once.</summary>
        public void Dispose()
        {
            // The list is copied and cleared before any disposer runs, so a second Dispose calls
            // nothing, and a disposer registered during the calls waits for the next Dispose.
            var d = m_Disposers.ToArray();
            m_Disposers.Clear();
            foreach (var f in d)
            {
                f();
            }
        }

        /// <summary>
        /// A plain SimpleType is never a set type, so creation reports failure and leaves set
        /// untouched.
        /// </summary>
        public virtual bool SetTypeCreate(ref object set, IEnumerable<object> elements) => false;

        /// <summary>
        /// The other set operations throw rather than returning a neutral result.
        /// </summary>
        public virtual IEnumerable<object> SetTypeElements(object set) { throw new NotSupportedException(this + " is no set type"); }

        public virtual bool SetTypeElementIsInSet(object set, object element) { throw new NotSupportedException(this + " is no set type"); }

        public virtual object SetTypeAddElements(object set, IEnumerable<object> elements) { throw new NotSupportedException(this + " is no set type"); }

        public virtual object SetTypeRemoveElements(object set, IEnumerable<object> elements) { throw new NotSupportedException(this + " is no set type"); }

        public virtual bool IsRangeType => false;

        public virtual object RangeTypeLowerBound => null;

        public virtual bool RangeTypeLowerBoundIncluded => false;

        public virtual object RangeTypeUpperBound => null;

        public virtual bool RangeTypeUpperBoundIncluded => false;

        public virtual bool IsSetType => false;

        public virtual IType SetTypeElementType => null;

        public string Unit { get; set; }

        public virtual IEnumerable<IType> SuperTypes
        {
            get { return m_SuperTypes; }
            // Null is stored as an empty array, so readers never see null.
            set { m_SuperTypes = value ?? new IType[0]; }
        }

        public override string ToString()
        {
            return "SimpleType(" + (m_Type == null ? "object" : m_Type.Name) + ")";
        }

        /// <summary>
        /// Registers the standard types by name and by .NET type and sets the service point's
        /// fields; a second call changes nothing.
        /// </summary>
        public static void RegisterStandardTypes()
        {
            // Registration runs under a lock, and a non-null intType marks it as done.
            lock (typeof(ITypeServicePoint))
            {
                if (ITypeServicePoint.intType != null)
                {
                    return;
                }
                ITypeServicePoint.boolType = Register("bool", typeof(bool));
                ITypeServicePoint.intType = Register("int", typeof(int));
                ITypeServicePoint.longType = Register("long", typeof(long));
                ITypeServicePoint.floatType = Register("float", typeof(float));
                ITypeServicePoint.doubleType = Register("double", typeof(double));
                Register("string", typeof(string));
                // These are registered under their CLR names, e.g. "UInt32" and "Decimal", unlike
                // the lowercase names above.
                foreach (var t in new[] { typeof(uint), typeof(ulong), typeof(short), typeof(ushort), typeof(byte), typeof(sbyte), typeof(decimal) })
                {
                    Register(t.Name, t);
                }
                ITypeServicePoint.imageType = Register("image", typeof(System.Drawing.Image));
                ITypeServicePoint.ITypeType = Register("IType", typeof(IType));
                // Null is the only value of this type, and its Values list is empty, so its count
                // is 0; it has no .NET type, so it is registered by name only.
                ITypeServicePoint.emptyType = Register("empty", null, new SimpleType { IsValueFunctor = v => v == null, Values = new object[0] });
                // An untyped SimpleType, so every object is one of its values.
                ITypeServicePoint.unchangeableType = Register("unchangeable", null, new SimpleType());
            }
        }

        /// <summary>
        /// Registers under the name and, if a .NET type is given, under that type as well; a t
        /// passed in is registered instead of a new SimpleType(type).
        /// </summary>
        private static IType Register(string name, Type type, SimpleType t = null)
        {
            t = t ?? new SimpleType(type);
            ITypeServicePoint.SetTypeForName(name, t);
            if (type != null)
            {
                ITypeServicePoint.SetTypeForType(type, t);
            }
            return t;
        }
    }
}
