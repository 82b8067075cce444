using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter
{
    /// <summary>
    /// Expressions that an item must all fulfil; an empty chain lets every item pass.
    /// </summary>
    public class PredicateChain<T> : MyExpression<T>
    {
        public PredicateChain(params MyExpression<T>[] expressions)
        {
            Expressions = new List<MyExpression<T>>(expressions);
        }

        public List<MyExpression<T>> Expressions { get; }
    }
}
