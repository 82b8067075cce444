using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The properties of the entities: per view the forest of an entity's properties and categories,
    /// each marked with the tab (substructure) it belongs to; the tabs and views.
    /// </summary>
    public interface IPropertiesConfiguration<T>
    {
        /// <summary>The properties and categories of the entity in the view (the ancestor is the entity above it, or default).</summary>
        IMarkedForest<IProperty<T, object>, string> GetPropertiesAndCategories(string view, T entity, T ancestor);

        bool IsCategory(IProperty<T, object> propertyOrCategory);

        string DefaultTab { get; }

        IReadOnlyCollection<string> Tabs { get; }

        string DefaultView { get; }

        IReadOnlyCollection<string> Views { get; }
    }
}
