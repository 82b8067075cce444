using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   /// <summary>
   /// Forest of the selected entities in their hierarchy: the selected entities and their ancestors (the
   /// arguments' ancestors forest gives an entity's parents), ordered and nested as the descendants forest
   /// gives them. Each entity has one node; only the selected ones show their properties.
   /// </summary>
   internal sealed class EntitiesTreeUnfolded<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;
      private readonly HashSet<T> selectedEntities;
      private readonly List<T> entities = new List<T> ();
      private readonly Dictionary<T, EntityToNodeAdapter> nodes = new Dictionary<T, EntityToNodeAdapter> ();

      internal EntitiesTreeUnfolded (PropertyMixedTreeViewViewModelArguments<T> arguments, HashSet<T> selectedEntities)
      {
         this.arguments = arguments;
         this.selectedEntities = selectedEntities;
         foreach (var entity in selectedEntities)
            AddWithAncestors (entity);
      }

      private void AddWithAncestors (T entity)
      {
         if (entity == null || nodes.ContainsKey (entity))
            return;
         nodes.Add (entity, null);
         foreach (var ancestor in arguments.AncestorsForest?.Children (entity) ?? Enumerable.Empty<T> ())
            AddWithAncestors (ancestor);
         entities.Add (entity);
      }

      /// <summary>The number of entities in the forest.</summary>
      internal int Count => entities.Count;

      private EntityToNodeAdapter Node (T entity, T ancestor)
      {
         return nodes[entity] ?? (nodes[entity] = new EntityToNodeAdapter (arguments, entity, ancestor, selectedEntities.Contains (entity)));
      }

      private IEnumerable<T> Parents (T entity)
      {
         return (arguments.AncestorsForest?.Children (entity) ?? Enumerable.Empty<T> ()).Where (nodes.ContainsKey);
      }

      /// <summary>The entities without an ancestor in the forest, ancestors before descendants.</summary>
      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
      {
         get { return entities.Where (e => !Parents (e).Any ()).Select (e => Node (e, default (T))).ToList (); }
      }

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         if (!(t is EntityToNodeAdapter node))
            return Enumerable.Empty<IPropertyMixedTreeViewNode<T>> ();
         return (arguments.DescendantsForest?.Children (node.Entity) ?? Enumerable.Empty<T> ())
            .Where (nodes.ContainsKey).Select (e => (IPropertyMixedTreeViewNode<T>) Node (e, node.Entity)).ToList ();
      }

      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"EntitiesTreeUnfolded(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }

      /// <summary>
      /// Node of an entity: an object node, in every tab, whose type is the entity's primary type.
      /// </summary>
      internal sealed class EntityToNodeAdapter : IPropertyMixedTreeViewNode<T>
      {
         private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;

         internal EntityToNodeAdapter (PropertyMixedTreeViewViewModelArguments<T> arguments, T entity, T ancestor, bool showProperties)
         {
            this.arguments = arguments;
            Entity = entity;
            Ancestor = ancestor;
            ShowProperties = showProperties;
         }

         /// <summary>The entity above this one in the forest (default for a top node).</summary>
         internal T Ancestor { get; }

         public IReadOnlyCollection<IPropertyMixedTreeViewNode<T>> CombinedNodes => new IPropertyMixedTreeViewNode<T>[] { this };

         public object DefaultValue => null;

         public T Entity { get; }

         public string GeneralInfoBoxContents => arguments.GeneralInfoBoxContentsFunctor?.Invoke (Entity, null);

         public string HelpId => arguments.HelpIdFunctor?.Invoke (Entity, null);

         public bool IntersectModeTopNodeTag { get; set; }

         public bool IsInTab (string tab) => true;

         public string NodeType => "ObjectNode";

         public double OrderNumber => 0;

         public bool ShowProperties { get; }

         public string UserInterfaceType => arguments.PrimaryTypeProperty?.GetterFunction.Apply (Entity)?.ToString ();

         public override string ToString () => $"ObjectNode '{Entity}'";
      }
   }
}
