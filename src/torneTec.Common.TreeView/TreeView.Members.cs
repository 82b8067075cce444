using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
    // Members of TreeView<T> that its other parts call and that no part held.
    public partial class TreeView<T>
    {
        /// <summary>The start of the show-selected walk: it stands for the whole forest.</summary>
        T Root { get { return default(T); } }

        /// <summary>Expands the paths to the selected nodes (found with the hint functor) and shows the last; no further pass is needed.</summary>
        bool ExpandNodes(object start, T[] selectedNodes, System.DateTime startTime, Functor<T, IEnumerable<T>> hintFunctor, long maxVisits)
        {
            Algorithms.MakeNodesVisible(this, selectedNodes, true, hintFunctor, maxVisits);
            return false;
        }

        /// <summary>Selection changes made inside are reported once, at the end.</summary>
        void BeginSelectionUpdate()
        {
            TreeList.BeginSelection();
        }

        void EndSelectionUpdate()
        {
            TreeList.EndSelection();
        }

        /// <summary>A column was moved: the columns forest reports a change.</summary>
        void ColumnPosition()
        {
            ReportColumnsChanged(null, null);
        }

        /// <summary>
        /// Fills the "Fill with one of" submenu: one entry per value whose text is not empty, at
        /// most maxNumberOfValues, the current value checked; an entry sets its value in the
        /// column of the given nodes (null: the selection).
        /// </summary>
        void OnlyNonEmptyValues(object menu, string dynEnv, int maxNumberOfValues, IEnumerable<object> values, object currentValue,
            IEqualityComparer eC, IHierarchyAndColumnSequenceOfOneNode<T> cHS, IEnumerable<T> nodes)
        {
            IColumn<T> col = cHS as IColumn<T>;
            int count = 0;
            foreach (object v in values)
            {
                string text = v == null ? null : v.ToString();
                if (string.IsNullOrEmpty(text))
                    continue;
                if (count++ >= maxNumberOfValues)
                    break;
                object value = v;
                GeneralMenuItem mI = new GeneralMenuItem(text, staticEnv, dynEnv);
                mI.CheckedFunctor = () => eC != null ? eC.Equals(value, currentValue) : Equals(value, currentValue);
                mI.Click += (o, e) => SetColumnValues(nodes, col, value);
                MenuHelper.AddMenuItem(menu, mI);
            }
        }
    }
}
