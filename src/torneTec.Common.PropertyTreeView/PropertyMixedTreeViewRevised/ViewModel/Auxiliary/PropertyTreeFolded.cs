/*
 * Folds a property forest so that nodes judged equal by a hierarchy-mode comparer, built from the
 * name and value properties, merge into one ManyToOneNodeAdapter. The FoldForest gets FoldFunctor
 * to merge a group and UnfoldFunctor to recover the members of a merged node. TopNodes and
 * Children read the fold with null entries removed. The adapter answers most questions from its
 * first member and ties tab membership to the tree's selectedTab. Its nested EqualityComparer
 * gives merged, entity and property nodes value equality with matching hash codes, and fold
 * changes are passed on through the ChangedWrapper functors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using torneTec.Common.Foundation.BasicDataStructures.Forest;


namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   internal sealed class PropertyTreeFolded<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly string selectedTab;
      private readonly IForest<IPropertyMixedTreeViewNode<T>> foldForest;

      internal PropertyTreeFolded (string selectedTab, IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty,
                                   IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
                                   PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode seletecHierarchyMode,
                                   IForest<IPropertyMixedTreeViewNode<T>> propertyTree)
      {
         this.selectedTab = selectedTab;
         var foldEqualityComparer =
            HierarchyModeEqualityComparer.Get<T> (nameProperty, valueProperty, true, seletecHierarchyMode);
         // FoldForest receives the source, the comparer and both functors; this class does no
         // grouping itself.
         foldForest = new FoldForest<IPropertyMixedTreeViewNode<T>,
            IPropertyMixedTreeViewNode<T>> (propertyTree, foldEqualityComparer, FoldFunctor, UnfoldFunctor);
         ChangedWrapper.SetConnectFunctors (ConnectFunctor, UnconnectFunctor);
      }
      
      private void ConnectFunctor (object o)
      {
         foldForest.Changed += FoldForestOnChanged;
      }
      
      private void UnconnectFunctor (object o)
      {
         foldForest.Changed -= FoldForestOnChanged;
      }

      private void FoldForestOnChanged (
         object t1, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> t2)
      {
         RaiseEvent (t2);
      }

      private IPropertyMixedTreeViewNode<T> FoldFunctor (IEnumerable<IPropertyMixedTreeViewNode<T>> genericObjects)
      {
         // An empty group yields null instead of an adapter, which keeps every adapter built here
         // non-empty for the First() calls below. TopNodes and Children drop such nulls.
         if (! genericObjects.Any ())
            return null;
         return new ManyToOneNodeAdapter (this, genericObjects);
      }


      private IEnumerable<IPropertyMixedTreeViewNode<T>> UnfoldFunctor (IPropertyMixedTreeViewNode<T> genericObject)
      {
         // For an adapter this returns the array it was built from, undoing FoldFunctor.
         return genericObject.CombinedNodes;
      }
      



      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
      {
         get { return foldForest.TopNodes.Where (x => x != null); }
      }

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         return foldForest.Children (t).Where (x => x != null);
      }

      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"PropertyTreeFolded(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }


      internal sealed class ManyToOneNodeAdapter : IPropertyMixedTreeViewNode<T>
      {
         private readonly PropertyTreeFolded<T> propertyTreeFolded;
         private readonly IPropertyMixedTreeViewNode<T>[] many;

         internal ManyToOneNodeAdapter (PropertyTreeFolded<T> propertyTreeFolded,
                                        IEnumerable<IPropertyMixedTreeViewNode<T>> many)
         {
            this.propertyTreeFolded = propertyTreeFolded;
            // An array argument is kept by reference without copying, so later writes to it show
            // through. Any other sequence is copied once, and null becomes an empty array.
            this.many = (many as IPropertyMixedTreeViewNode<T>[]) ??
                        many?.ToArray () ?? new
                           IPropertyMixedTreeViewNode<T>[0];
         }

         public IReadOnlyCollection<IPropertyMixedTreeViewNode<T>> CombinedNodes
         {
            get { return many; }
         }
         
         

         public object DefaultValue
         {
            // Like the other single-value members, this reads the first combined node. On an empty
            // adapter First() throws InvalidOperationException.
            get { return many.First ().DefaultValue; }
         }

         public T Entity
         {
            get { return many.First ().Entity; }
         }

         public string GeneralInfoBoxContents
         {
            get { return many.First ().GeneralInfoBoxContents; }
         }

         public string HelpId
         {
            get { return many.First ().HelpId; }
         }

         public bool IntersectModeTopNodeTag
         {
            get { return many.First ().IntersectModeTopNodeTag; }
            // Setting is not supported. Code that writes this tag, such as PropertyTreeIntersect
            // when it yields nodes, must not receive these adapters.
            set { throw new System.NotSupportedException (); }
         }

         public bool IsInTab (string tab)
         {
            // Ignores the combined nodes and compares the tree's selectedTab with the argument
            // ordinally.
            return propertyTreeFolded.selectedTab.Equals (tab);
         }

         public string NodeType
         {
            get { return many.First ().NodeType; }
         }

         public double OrderNumber
         {
            get { return many.First ().OrderNumber; }
         }

         public bool ShowProperties
         {
            get { return many.First ().ShowProperties;}
         }

         public string UserInterfaceType
         {
            get { return many.First ().UserInterfaceType; }
         }

         public override string ToString ()
         {
            // FirstOrDefault lets an empty adapter still format, with the first node shown as
            // empty text.
            return
               $"Combined node for tab '{propertyTreeFolded.selectedTab}'. The first of the {many.Length} combined nodes is '{many.FirstOrDefault ()}'.";
         }

         internal sealed class EqualityComparer : EqualityComparer<IPropertyMixedTreeViewNode<T>>
         {
            /// <summary>
            /// Nodes are equal when they are the same reference, or two adapters with equal tabs
            /// and same-length member arrays whose items match pairwise under this comparer. Two
            /// entity adapters with equal Entity values and two property adapters with equal
            /// Property values are also equal. Any other pairing, including mixed adapter kinds, is
            /// unequal.
            /// </summary>
            public override bool Equals (IPropertyMixedTreeViewNode<T> x, IPropertyMixedTreeViewNode<T> y)
            {
               if (ReferenceEquals (x, y))
                  return true;
               if (x == null || y == null)
                  return false;
               if (x is ManyToOneNodeAdapter xManyToOne && y is ManyToOneNodeAdapter yManyToOne)
               {
                  if (!Equals (xManyToOne.propertyTreeFolded.selectedTab, yManyToOne.propertyTreeFolded.selectedTab))
                     return false;
                  // Structural array equality calls back into this comparer, so nested adapters
                  // are also compared by content.
                  return ((IStructuralEquatable) xManyToOne.many).Equals (yManyToOne.many, this);
               }
               if (x is EntitiesTreeUnfolded<T>.EntityToNodeAdapter xEntityNode && y is EntitiesTreeUnfolded<T>.EntityToNodeAdapter yEntityNode)
               {
                  return Equals (xEntityNode.Entity, yEntityNode.Entity);
               }
               if (x is PropertyTreeUnfolded<T>.PropertyToNodeAdapter xPropertyNode && y is PropertyTreeUnfolded<T>.PropertyToNodeAdapter yPropertyNode)
               {
                  return Equals (xPropertyNode.Property, yPropertyNode.Property);
               }
               return false;
            }

            /// <summary>
            /// Each branch hashes the same values that its Equals branch compares, so equal nodes
            /// get equal hashes. Any other node is equal only to itself, so its own hash fits.
            /// </summary>
            public override int GetHashCode (IPropertyMixedTreeViewNode<T> obj)
            {
               if (obj == null)
                  return 0;
               if (obj is ManyToOneNodeAdapter hmm)
               {
                  // The tab hash is scaled by 13 before the member hash is added; for example, tab
                  // hash 5 and member hash 100 give 165.
                  return hmm.propertyTreeFolded.selectedTab.GetHashCode () * 13 + ((IStructuralEquatable) hmm.many).GetHashCode (this);
               }
               if (obj is EntitiesTreeUnfolded<T>.EntityToNodeAdapter entityNode)
               {
                  T entity = entityNode.Entity;
                  return entity.GetHashCode ();
               }
               if (obj is PropertyTreeUnfolded<T>.PropertyToNodeAdapter propertyNode)
               {
                  return propertyNode.Property.GetHashCode ();
               }
               return obj.GetHashCode ();
            }
         }
      }
   }
}
