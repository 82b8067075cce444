using System;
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
        /// <summary>
        /// As IndependentColumnFilters: the conjunction of the column filters, on paths; in the modes
        /// AdditionalData and AndCombination the additional filters (GetRealAdditionalFiltersFunctor)
        /// join the conjunction.
        /// </summary>
        IProperty<IEnumerable<T>, Bool3> GetCompleteFilter()
        {
            var columnFilter = ColumnFilterCombination.And(ColumnFilterProperty, GetRealColumnFilterPropertyFunctor);
            if ((CurrentFilterMode != FilterMode.AdditionalData && CurrentFilterMode != FilterMode.AndCombination) || GetRealAdditionalFiltersFunctor == null)
                return columnFilter;
            var additional = GetRealAdditionalFiltersFunctor(OriginalSeqForest, AssociatedTreeView) ?? new IProperty<IEnumerable<T>, Bool3>[0];
            return ColumnFilterCombination.And(new[] { columnFilter }.Concat(additional).Where(f => f != null && f.GetterFunction != null).ToList());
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
            return And(columns
                .Select(c => { object v = values.Apply(c); return v == null ? null : filterFor(c, v); })
                .Where(p => p != null && p.GetterFunction != null).ToList());
        }

        internal static IProperty<O, Bool3> And<O>(List<IProperty<O, Bool3>> filters)
        {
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

        /// <summary>
        /// Keeps a path whose filter value is not False, or one below which (in the forest) a path
        /// is kept: a row that the filter hides stays where a row below it is shown, so found rows
        /// keep their parents (categories, objects).
        /// </summary>
        internal static IProperty<IEnumerable<T>, bool> KeptWithDescendants<T>(IProperty<IEnumerable<T>, Bool3> filter, ISeqForest<T> forest)
        {
            var result = new SimpleProperty<IEnumerable<T>, bool>();
            Func<List<T>, bool> kept = null;
            kept = path => !filter.GetterFunction.Apply(path).IsFalse
                || forest.Children(path).Any(c => kept(new[] { c }.Concat(path).ToList()));
            result.SetGetterFunction(path => kept(path.ToList()));
            VoidFunctor<object, PropertyChangedEventArgs<IEnumerable<T>, Bool3>> h = (s, eA) => result.RaiseEvent(null);
            result.ChangedWrapper.SetConnectFunctors(c => filter.Changed += h, c => filter.Changed -= h);
            return result;
        }
    }
}
