/*
 * Adapts a PropertyManager to IPropertiesConfiguration, presenting its substructures as tabs and
 * its views as views, with a category being whatever the manager does not count as a regular
 * property. Every member forwards to the manager at call time, so nothing is cached here.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Containers.Auxiliary;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    public sealed class PropertyManagerPropertiesConfiguration<T> : IPropertiesConfiguration<T>
    {
        private readonly PropertyManager<T> propertyManager;

        public PropertyManagerPropertiesConfiguration(PropertyManager<T> propertyManager)
        {
            this.propertyManager = propertyManager;
        }

        public IMarkedForest<IProperty<T, object>, string> GetPropertiesAndCategories(string view, T entity,
            T ancestor)
        {
            return this.propertyManager.GetPropertyForestWithSubstructures(view, entity, ancestor);
        }

        public bool IsCategory(IProperty<T, object> propertyOrCategory)
        {
            return !this.propertyManager.IsRegularProperty(propertyOrCategory);
        }

        public string DefaultTab => this.propertyManager.DefaultSubstructure;

        public IReadOnlyCollection<string> Tabs => this.propertyManager.OrderedSubstructures;

        public string DefaultView => this.propertyManager.DefaultView;

        /// <summary>
        /// Builds a new list from GetAllViews on each read.
        /// </summary>
        public IReadOnlyCollection<string> Views => this.propertyManager.GetAllViews().ToList();
    }
}
