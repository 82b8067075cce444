/*
 * Builds IType decorators that narrow a base type: by an explicit value list or a predicate or
 * rating functor, by a min/max range, by interval values assembled from two bounds, or by a rating
 * spread over several types. Initialize registers the standard simple types and installs the
 * factory methods as functors on ITypeServicePoint, so other code can request restricted types
 * through that service point. The restricting decorators accept a value only when its rating is
 * above zero. Their conversions from arbitrary values go through the decorated type first, and the
 * result is checked again against the restriction.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.FundamentalTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
  public static class ITypeHelper
  {
    
    /// <summary>
    /// Initializes the restricted type functors, the role based dispatcher generator
    /// and the default values functor in the ITypeServicePoint.
    /// </summary>
    public static void Initialize()
    {
      SimpleType.RegisterStandardTypes();
      ITypeServicePoint.RestrictTypeFunctor = CreateRestrictedType;
      ITypeServicePoint.RestrictTypeRatedFunctor = CreateRestrictedTypeRated;
      ITypeServicePoint.RestrictRangeTypeFunctor = CreateRestrictedRangeType;
      ITypeServicePoint.RestrictIntervallTypeFunctor = CreateGetIntervalType;
      ITypeServicePoint.RoleBasedDispatcherGenerator = new RoleBasedDispatcherGenerator();
      ITypeServicePoint.GetWithDefaultValuesFunctor =
        (IType decorated, FunctorO<object, string, bool> defaultValueFunctor) =>
        {
          return new DefineDefaultValuesType(decorated, defaultValueFunctor);
        };
    }



    public static IType CreateRestrictedType(IType baseType, IEnumerable<object> value, Functor<object, bool> isValueFunctor)
    {
      // The boolean predicate is passed with no rating functor; the constructor turns it into a
      // rating of 1.0 or 0.0.
      return new RestrictedType(baseType, value, isValueFunctor, null);
    }

    public static IType CreateRestrictedTypeRated(IType baseType, IEnumerable<object> value, Functor<object, double> rateIsValueFunctor)
    {
      return new RestrictedType(baseType, value, null, rateIsValueFunctor);
    }

    /// <summary>
    /// Takes 'baseType' and the bounds of the range. Creates an IType.
    /// </summary>
    [Obsolete("Use CreateRestrictedRangeType() instead of this incorrectly spelled method")]
    public static IType CreateRestirctedRangeType(IType baseType, object min, bool includeMin, object max, bool includeMax)
    {
      return CreateRestrictedRangeType(baseType, min, includeMin, max, includeMax);
    }

    public static IType CreateRestrictedRangeType(IType baseType, object min, bool includeMin, object max, bool includeMax)
    {
      return new RestrictedRangeType(baseType, min, includeMin, max, includeMax);
    }

    /// <summary>
    /// If called with non-null parameters 'takeApart', 'putTogether', and
    /// 'eC' creates a (binary) type, whose value-space is *not* the
    /// same as the image of the function 'putTogether'.
    /// </summary>
    public static IType CreateGetIntervalType(IType baseType,
      Functor<object, bool> isValue,
      Functor<object, Pair<bool, object>> fromArbitraryValue,
      Functor<object, Quadruple<object, bool, object, bool>> takeApart,
      Functor<object, object, object> putTogether,
      IEqualityComparer<object> eC)
    {
      SimpleType type = new SimpleType();

      // Without a comparer, equality is derived from takeApart: two interval values are equal when
      // both inclusion flags match and both bounds are equal under the base type's comparer. The
      // hash adds the four parts weighted 1, 3, 5 and 7, so equal values hash equally.
      if (eC == null)
      {
        IEqualityComparer<object> eC2 = baseType.EqualityComparer;

        Functor<object, object, bool> languageEqualFunc = (obj1, obj2) =>
        {
          var t1 = takeApart(obj1);
          var t2 = takeApart(obj2);
          return (t1.Second == t2.Second) && (t1.Fourth == t2.Fourth) && eC2.Equals(t1.First, t2.First) && eC2.Equals(t1.Third, t2.Third);
        };

        Functor<object, int> hashFunc = (obj) =>
        {
          var t1 = takeApart(obj);
          return eC2.GetHashCode(t1.First) + 3 * t1.Second.GetHashCode() + 5 * eC2.GetHashCode(t1.Third) + 7 * t1.Fourth.GetHashCode();

        };


        eC = new FunctorBasedEqualityComparer<object>(languageEqualFunc, hashFunc);
      }
      type.SetEqualityComparer(eC);

      type.IsValueFunctor = isValue;
      type.FromArbitraryValueFunctor = fromArbitraryValue;

      //Pattern: [1; 3] a bracket facing the value marks an included bound,
      //]1; 3[ both bounds excluded
      Regex valueRegEx = new Regex(@"^[\[\]](.*);(.*)[\[\]]$");

      // The greedy first group ends at the last ';'. For example "]1; 3[" yields minString "1" and
      // maxString "3". The bracket characters are not passed on, since putTogether receives only
      // the two parsed bounds. A null, empty or non-matching string leaves both bounds as empty
      // strings for baseType.StringToValue.
      type.StringToValueFunctor = (s) =>
      {
        string minString = string.Empty;
        string maxString = string.Empty;
        if (!string.IsNullOrEmpty(s))
        {
          var m = valueRegEx.Match(s);
          if (m.Success)
          {
            minString = m.Groups[1].Value.Trim();
            maxString = m.Groups[2].Value.Trim();
          }
        }
        object minValue = baseType.StringToValue(minString);
        object maxValue = baseType.StringToValue(maxString);
        return putTogether(minValue, maxValue);
      };

      // The opening bracket is '[' when the lower bound is included and ']' otherwise, and the
      // closing bracket mirrors this. For example (1, true, 3, false) prints "[1; 3[".
      type.ValueToStringFunctor = (v) =>
      {
        if (v == null) return string.Empty;

        var t = takeApart(v);
        StringBuilder sb = new StringBuilder();
        if(t.Second)
        {
          sb.Append("[");
        }
        else
        {
          sb.Append("]");
        }
        sb.Append(baseType.ValueToString(t.First));
        sb.Append("; ");
        sb.Append(baseType.ValueToString(t.Third));
        if (t.Fourth)
        {
          sb.Append("]");
        }
        else
        {
          sb.Append("[");
        }
        return sb.ToString();
      };

      return type;
    }



    public static IType CreateRateIsValueType(IType type, Functor<object, double> rateIsValueFunctor)
    {
      // A null rating functor returns the type unchanged and adds no decorator.
      if (rateIsValueFunctor == null) return type;

      return new RateIsValueType(type, rateIsValueFunctor);
    }

    public static IType CreateRateIsValueType0(IType type, params IType[] rateTypes)
    {

      return CreateRateIsValueType1(type, rateTypes);
    }

    public static IType CreateRateIsValueType1(IType type, IEnumerable<IType> rateTypes)
    {
      // The rating ranks types by position, with the base type appended last and step = 1 / count.
      // With two rate types plus the base, step is 1/3: a value accepted by the first type rates
      // 1.0, one accepted first by the second rates 0.667, one accepted only by the base rates
      // 0.333, and any other rates 0.0.
      if (rateTypes == null) return type;
      var rTypes = new List<IType>(rateTypes.Where(rType1 => rType1 != null));
      if (rTypes.Count == 0 || type == null) return type;
      rTypes.Add(type);
      double step = 1.0 / rTypes.Count;
      var rvFunc = new Functor<object, double>((v) =>
      {
        int cnt = 0;
        foreach (var rType in rTypes)
        {
          if (rType.IsValue(v))
          {
            return 1.0 - cnt * step;
          }
          cnt++;
        }
        return 0.0;
      });

      return CreateRateIsValueType(type, rvFunc);
    }


    /// <summary>
    /// Reference types and Nullable&lt;T&gt; count as nullable. For example int gives false, while
    /// int? and string give true.
    /// </summary>
    public static bool IsNullable(Type t)
    {
      if (t.IsValueType && Nullable.GetUnderlyingType(t) == null)
      {
        return false;
      }
      return true;
    }

    public static bool IsValue<T>(object value)
    {
      if (value is T) return true;
      // The 'is' test is false for null, so null is accepted separately whenever T can hold it.
      if (value == null && IsNullable(typeof(T))) return true;
      return false;
    }

    /// <summary>
    /// Restricts the set of allowed values of the decorated type.
    /// If 'values' is not null, those are the allowed values.
    /// If 'filter' is not null, those values v of the decorated type are allowed for
    /// which 'filter(v)' is 'true'.
    /// </summary>
    public class RestrictedType : DecoratorType
    {
      
      /// <summary>
      /// When both functors are given, the rating functor wins and the predicate is ignored. When
      /// neither is given, only the value list and the decorated type restrict.
      /// </summary>
      internal RestrictedType(IType decorated, 
        IEnumerable<object> values, Functor<object, bool> isValueFunctor, Functor<object, double> rateIsValueFunctor) : base(decorated)
      {
        this.values = values;
        if (rateIsValueFunctor != null)
        {
          f_rateIsValue = rateIsValueFunctor;
        }
        else if(isValueFunctor != null)
        {
          f_rateIsValue = (v) => (isValueFunctor(v) ? 1.0 : 0.0);
        }
        ForwardValueToString = true;
      }

      protected RestrictedType(IType decorated, IEnumerable<object> values, Functor<object, bool> isValueFunctor) : this(decorated, values, isValueFunctor, null)
      { }

      protected RestrictedType(IType decorated, IEnumerable<object> values, Functor<object, double> rateIsValueFunctor) : this(decorated, values, null, rateIsValueFunctor)
      { }

      public override int NumberOfValues
      {
        get
        {
          // With a value list, the count is taken by enumerating that list on each call.
          if (values == null) return base.NumberOfValues;
          return values.Count();
        }

        set
        {
          base.NumberOfValues = value;
        }
      }

      public override bool IsValue(object v)
      {
        return RateIsValue(v) > 0.0;
      }

      public override double RateIsValue(object v)
      {
        // A functor, when present, rates only values that the decorated type and the value list
        // accept.
        double baseRate = Decorated.RateIsValue(v);
        if (baseRate <= 0.0) return 0.0;
        if (values != null && !values.Contains(v)) return 0.0;
        if (f_rateIsValue != null)
        {
          return f_rateIsValue(v);
        }
        // A listed value with no functor rates 1.0 whatever positive rating the decorated type
        // gave it. For example, a base rating of 0.5 becomes 1.0.
        if (values != null)
        {
          return 1.0;
        }

        return baseRate;
      }

      public override bool FromArbitraryValue(ref object v)
      {
        // The base conversion writes straight into v, so v may already hold the converted value
        // when the restriction check then returns false.
        if (!base.FromArbitraryValue(ref v)) return false;
        return IsValue(v);
      }

      public override bool FromArbitraryValue(ref object v, string staticEnv, string dynEnv)
      {
        if (!base.FromArbitraryValue(ref v, staticEnv, dynEnv)) return false;
        return IsValue(v);
      }

      public override bool IsRangeType
      {
        get
        {
          // An explicit value list turns off range behaviour inherited from the decorated type.
          if (values != null) return false;
          else return base.IsRangeType;
        }
      }

      public override IEnumerable<object> Values
      {
        get
        {
          // The explicit list takes precedence. Otherwise the decorated type's values are filtered
          // by the rating functor, and the result is null when the decorated type supplies no
          // values.
          if (values != null) return values;
          var values2 = Decorated.Values;
          if (values2 != null && f_rateIsValue != null)
          {
            return values2.Where((v) => (f_rateIsValue(v) > 0.0));
          }

          return values2;
        }
      }


      public override IType SetTypeElementType
      {
        get
        {
          // The element type is built once and then cached. It restricts the decorated element
          // type with this type's Values and rating functor.
          return setTypeElementTypeClosure = 
            setTypeElementTypeClosure ?? new RestrictedType(Decorated.SetTypeElementType, Values, f_rateIsValue);
        }
      }

      public override IEnumerable<IType> SuperTypes
      {
        get
        {
          return new[] { Decorated };
        }

        set
        {
          throw new NotImplementedException();
        }
      }

      public override bool Equals(object obj)
      {
        if (this == obj) return true;
        var r = obj as RestrictedType;
        if (r == null) return false;
        if (!Object.Equals(Decorated, r.Decorated)) return false;
        // Same functor and same list object mean equal. Otherwise both value sets are compared
        // element by element with the decorated comparer, and a type without enumerable values is
        // never equal to another by this path.
        if (Object.Equals(f_rateIsValue, r.f_rateIsValue) && Object.Equals(values, r.values))
          return true;
        var v1 = Values;
        var v2 = r.Values;
        if (v1 == null || v2 == null) return false;

        return CompareEnumerables.AreEqual(v1, v2, (a, b) => Decorated.EqualityComparer.Equals(a, b)).IsTrue;

      }
      public override int GetHashCode()
      {
        // Only the decorated type feeds the hash, so every pair that Equals accepts, which
        // requires equal decorated types, gets the same hash.
        return Decorated.GetHashCode();
      }

      IType setTypeElementTypeClosure;
      readonly IEnumerable<object> values;
      readonly Functor<object, double> f_rateIsValue;
    }

    /// <summary>
    /// Restricts the decorated type to values between min and max, with each bound inclusive or
    /// exclusive according to its flag.
    /// </summary>
    class RestrictedRangeType : DecoratorType
    {
      public RestrictedRangeType(IType decorated, object min, bool minIncluded, object max, bool maxIncluded) : base(decorated)
      {
        this.min = min;
        this.minIncluded = minIncluded;
        this.max = max;
        this.maxIncluded = maxIncluded;
      }

      public override bool IsRangeType => true;

      public override object RangeTypeLowerBound
      {
        get
        {
          return min;
        }
      }

      public override bool RangeTypeLowerBoundIncluded
      {
        get
        {
          return minIncluded;
        }
      }

      public override object RangeTypeUpperBound
      {
        get
        {
          return max;
        }
      }

      public override bool RangeTypeUpperBoundIncluded
      {
        get
        {
          return maxIncluded;
        }
      }

      public override bool IsValue(object v)
      {
        if (!Decorated.IsValue(v)) return false;

        // Out-of-range values are rejected first, then bounds that are excluded. For example, with
        // min 1 excluded and max 3 included, v = 1 fails because IsSmaller(1, 1) is false, while v
        // = 3 passes.
        if (IsSmaller(v, min)) return false;
        if (IsSmaller(max, v)) return false;
        if (!minIncluded && !IsSmaller(min, v)) return false;
        if (!maxIncluded && !IsSmaller(v, max)) return false;
        return true;
      }

      /// <summary>
      /// The rating is binary: 1.0 inside the range and 0.0 outside it.
      /// </summary>
      public override double RateIsValue(object v)
      {
        if (IsValue(v)) return 1.0;
        return 0.0;        
      }

      public override bool FromArbitraryValue(ref object v)
      {
        // Conversion works on a copy, so v changes only when both the conversion and the range
        // check succeed.
        var t = v;
        if (!base.FromArbitraryValue(ref t)) return false;
        if (!IsValue(t)) return false;
        v = t;
        return true;
      }

      public override bool FromArbitraryValue(ref object v, string staticEnv, string dynEnv)
      {
        var t = v;
        if (!base.FromArbitraryValue(ref t, staticEnv, dynEnv)) return false;
        if (!IsValue(t)) return false;
        v = t;
        return true;
      }

      public override object StringToValue(string s)
      {
        var r = base.StringToValue(s);
        // A parsed value outside the range throws instead of being returned.
        if (!IsValue(r)) throw new System.Exception("String cannot be converted to value of IType: " + s);
        return r;
      }

      public override bool FromValueContainer(object container, out object v)
      {
        if (!base.FromValueContainer(container, out v)) return false;
        return IsValue(v);
      }

      public override IEnumerable<object> Values
      {
        get
        {
          // When min equals max, the value set is the single bound if both ends are included, and
          // empty otherwise. This case never consults the decorated values.
          if (this.EqualityComparer.Equals(min, max))
          {
            if(minIncluded && maxIncluded)
            {
              return new OneValueEnumerable<object>(min);
            }
            return new EmptyEnumerable<object>();
          }
          var v = base.Values;
          if (v == null) return null;
          // Otherwise the decorated values are filtered by the range check, or null is returned
          // when the decorated type has none.
          return v.Filter(IsValue);                       
        }

        set
        {
          throw new NotImplementedException();
        }
      }

      public override IEnumerable<IType> SuperTypes
      {
        get
        {
          return new[] { Decorated };
        }

        set
        {
          throw new NotImplementedException();
        }
      }

      readonly object min;
      readonly bool minIncluded;
      readonly object max;
      readonly bool maxIncluded;

    }

    /// <summary>
    /// Overrides only the rating with the supplied functor; every other member comes from
    /// DecoratorType.
    /// </summary>
    class RateIsValueType : DecoratorType
    {
      public RateIsValueType(IType baseType, Functor<object, double> rateIsValueFunctor) : base(baseType)
      {
        this.rateIsValueFunctor = rateIsValueFunctor;
      }

      public override double RateIsValue(object v)
      {
        return rateIsValueFunctor(v);
      }

      Functor<object, double> rateIsValueFunctor;
    }
  }
}
