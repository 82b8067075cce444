using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// The value column's property: a property node shows its property's value on its entity (value type,
    /// settable and setter from the property), an object node its entity's primary type, a category none.
    /// A node folded from several is folded from their values: the value where all have the same one, set on
    /// all of them, settable where all are. Asked for additional information with a key (such as
    /// "IsCurrentlySignificantProperty"), it gives the property's individual information for the entity, or
    /// else the property's own additional information under that key.
    /// </summary>
    public sealed class ValueProperty<T> : DecoratorProperty<IPropertyMixedTreeViewNode<T>, object>
    {
        private readonly IFunction<Pair<IPropertyMixedTreeViewNode<T>, string>, object> individualAdditionalInformationFunction;

        public ValueProperty(PropertyMixedTreeViewViewModelArguments<T> arguments)
            : base(new FoldProperty<IPropertyMixedTreeViewNode<T>, IPropertyMixedTreeViewNode<T>, object, object>(new NodeValueProperty(arguments), Leaves))
        {
            individualAdditionalInformationFunction = new SimpleFunction<Pair<IPropertyMixedTreeViewNode<T>, string>, object>(AdditionalInformationOfNode);
        }

        public override IFunction<Pair<IPropertyMixedTreeViewNode<T>, string>, object> IndividualAdditionalInformationFunction => individualAdditionalInformationFunction;

        /// <summary>The unfolded nodes a node stands for: itself, or those folded into it.</summary>
        internal static IEnumerable<IPropertyMixedTreeViewNode<T>> Leaves(IPropertyMixedTreeViewNode<T> node)
        {
            var combined = node?.CombinedNodes ?? new IPropertyMixedTreeViewNode<T>[0];
            if (combined.Count == 1 && ReferenceEquals(combined.First(), node))
            {
                return combined;
            }
            return combined.SelectMany(Leaves);
        }

        /// <summary>False only where every folded property says False; null where none says anything.</summary>
        private static object AdditionalInformationOfNode(Pair<IPropertyMixedTreeViewNode<T>, string> nodeAndKey)
        {
            object result = null;
            foreach (var leaf in Leaves(nodeAndKey.First).OfType<PropertyTreeUnfolded<T>.PropertyToNodeAdapter>())
            {
                var information = leaf.Property.IndividualAdditionalInformationFunction?.Apply(new Pair<T, string>(leaf.Entity, nodeAndKey.Second))
                                  ?? (leaf.Property as IAdditionalInformation)?.AdditionalInformation(nodeAndKey.Second);
                if (!(information is Bool3 b) || !b.IsFalse)
                {
                    return information;
                }
                result = information;
            }
            return result;
        }

        /// <summary>The value of one unfolded node.</summary>
        private sealed class NodeValueProperty : PropertyBase<IPropertyMixedTreeViewNode<T>, object>
        {
            internal NodeValueProperty(PropertyMixedTreeViewViewModelArguments<T> arguments)
            {
                m_GetterFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, object>(n =>
                    n is PropertyTreeUnfolded<T>.PropertyToNodeAdapter p ? p.Property.GetterFunction.Apply(p.Entity)
                    : n is EntitiesTreeUnfolded<T>.EntityToNodeAdapter e ? arguments.PrimaryTypeProperty?.GetterFunction.Apply(e.Entity)
                    : null);
                m_SettableFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, Bool3>(n =>
                    n is PropertyTreeUnfolded<T>.PropertyToNodeAdapter p && p.NodeType == "PropertyNode" ? p.Property.SettableFunction.Apply(p.Entity) : Bool3.False);
                m_SetterFunction = new SimpleFunction<Pair<IPropertyMixedTreeViewNode<T>, object>, bool>(pair =>
                    pair.First is PropertyTreeUnfolded<T>.PropertyToNodeAdapter p && p.Property.SetterFunction.Apply(new Pair<T, object>(p.Entity, pair.Second)));
                m_ValueTypeFunction = new SimpleFunction<IPropertyMixedTreeViewNode<T>, IType>(n =>
                    n is PropertyTreeUnfolded<T>.PropertyToNodeAdapter p && p.NodeType == "PropertyNode" ? p.Property.ValueTypeFunction.Apply(p.Entity) : null);
            }
        }
    }
}
