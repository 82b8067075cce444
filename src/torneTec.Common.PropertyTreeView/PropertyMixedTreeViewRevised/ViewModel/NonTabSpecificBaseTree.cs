using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The tree of the selected entities (with their ancestors) and all their properties in one view, for
    /// every tab and hierarchy mode, kept in a cache so that a tab or hierarchy mode change reuses it.
    /// Disposing it lets go of the forest it caches.
    /// </summary>
    public sealed class NonTabSpecificBaseTree<T> : IDisposable
    {
        private readonly BasicForest<IPropertyMixedTreeViewNode<T>> unfolded;

        internal NonTabSpecificBaseTree(BasicForest<IPropertyMixedTreeViewNode<T>> unfolded, int entityCount)
        {
            this.unfolded = unfolded;
            EntityCount = entityCount;
            Cached = new CacheForest<IPropertyMixedTreeViewNode<T>>(unfolded);
        }

        /// <summary>The cached tree: the same node objects come back on each read.</summary>
        public CacheForest<IPropertyMixedTreeViewNode<T>> Cached { get; }

        /// <summary>The number of entities in the tree.</summary>
        public int EntityCount { get; }

        public void Dispose()
        {
            unfolded.Dispose();
        }
    }
}
