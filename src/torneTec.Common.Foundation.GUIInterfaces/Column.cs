using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>A column: a caption and, by name, further information (width, fixed side, comparer, ...).</summary>
    public interface IColumnBase : IAdditionalInformation
    {
        string Caption { get; }

        int Width { get; set; }

        bool AdditionaInformationTyped<R>(string name, ref R v);
    }

    /// <summary>What changed in a column: the whole column, or the values of some rows.</summary>
    public class ColumnChangedEventArgs<T> : EventArgs
    {
        public ColumnChangedEventArgs(IFunction<T, bool> valuesChanged) { ValuesChanged = valuesChanged; }

        /// <summary>ValuesChanged(t) is true when the value of row t may have changed; null: all may have.</summary>
        public IFunction<T, bool> ValuesChanged { get; }
    }

    /// <summary>
    /// A column of a tree of rows of type T. A cell is given by the path of a node (the node first,
    /// then its ancestors): the value, its type, whether it may be edited and how it looks.
    /// </summary>
    public interface IColumn<T> : IColumnBase, IHierarchyAndColumnSequenceOfOneNode<T>, ITransaction
    {
        object Value(T t);

        IType ValueType(T t);

        /// <summary>Whether any cell of the column may be edited.</summary>
        bool ColumnIsEditable { get; }

        void AdjustAppearance(IAppearance appearance, IEnumerable<T> seq);

        /// <summary>Sets the value of row t; false when it was not set.</summary>
        bool SetValue(T t, object v);

        /// <summary>Sets the value of the cell of a path (its first node); false when it was not set.</summary>
        bool SetValue(IEnumerable<T> seq, object v);

        /// <summary>Sets the values of rows; one result per pair, as the sequence is walked.</summary>
        IEnumerable<bool> SetValues(IEnumerable<Pair<T, object>> values);

        /// <summary>How well v fits as the value of row t: 0 not at all, 1 as it is.</summary>
        double RateSetValue(T t, object v);

        bool CanSetValueFromDataObject(T t, IDataObject data);

        bool SetValueFromDataObject(T t, IDataObject data);

        event VoidFunctor<object, ColumnChangedEventArgs<T>> Changed;
    }
}

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>The cell of one node, given by its path (the node first, then its ancestors).</summary>
    public interface IHierarchyAndColumnSequenceOfOneNode<T>
    {
        object HierarchyValue(IEnumerable<T> seq);

        IType ValueType(IEnumerable<T> seq);

        bool IsEditable(IEnumerable<T> seq);
    }
}
