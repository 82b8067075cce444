using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter
{
    /// <summary>
    /// Compares the value of one column with a text.
    /// </summary>
    public class MyPredicate<T> : MyExpression<T>
    {
        public MyPredicate(IColumnInfo column, ComparisionOperator comparisionOperator, string value,
            bool caseSensitive = false, bool useStartsWith = false)
        {
            Column = column;
            Operator = comparisionOperator;
            Value = value;
            CaseSensitive = caseSensitive;
            UseStartsWith = useStartsWith;
        }

        public IColumnInfo Column { get; }

        public ComparisionOperator Operator { get; }

        public string Value { get; }

        public bool CaseSensitive { get; }

        /// <summary>
        /// The pattern must match at the start of the text; else anywhere in it.
        /// </summary>
        public bool UseStartsWith { get; }
    }
}
