/*
 * Presents an unfolded property forest in condensed form. Its top level becomes the object nodes
 * found by walking down from each source root, and its child lists drop nodes whose type is
 * exactly "ObjectNode". TopNodes walks each source root depth-first through GetObjectNodes, keeps
 * nodes with ShowProperties set, and drops any later node whose Entity was already seen. Children
 * reads the same source forest, so both views rest on one underlying tree. Change events from the
 * source are passed on unchanged through the functors handed to ChangedWrapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   internal sealed class PropertyTreeCondense<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly IForest<IPropertyMixedTreeViewNode<T>> propertyTreeUnfolded;

      internal PropertyTreeCondense (IForest<IPropertyMixedTreeViewNode<T>> propertyTreeUnfolded)
      {
         this.propertyTreeUnfolded = propertyTreeUnfolded;
         // Subscribing to the source's Changed event is left to these functors rather than done
         // here.
         ChangedWrapper.SetConnectFunctors (ConnectFunctor, UnconnectFunctor);
      }

      private void ConnectFunctor (object o)
      {
         propertyTreeUnfolded.Changed += PropertyTreeUnfoldedOnChanged;
      }
      
      private void UnconnectFunctor (object o)
      {
         propertyTreeUnfolded.Changed -= PropertyTreeUnfoldedOnChanged;
      }


      private void PropertyTreeUnfoldedOnChanged (
         object t1, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> t2)
      {
         RaiseEvent (t2);
      }



      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
      {
         get
         {
            // Deduplicates by Entity with default equality. If two object nodes at different
            // depths carry the same entity, only the first one reached in the depth-first walk is
            // yielded, and a null Entity counts as one value.
            var associatedValues = new HashSet<object> ();
            foreach (var objectNode in propertyTreeUnfolded.TopNodes.SelectMany (GetObjectNodes)
               )
            {
               if (objectNode.ShowProperties)
               {
                  object associatedValue = objectNode.Entity;
                  if (associatedValues.Add (associatedValue))
                     yield return objectNode;
               }
            }
         }
      }

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         foreach (var child in propertyTreeUnfolded.Children (t))
         {
            // Uses exact equality while GetObjectNodes matches by substring, so a node type that
            // merely contains "ObjectNode" still appears in child lists here.
            var theNodeType = child.NodeType;
            // ReSharper disable once UseMethodAny.2
            if (!("ObjectNode".Equals (theNodeType)))
               yield return child;
         }
      }

      private IEnumerable<IPropertyMixedTreeViewNode<T>> GetObjectNodes (
         IPropertyMixedTreeViewNode<T> genericObject)
      {
         if (genericObject == null)
            yield break;
         // A null NodeType counts as empty and fails the check. A non-object node ends the walk
         // for its whole subtree, not just for itself.
         if (! (genericObject.NodeType ?? string.Empty).Contains ("ObjectNode"))
            yield break;
         // Pre-order: each node comes before its descendants, and this order decides which
         // duplicate wins in TopNodes.
         yield return genericObject;
         foreach (var child in propertyTreeUnfolded.Children (genericObject))
            foreach (var grandChild in GetObjectNodes (child))
               yield return grandChild;
      }

      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"PropertyTreeCondense(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }
   }
}
