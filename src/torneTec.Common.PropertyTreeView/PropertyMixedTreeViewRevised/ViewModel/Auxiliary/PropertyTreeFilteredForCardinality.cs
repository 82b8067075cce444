/*
 * Filters every child list of a property forest so that a child survives only when it combines
 * exactly as many nodes as its parent does. The source is wrapped in a FilterChildrenForest with
 * FilterFunctor, and TopNodes and Children just read that wrapper. FilterFunctor needs a parent,
 * so it only shapes child lists. Changes raised by the wrapper are passed on unchanged through the
 * functors handed to ChangedWrapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   internal sealed class PropertyTreeFilteredForCardinality<T>: BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly IForest<IPropertyMixedTreeViewNode<T>> propertyTreeFiltered;

      internal PropertyTreeFilteredForCardinality (IForest<IPropertyMixedTreeViewNode<T>> propertyTree)
      {
         propertyTreeFiltered = new FilterChildrenForest<IPropertyMixedTreeViewNode<T>>(
            propertyTree, FilterFunctor);
         
         ChangedWrapper.SetConnectFunctors (ConnectFunctor, UnconnectFunctor);
      }

      private void ConnectFunctor (object o)
      {
         propertyTreeFiltered.Changed += PropertyTreeUnfoldedFlattenedOnChanged;
      }
      
      private void UnconnectFunctor (object o)
      {
         propertyTreeFiltered.Changed -= PropertyTreeUnfoldedFlattenedOnChanged;
      }

      private void PropertyTreeUnfoldedFlattenedOnChanged (
         object t1, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> t2)
      {
         RaiseEvent (t2);
      }
      
      

      private IEnumerable<IPropertyMixedTreeViewNode<T>> FilterFunctor (
         IPropertyMixedTreeViewNode<T> parent, IEnumerable<IPropertyMixedTreeViewNode<T>> children)
      {
         // The parent's count is read once per child list and shared by every call of the lambda.
         int cardinality = parent.CombinedNodes.Count;
         return children.Where (child => 
                                   {
                                      // Counts the child's combined nodes by enumeration and stops
                                      // after cardinality + 1 items. With cardinality 2, a child
                                      // of 3 trips Any at i = 3 and is dropped, a child of 1 ends
                                      // with i = 1 and is dropped, and a child of 2 ends with i =
                                      // 2 and is kept.
                                      int i = 0;
                                      return ! child.CombinedNodes.Any (_ => ++i > cardinality)
                                             && i == cardinality;
                                   });
      }


      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes => propertyTreeFiltered.TopNodes;

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         return propertyTreeFiltered.Children (t);
      }


      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"PropertyTreeFilteredForCardinality(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }
   }
}
