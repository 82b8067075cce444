using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary;
using HierarchyMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The name column's property: an object node shows its entity's name (the arguments' name property),
    /// in Intersect mode the top node folded from several entities "n instances of type X"; a category or
    /// property node shows its property's caption (additional information "Caption"). Names are not settable.
    /// </summary>
    public sealed class NameProperty<T> : PropertyBase<IPropertyMixedTreeViewNode<T>, object>
    {
        private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;
        private HierarchyMode hierarchyMode;

        public NameProperty(PropertyMixedTreeViewViewModelArguments<T> arguments, HierarchyMode hierarchyMode)
        {
            this.arguments = arguments;
            this.hierarchyMode = hierarchyMode;
            m_GetterFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, object>(GetName);
            m_SetterFunction = new SimpleFunction<Pair<IPropertyMixedTreeViewNode<T>, object>, bool>(p => false);
            m_SettableFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, Bool3>(n => Bool3.False);
            m_ValueTypeFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, IType>(n => null);
        }

        /// <summary>The names follow the hierarchy mode the tree is computed with.</summary>
        public void SetHierarchyMode(HierarchyMode mode)
        {
            hierarchyMode = mode;
            RaiseEvent(null);
        }

        private object GetName(IPropertyMixedTreeViewNode<T> node)
        {
            var leaves = ValueProperty<T>.Leaves(node).ToList();
            var first = leaves.FirstOrDefault();
            if (first == null)
            {
                return null;
            }
            if ((first.NodeType ?? string.Empty).Contains("ObjectNode"))
            {
                int count = leaves.Select(n => n.Entity).Distinct().Count();
                if (hierarchyMode == HierarchyMode.Intersect && node.IntersectModeTopNodeTag && count > 1)
                {
                    return Localization.Localize("{0} instances of type {1}", "torneTec.Common.PropertyTreeView", null, "Text",
                        count, Localization.Localize(first.UserInterfaceType, "torneTec.Common.PropertyTreeView.Roles", null, "ElementType"));
                }
                return arguments.NameProperty.GetterFunction.Apply(first.Entity);
            }
            var property = (first as PropertyTreeUnfolded<T>.PropertyToNodeAdapter)?.Property;
            return (property as IAdditionalInformation)?.AdditionalInformation("Caption") ?? property?.ToString();
        }
    }
}
