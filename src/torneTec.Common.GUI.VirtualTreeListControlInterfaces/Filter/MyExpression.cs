namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter
{
    /// <summary>
    /// A condition on the items of a tree list; <see cref="FilterBuilder"/> turns it into a
    /// predicate.
    /// </summary>
    public abstract class MyExpression<T>
    {
    }
}
