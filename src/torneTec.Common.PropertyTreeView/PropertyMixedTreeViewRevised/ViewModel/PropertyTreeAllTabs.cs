using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using ExpandMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode;
using HierarchyMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The forest the tree view shows: the property tree of the active tab. The tree of each tab that was
    /// shown is kept with the hierarchy mode it was computed for and the expand mode applied to it, so that
    /// going back to a tab shows its kept tree again; a new selection or view drops them all.
    /// </summary>
    public sealed class PropertyTreeAllTabs<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
    {
        private sealed class TabForest
        {
            internal HierarchyMode HierarchyMode;
            internal ExpandMode ExpandMode;
            internal IForest<IPropertyMixedTreeViewNode<T>> Forest;
        }

        private readonly Dictionary<string, TabForest> tabForests = new Dictionary<string, TabForest>();
        private TabForest active;

        /// <summary>Keeps the tree as the tab's and shows it.</summary>
        public void UpdateActiveTabForest(string tab, HierarchyMode hierarchyMode, ExpandMode expandMode, IForest<IPropertyMixedTreeViewNode<T>> forest)
        {
            Activate(tabForests[tab] = new TabForest { HierarchyMode = hierarchyMode, ExpandMode = expandMode, Forest = forest });
        }

        public bool HasTabForest(string tab) => tab != null && tabForests.ContainsKey(tab);

        /// <summary>
        /// Whether the tab has a kept tree of the hierarchy mode, and the expand mode applied to it; the kept
        /// tree is then shown again.
        /// </summary>
        public bool TryGetTabForestInfo(string tab, HierarchyMode hierarchyMode, out ExpandMode expandMode)
        {
            expandMode = ExpandMode.ExpandQuick;
            if (tab == null || !tabForests.TryGetValue(tab, out var tabForest) || tabForest.HierarchyMode != hierarchyMode)
            {
                return false;
            }
            expandMode = tabForest.ExpandMode;
            if (tabForest != active)
            {
                Activate(tabForest);
            }
            return true;
        }

        public void UpdateExpandMode(string tab, ExpandMode expandMode)
        {
            if (tab != null && tabForests.TryGetValue(tab, out var tabForest))
            {
                tabForest.ExpandMode = expandMode;
            }
        }

        public void ClearTabForests()
        {
            tabForests.Clear();
            Activate(null);
        }

        private void Activate(TabForest tabForest)
        {
            if (active?.Forest != null)
            {
                active.Forest.Changed -= ActiveForestChanged;
            }
            active = tabForest;
            if (active?.Forest != null)
            {
                active.Forest.Changed += ActiveForestChanged;
            }
            RaiseEvent(null);
        }

        private void ActiveForestChanged(object sender, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> eA)
        {
            RaiseEvent(eA);
        }

        public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
        {
            get { return active?.Forest?.TopNodes ?? Enumerable.Empty<IPropertyMixedTreeViewNode<T>>(); }
        }

        public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children(IPropertyMixedTreeViewNode<T> t)
        {
            return active?.Forest?.Children(t) ?? Enumerable.Empty<IPropertyMixedTreeViewNode<T>>();
        }
    }
}
