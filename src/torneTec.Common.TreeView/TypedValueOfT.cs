using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.TreeView
{
  /// <summary>
  /// A typed value whose contents have the type T (034 counts the folded values of a column as TypedValue&lt;object&gt;).
  /// It is a TypedValue, so the tree view shows, compares and unwraps it as one.
  /// </summary>
  public class TypedValue<T> : TypedValue
  {
    public TypedValue(IType type, T value) : base(type, value)
    {
    }

    public new T Value { get { return (T)base.Value; } }
  }
}
