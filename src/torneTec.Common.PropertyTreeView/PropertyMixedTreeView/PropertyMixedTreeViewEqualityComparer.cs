using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// Compares the nodes of a <see cref="PropertyMixedTreeView{T}"/> for one of its uses, in the
    /// hierarchy mode the view has at the time of the comparison.
    /// <list type="bullet">
    /// <item><term>Folding</term><description>which nodes fold into one: property and category nodes
    /// of the same name; object nodes, in Intersect all root object nodes and the other object nodes
    /// of the same name, in Unite only the nodes of the same object, in Condense the nodes of the
    /// same UI type.</description></item>
    /// <item><term>Hashing</term> and <term>TreeViewElementEqualityComparer</term><description>the
    /// identity of a (folded) node across rebuilds of the tree: its type, its name and the objects
    /// it stands for; Hashing keys the stored expand states.</description></item>
    /// </list>
    /// </summary>
    public class PropertyMixedTreeViewEqualityComparer<T> : IEqualityComparer<IGenericObject>
    {
        public enum EqComparerUseCase
        {
            Folding,
            Hashing,
            TreeViewElementEqualityComparer
        }

        private readonly EqComparerUseCase useCase;
        private readonly Functor<PropertyMixedTreeView.HierarchyMode> hierarchyModeFunctor;

        public PropertyMixedTreeViewEqualityComparer(EqComparerUseCase useCase, Functor<PropertyMixedTreeView.HierarchyMode> hierarchyModeFunctor)
        {
            this.useCase = useCase;
            this.hierarchyModeFunctor = hierarchyModeFunctor;
        }

        private static string TypeOf(IGenericObject genObj)
        {
            return genObj.GetPropertyValue("Type") as string ?? string.Empty;
        }

        private static bool IsObjectNode(IGenericObject genObj)
        {
            return TypeOf(genObj).Contains("ObjectNode");
        }

        /// <summary>The objects a node stands for: a folded node (which has no object of its own) the ones of the nodes folded into it.</summary>
        private static IEnumerable<T> Objects(IGenericObject genObj)
        {
            var propertyBased = genObj as PropertyBasedGenericObject<T, object>;
            if (propertyBased != null && !EqualityComparer<T>.Default.Equals(propertyBased.Object, default(T)))
            {
                return new[] { propertyBased.Object };
            }
            return genObj.GetChildren("Unfold").OfType<IGenericObject>().SelectMany(Objects).Distinct();
        }

        /// <summary>The value by which nodes fold, or null when the node is compared by its objects.</summary>
        private object FoldingKey(IGenericObject genObj)
        {
            if (!IsObjectNode(genObj))
            {
                return genObj.GetPropertyValue("Name");
            }
            switch (hierarchyModeFunctor())
            {
                case PropertyMixedTreeView.HierarchyMode.Intersect:
                    return TypeOf(genObj) == "RootObjectNode" ? "RootObjectNode" : genObj.GetPropertyValue("Name");
                case PropertyMixedTreeView.HierarchyMode.Condense:
                    return genObj.GetPropertyValue("UIType");
                default:
                    return null;
            }
        }

        public bool Equals(IGenericObject x, IGenericObject y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (IsObjectNode(x) != IsObjectNode(y))
            {
                return false;
            }
            if (useCase == EqComparerUseCase.Folding)
            {
                object keyX = FoldingKey(x);
                return keyX != null || !IsObjectNode(x) ? Equals(keyX, FoldingKey(y)) : Objects(x).SequenceEqual(Objects(y));
            }
            return TypeOf(x) == TypeOf(y) && Equals(x.GetPropertyValue("Name"), y.GetPropertyValue("Name"))
                && new HashSet<T>(Objects(x)).SetEquals(Objects(y));
        }

        public int GetHashCode(IGenericObject genObj)
        {
            if (genObj == null)
            {
                return 0;
            }
            int hash = IsObjectNode(genObj) ? 1 : 2;
            if (useCase == EqComparerUseCase.Folding)
            {
                object key = FoldingKey(genObj);
                return hash ^ (key != null || !IsObjectNode(genObj) ? (key?.GetHashCode() ?? 0) : Objects(genObj).Aggregate(0, (h, o) => h * 31 + (o?.GetHashCode() ?? 0)));
            }
            hash = hash * 31 + TypeOf(genObj).GetHashCode();
            hash = hash * 31 + (genObj.GetPropertyValue("Name")?.GetHashCode() ?? 0);
            // The objects are added up, so their order does not change the hash (Equals compares them as a set).
            return Objects(genObj).Aggregate(hash, (h, o) => h + (o?.GetHashCode() ?? 0));
        }
    }
}
