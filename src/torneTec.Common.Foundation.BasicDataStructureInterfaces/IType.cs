using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>
    /// A value type: which objects are its values, how they are written as strings and read back,
    /// how they compare, and whether they form an enumerated set or a range.
    /// </summary>
    public interface IType
    {
        /// <summary>Reads a value; throws when the string is no value of this type.</summary>
        object StringToValue(string s);

        string ValueToString(object v);

        bool IsValue(object v);

        /// <summary>1.0 for a value, 0.0 for none, values between for a value of lower rank.</summary>
        double RateIsValue(object v);

        /// <summary>Converts v in place to a value of this type; false when it can't.</summary>
        bool FromArbitraryValue(ref object v);

        bool FromArbitraryValue(ref object v, string staticEnv, string dynEnv);

        bool FromValueContainer(object container, out object v);

        /// <summary>The values, or null when they can't be enumerated.</summary>
        IEnumerable<object> Values { get; }

        /// <summary>The number of values, -1 when unknown.</summary>
        int NumberOfValues { get; }

        IEqualityComparer<object> EqualityComparer { get; }

        bool IsRangeType { get; }

        object RangeTypeLowerBound { get; }

        bool RangeTypeLowerBoundIncluded { get; }

        object RangeTypeUpperBound { get; }

        bool RangeTypeUpperBoundIncluded { get; }

        bool IsSetType { get; }

        IType SetTypeElementType { get; }

        /// <summary>The unit of the values (such as "mm"), or null.</summary>
        string Unit { get; }

        IEnumerable<IType> SuperTypes { get; }

        /// <summary>Writes a value for a reader in the static and dynamic environment.</summary>
        string ValueToString(object v, string staticEnv, string dynEnv);

        /// <summary>Whether a is smaller than b (values of a range type).</summary>
        bool IsSmaller(object a, object b);

        /// <summary>The default value of a kind (such as "Standard"); false when there is none.</summary>
        bool TryGetDefaultValue(string kind, out object v);

        /// <summary>The regular expression the string form of a value matches in an environment (such as "Edit"); null: any.</summary>
        System.Text.RegularExpressions.Regex GetStringRepresentationRegex(string kind, string env);

        /// <summary>Whether the values can be enumerated and are between min and max in number.</summary>
        bool HasInRangeNumberOfValues(int min, int max);

        /// <summary>Whether strings can be read as values.</summary>
        Bool3 SupportsStringToValue();

        /// <summary>Registers a functor that is called when the type is disposed.</summary>
        void RegisterDisposer(VoidFunctor disposer);

        /// <summary>A set of a set type holding the elements; false when it can't be made.</summary>
        bool SetTypeCreate(ref object set, IEnumerable<object> elements);

        IEnumerable<object> SetTypeElements(object set);

        bool SetTypeElementIsInSet(object set, object element);

        /// <summary>The set with the elements added (the set itself is not changed).</summary>
        object SetTypeAddElements(object set, IEnumerable<object> elements);

        /// <summary>The set without the elements (the set itself is not changed).</summary>
        object SetTypeRemoveElements(object set, IEnumerable<object> elements);

        event VoidFunctor<object, ITypeChangedEventArgs> Changed;
    }

    /// <summary>The values or the conversions of a type changed; raised as null when all may have.</summary>
    public class ITypeChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The registry of the ITypes by name and by .NET type, and the factory functors that the
    /// implementation publishes (see ITypeHelper.Initialize and SimpleType.RegisterStandardTypes).
    /// </summary>
    public static class ITypeServicePoint
    {
        private static readonly Dictionary<string, IType> s_TypesByName = new Dictionary<string, IType>();
        private static readonly Dictionary<Type, IType> s_TypesByType = new Dictionary<Type, IType>();

        public static IType boolType;
        public static IType intType;
        public static IType longType;
        public static IType floatType;
        public static IType doubleType;
        public static IType imageType;
        public static IType emptyType;
        public static IType unchangeableType;
        public static IType ITypeType;

        public static Functor<IType, IEnumerable<object>, Functor<object, bool>, IType> RestrictTypeFunctor;
        public static Functor<IType, IEnumerable<object>, Functor<object, double>, IType> RestrictTypeRatedFunctor;
        public static Functor<IType, object, bool, object, bool, IType> RestrictRangeTypeFunctor;
        public static Functor<IType, Functor<object, bool>, Functor<object, Pair<bool, object>>,
            Functor<object, Quadruple<object, bool, object, bool>>, Functor<object, object, object>,
            IEqualityComparer<object>, IType> RestrictIntervallTypeFunctor;
        public static object RoleBasedDispatcherGenerator;
        public static Functor<IType, FunctorO<object, string, bool>, IType> GetWithDefaultValuesFunctor;

        /// <summary>Registers a type under a name; a name given again gets the new type.</summary>
        public static void SetTypeForName(string name, IType type)
        {
            lock (s_TypesByName)
            {
                s_TypesByName[name] = type;
            }
        }

        /// <summary>The type registered under the name, or null.</summary>
        public static IType TypeForName(string name)
        {
            lock (s_TypesByName)
            {
                IType t;
                s_TypesByName.TryGetValue(name, out t);
                return t;
            }
        }

        public static void SetTypeForType(Type type, IType iType)
        {
            lock (s_TypesByType)
            {
                s_TypesByType[type] = iType;
            }
        }

        /// <summary>The type registered for a .NET type, or null.</summary>
        public static IType TypeForType(Type type)
        {
            lock (s_TypesByType)
            {
                IType t;
                s_TypesByType.TryGetValue(type, out t);
                return t;
            }
        }
    }
}
