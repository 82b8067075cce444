/*
 * Get packs the name and value properties, the fold flag and the hierarchy mode into a private
 * comparer, and they stay fixed from then on, so a change of mode needs a new comparer. Equals
 * decides in a set order: identity and null, then the Intersect top tag, then node type, then the
 * entity for object nodes, then name and value through the given getters. GetHashCode takes the
 * same steps, so that nodes Equals joins also hash alike.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using HierarchyMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   /// <summary>
   /// Which sibling nodes fold into one for a hierarchy mode. Object nodes fold when they show the same
   /// entity; in Intersect mode all top nodes (IntersectModeTopNodeTag) fold into one. Category and property
   /// nodes fold when their names are equal (when not folding differing values, their values must be equal
   /// too). Nodes of different kinds never fold.
   /// </summary>
   internal static class HierarchyModeEqualityComparer
   {
      internal static IEqualityComparer<IPropertyMixedTreeViewNode<T>> Get<T> (IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty,
                                                                            IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
                                                                            bool foldDifferentValues, HierarchyMode hierarchyMode)
      {
         return new Comparer<T> (nameProperty, valueProperty, foldDifferentValues, hierarchyMode);
      }

      private sealed class Comparer<T> : EqualityComparer<IPropertyMixedTreeViewNode<T>>
      {
         private readonly IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty;
         private readonly IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty;
         private readonly bool foldDifferentValues;
         private readonly HierarchyMode hierarchyMode;

         internal Comparer (IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty, IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
                            bool foldDifferentValues, HierarchyMode hierarchyMode)
         {
            this.nameProperty = nameProperty;
            this.valueProperty = valueProperty;
            this.foldDifferentValues = foldDifferentValues;
            this.hierarchyMode = hierarchyMode;
         }

         /// <summary>
         /// The tag counts only in Intersect mode; in Unite or Condense a tagged node compares like
         /// any other node.
         /// </summary>
         private bool IsIntersectTop (IPropertyMixedTreeViewNode<T> node) => hierarchyMode == HierarchyMode.Intersect && node.IntersectModeTopNodeTag;

         /// <summary>
         /// A null NodeType counts as empty, so such a node is not an object node and goes on to
         /// the name comparison.
         /// </summary>
         private static bool IsObject (IPropertyMixedTreeViewNode<T> node) => (node.NodeType ?? string.Empty).Contains ("ObjectNode");

         public override bool Equals (IPropertyMixedTreeViewNode<T> x, IPropertyMixedTreeViewNode<T> y)
         {
            if (ReferenceEquals (x, y))
               return true;
            if (x == null || y == null)
               return false;
            // A tagged top equals only another tagged top, whatever its type or entity; this check
            // runs before the type check so that tops of different node types still fold.
            if (IsIntersectTop (x) || IsIntersectTop (y))
               return IsIntersectTop (x) && IsIntersectTop (y);
            // Node types compare as plain strings, so an object node never folds with a category
            // or property node.
            if (x.NodeType != y.NodeType)
               return false;
            if (IsObject (x))
               return EqualityComparer<T>.Default.Equals (x.Entity, y.Entity);
            // This is the static object.Equals, so two null names count as equal.
            if (!Equals (nameProperty.GetterFunction.Apply (x), nameProperty.GetterFunction.Apply (y)))
               return false;
            // Example: two property nodes of the same name with values 3 and 4 fold only when
            // foldDifferentValues is true.
            return foldDifferentValues || Equals (valueProperty.GetterFunction.Apply (x), valueProperty.GetterFunction.Apply (y));
         }

         public override int GetHashCode (IPropertyMixedTreeViewNode<T> obj)
         {
            if (obj == null)
               return 0;
            // Every tagged top hashes to 1, matching Equals, which joins them whatever their
            // entity.
            if (IsIntersectTop (obj))
               return 1;
            if (IsObject (obj))
               return obj.Entity == null ? 2 : obj.Entity.GetHashCode ();
            // Only the name is hashed, because the value counts only when foldDifferentValues is
            // false, and nodes that Equals joins always share a name; a null name hashes to 3.
            return nameProperty.GetterFunction.Apply (obj)?.GetHashCode () ?? 3;
         }
      }
   }
}
