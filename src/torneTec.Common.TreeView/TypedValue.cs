using System;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.TreeView
{
  public class TypedValue : IComparable
  {
    public static IType GetIType(Object tV)
    {
      var c = tV as TypedValue;
      if (c == null) return null;
      return c.type;
    }

    /// <summary>
    /// Gets the contents of a typed value.
    /// </summary>
    /// <param name="tV">The typed value to get the contents from.</param>
    /// <param name="v">A variant to return the value.</param>
    public static IType GetContents(Object tV, out Object v)
    {
      // Unlike GetIType, this casts directly, so any argument that is not a TypedValue, including
      // null, throws.
      var c = (TypedValue)tV;
      v = c.value;
      return c.type;
    }

    public static Object ExtractValue(Object tV)
    {
      var c = tV as TypedValue;
      // Values that are not wrapped are passed through unchanged, so callers can unwrap without
      // checking the type first.
      if (c == null) return tV;
      return c.value;
    }

    public Object Value { get { return value; } }
    
    public IType Type { get { return type; } }
        
    public TypedValue(IType type, Object value)
    {
      this.type = type;
      this.value = value;
    }

    public override bool Equals(Object obj)
    {
      var t2 = obj as TypedValue;
      if (t2 == null)
      {
        // A ToStringWrapper is compared by the value it wraps, so a TypedValue can equal a wrapper
        // around an equal TypedValue.
        var w = obj as ToStringWrapper<Object>;
        if (w == null) return false;
        return Equals(w.Value);
      }
      // The types are compared by reference, so two equal values of distinct IType instances are
      // not equal.
      if (t2.type != Type) return false;
      var eq = Object.Equals(Value, t2.Value);
      return eq;
    }

    /// <summary>Compares the wrapped values where they are comparable, else the texts, so a column sorts by its values.</summary>
    public int CompareTo(Object obj)
    {
      var other = ExtractValue(obj);
      if (value is IComparable c && other != null && value.GetType() == other.GetType()) return c.CompareTo(other);
      return String.Compare(ToString(), ToString(obj, "Edit", "TreeView"), StringComparison.CurrentCulture);
    }

    public override int GetHashCode()
    {
      // The hash ignores the type, which stays consistent with Equals because equal instances
      // always have equal values.
      if (Value != null) return Value.GetHashCode();
      return 11;
    }

    public override String ToString()
    {
      return ToString(this, "Edit", "TreeView");
    }

    /// <summary>
    /// Converts a value object to a string representation. The object may be typed by TypedValue,
    /// If it is untyped, a standard ToString operation is performed.
    /// </summary>
    /// <param name="v">The object to be represented as string.</param>
    /// <param name="staticEnv">A description of the static environment in use.</param>
    /// <param name="dynEnv">A description of the dynamic environment in use.</param>
    /// <returns>The string representation.</returns>
    public static String ToString(Object v, String staticEnv, String dynEnv)
    {
      var tV = v as TypedValue;
      if (tV != null)
      {
        // Without a type, the value's own ToString is used, and a null value gives an empty
        // string.
        if (tV.type == null)
        {
          if (tV.value == null) return "";
          return tV.value.ToString();
        }
        else
        {
          return tV.type.ValueToString(tV.value, staticEnv, dynEnv);
        }
      }
      else
      {
        if (v == null) return "";
        return v.ToString();
      }
    }

    object value;
    IType type;
  }
}
