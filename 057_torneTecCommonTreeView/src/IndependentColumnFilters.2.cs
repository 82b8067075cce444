using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
    public partial class IndependentColumnFilters<T>
    {
        /// <summary>
        /// The filter of all columns with a filter value: a node is False when one column's filter
        /// says False, else Unknown when one says Unknown, else True; null when no column is filtered.
        /// </summary>
        IProperty<T, Bool3> GetCompleteFilter()
        {
            return ColumnFilterCombination.And(ColumnFilterProperty, GetRealColumnFilterPropertyFunctor);
        }
    }

    public partial class IndependentColumnSeqFilters<T>
    {
        /// <summary>As IndependentColumnFilters: the conjunction of the column filters, on paths.</summary>
        IProperty<IEnumerable<T>, Bool3> GetCompleteFilter()
        {
            return ColumnFilterCombination.And(ColumnFilterProperty, GetRealColumnFilterPropertyFunctor);
        }
    }

    static class ColumnFilterCombination
    {
        internal static IProperty<O, Bool3> And<T, O>(IProperty<IColumn<T>, object> columnFilters, Functor<IColumn<T>, object, IProperty<O, Bool3>> filterFor)
        {
            if (columnFilters == null || filterFor == null)
                return null;
            IFunction<IColumn<T>, object> values = columnFilters.GetterFunction;
            IEnumerable<IColumn<T>> columns = values == null ? null : values.PreSet;
            if (columns == null)
                return null;
            List<IProperty<O, Bool3>> filters = columns
                .Select(c => { object v = values.Apply(c); return v == null ? null : filterFor(c, v); })
                .Where(p => p != null && p.GetterFunction != null).ToList();
            if (filters.Count == 0)
                return null;
            var result = new SimpleProperty<O, Bool3>();
            result.SetGetterFunction(o =>
            {
                Bool3 r = Bool3.True;
                foreach (var f in filters)
                {
                    Bool3 b = f.GetterFunction.Apply(o);
                    if (b.IsFalse)
                        return Bool3.False;
                    if (b.IsUnknown)
                        r = Bool3.Unknown;
                }
                return r;
            });
            VoidFunctor<object, PropertyChangedEventArgs<O, Bool3>> h = (s, eA) => result.RaiseEvent(null);
            result.ChangedWrapper.SetConnectFunctors(
                c => { foreach (var f in filters) f.Changed += h; },
                c => { foreach (var f in filters) f.Changed -= h; });
            return result;
        }
    }
}
