using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The properties of the entities per view: each view gives an entity's forest of categories (its top
    /// nodes) and properties; each substructure (a tab) holds some of the categories, the default
    /// substructure holds all of them. A property belongs to the substructures of its category.
    /// </summary>
    public sealed class PropertyManager<T>
    {
        private readonly List<KeyValuePair<string, Functor<T, T, IForest<IProperty<T, object>>>>> views =
            new List<KeyValuePair<string, Functor<T, T, IForest<IProperty<T, object>>>>>();
        private readonly List<string> orderedSubstructures = new List<string>();
        private readonly Dictionary<IProperty<T, object>, List<string>> categorySubstructures = new Dictionary<IProperty<T, object>, List<string>>();

        /// <param name="defaultView">the view shown first</param>
        /// <param name="defaultSubstructure">the substructure shown first, which holds every category</param>
        public PropertyManager(string defaultView, string defaultSubstructure)
        {
            DefaultView = defaultView;
            DefaultSubstructure = defaultSubstructure;
            orderedSubstructures.Add(defaultSubstructure);
        }

        /// <summary>Adds a view: its functor gives the property forest of an entity (below the ancestor, or default).</summary>
        public void AddView(string view, Functor<T, T, IForest<IProperty<T, object>>> propertyForest)
        {
            views.Add(new KeyValuePair<string, Functor<T, T, IForest<IProperty<T, object>>>>(view, propertyForest));
        }

        /// <summary>Adds a substructure (after the ones added before) holding the categories.</summary>
        public void AddSubstructure(string substructure, params IProperty<T, object>[] categories)
        {
            if (!orderedSubstructures.Contains(substructure))
            {
                orderedSubstructures.Add(substructure);
            }
            foreach (var category in categories)
            {
                if (!categorySubstructures.TryGetValue(category, out var substructures))
                {
                    categorySubstructures[category] = substructures = new List<string>();
                }
                substructures.Add(substructure);
            }
        }

        public string DefaultView { get; }

        public string DefaultSubstructure { get; }

        public IReadOnlyCollection<string> OrderedSubstructures => orderedSubstructures;

        public IEnumerable<string> GetAllViews() => views.Select(v => v.Key);

        /// <summary>A category is no regular property.</summary>
        public bool IsRegularProperty(IProperty<T, object> property) => !categorySubstructures.ContainsKey(property);

        /// <summary>The entity's property forest of the view (empty for an unknown view), marked with the substructures.</summary>
        public IMarkedForest<IProperty<T, object>, string> GetPropertyForestWithSubstructures(string view, T entity, T ancestor)
        {
            var forest = views.Where(v => v.Key == view).Select(v => v.Value(entity, ancestor)).FirstOrDefault();
            return new SubstructureMarkedForest(this, forest ?? new StoreTopNodesEnumerableForestBase<IProperty<T, object>>(new IProperty<T, object>[0]));
        }

        private sealed class SubstructureMarkedForest : DecoratorForest<IProperty<T, object>>, IMarkedForest<IProperty<T, object>, string>
        {
            private readonly PropertyManager<T> manager;

            internal SubstructureMarkedForest(PropertyManager<T> manager, IForest<IProperty<T, object>> forest) : base(forest)
            {
                this.manager = manager;
            }

            /// <summary>The default substructure, and those of the category (of a property: of the categories holding it).</summary>
            public IEnumerable<string> Marks(IProperty<T, object> property)
            {
                var categories = manager.IsRegularProperty(property) ? TopNodes.Where(c => Children(c).Contains(property)) : new[] { property };
                return new[] { manager.DefaultSubstructure }.Concat(categories.SelectMany(c => manager.categorySubstructures.TryGetValue(c, out var s) ? s : new List<string>())).Distinct();
            }
        }
    }
}
