/*
 * Flattens an unfolded property forest through a FlattenedForest whose predicate is each node's
 * ShowProperties flag, and marks nodes by the position in which they are yielded. TopNodes sets
 * IntersectModeTopNodeTag to true on each node it yields, and Children sets it to false, so the
 * tag records which view last produced the node. Change events of the flattened forest are passed
 * on unchanged through the functors handed to ChangedWrapper.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using System.Linq;
using System.Text;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   internal sealed class PropertyTreeIntersect<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly IForest<IPropertyMixedTreeViewNode<T>> propertyTreeUnfoldedFlattened;

      internal PropertyTreeIntersect (IForest<IPropertyMixedTreeViewNode<T>> propertyTreeUnfolded)
      {
         propertyTreeUnfoldedFlattened = new FlattenedForest<IPropertyMixedTreeViewNode<T>> (
            propertyTreeUnfolded, Filter);
         ChangedWrapper.SetConnectFunctors (ConnectFunctor, UnconnectFunctor);
      }

      private bool Filter (IPropertyMixedTreeViewNode<T> genericObject)
      {
         return genericObject.ShowProperties;
      }
      
      private void ConnectFunctor (object o)
      {
         propertyTreeUnfoldedFlattened.Changed += PropertyTreeUnfoldedFlattenedOnChanged;
      }
      
      private void UnconnectFunctor (object o)
      {
         propertyTreeUnfoldedFlattened.Changed -= PropertyTreeUnfoldedFlattenedOnChanged;
      }

      private void PropertyTreeUnfoldedFlattenedOnChanged (
         object t1, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> t2)
      {
         RaiseEvent (t2);
      }

      

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
      {
         get
         {
            foreach (var node in propertyTreeUnfoldedFlattened.TopNodes)
            {
               // The tag is written lazily as the sequence is enumerated, so only nodes actually
               // reached are marked. Because the node object itself changes, every other forest
               // sharing that node sees the new value.
               node.IntersectModeTopNodeTag = true;
               yield return node;
            }
         }
      }

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         foreach (var node in propertyTreeUnfoldedFlattened.Children (t))
         {
            // If the same node is also reached as a child, this overwrites the true set by
            // TopNodes, so the final value depends on which enumeration ran last.
            node.IntersectModeTopNodeTag = false;
            yield return node;
         }
      }
      
      
      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"PropertyTreeIntersect(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }
   }
}
