/*
 * Builds on the entities forest: the top nodes are its entity nodes, Children of an entity node
 * gives its properties' top nodes and then its child entities, and Children of a property node
 * walks that property's own forest. Each entity's property forest is fetched from the properties
 * configuration once and cached. Nodes are cached per entity and property, so repeated walks give
 * back the same node objects and any state set on them, such as the top tag. The view is fixed at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
   /// <summary>
   /// The entities forest with the properties of the selected entities: below an entity that shows its
   /// properties come its categories and properties of the view (from the properties configuration), then
   /// the entities below it. Each property of an entity has one node.
   /// </summary>
   internal sealed class PropertyTreeUnfolded<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
   {
      private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;
      private readonly string view;
      private readonly EntitiesTreeUnfolded<T> entitiesTree;
      /// <summary>
      /// Filled on the first Children call for an entity's node; later calls reuse the forest, even
      /// when they come through another entity node.
      /// </summary>
      private readonly Dictionary<T, IMarkedForest<IProperty<T, object>, string>> propertyForests = new Dictionary<T, IMarkedForest<IProperty<T, object>, string>> ();
      /// <summary>
      /// Keyed by entity and property, so the same property object under two entities gets two
      /// nodes, while a second visit reuses the first node.
      /// </summary>
      private readonly Dictionary<KeyValuePair<T, IProperty<T, object>>, PropertyToNodeAdapter> nodes = new Dictionary<KeyValuePair<T, IProperty<T, object>>, PropertyToNodeAdapter> ();

      internal PropertyTreeUnfolded (PropertyMixedTreeViewViewModelArguments<T> arguments, string view, EntitiesTreeUnfolded<T> entitiesTree)
      {
         this.arguments = arguments;
         this.view = view;
         this.entitiesTree = entitiesTree;
      }

      /// <summary>
      /// A walk always starts at entity nodes, never at properties.
      /// </summary>
      public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes => entitiesTree.TopNodes;

      public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children (IPropertyMixedTreeViewNode<T> t)
      {
         // A property node's children come from the forest it was built from, under the same
         // entity; entities never appear below a property.
         if (t is PropertyToNodeAdapter propertyNode)
            return propertyNode.Forest.Children (propertyNode.Property).Select (p => Node (propertyNode.Entity, propertyNode.Forest, p)).ToList ();
         // Any other node has no children.
         if (!(t is EntitiesTreeUnfolded<T>.EntityToNodeAdapter entityNode))
            return Enumerable.Empty<IPropertyMixedTreeViewNode<T>> ();
         var properties = Enumerable.Empty<IPropertyMixedTreeViewNode<T>> ();
         // Entities that are only ancestors of a selected entity show no properties and yield just
         // their child entities.
         if (entityNode.ShowProperties)
         {
            // The ancestor passed is that of the entity node, which the entities forest creates
            // only once per entity.
            if (!propertyForests.TryGetValue (entityNode.Entity, out var forest))
               propertyForests[entityNode.Entity] = forest = arguments.PropertiesConfiguration.GetPropertiesAndCategories (view, entityNode.Entity, entityNode.Ancestor);
            properties = forest.TopNodes.Select (p => Node (entityNode.Entity, forest, p));
         }
         // Properties come first, then child entities, each in the order its forest gives; ToList
         // runs the lazy Select, so the nodes are built and cached here.
         return properties.Concat (entitiesTree.Children (t)).ToList ();
      }

      private IPropertyMixedTreeViewNode<T> Node (T entity, IMarkedForest<IProperty<T, object>, string> forest, IProperty<T, object> property)
      {
         var key = new KeyValuePair<T, IProperty<T, object>> (entity, property);
         if (!nodes.TryGetValue (key, out var node))
            nodes[key] = node = new PropertyToNodeAdapter (arguments, forest, entity, property);
         return node;
      }

      public override string ToString ()
      {
         var result = new StringBuilder ();
         result.Append ($"PropertyTreeUnfolded(");
         this.AppendDebugInfo (result, append_brace: true);
         result.Append ($")");
         return result.ToString ();
      }

      /// <summary>
      /// Node of a property (or category) of an entity; it is in the tabs that its forest marks it with.
      /// Its order number and default value are the property's additional information "OrderNumber" and
      /// "DefaultValue".
      /// </summary>
      internal sealed class PropertyToNodeAdapter : IPropertyMixedTreeViewNode<T>
      {
         private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;

         internal PropertyToNodeAdapter (PropertyMixedTreeViewViewModelArguments<T> arguments, IMarkedForest<IProperty<T, object>, string> forest, T entity, IProperty<T, object> property)
         {
            this.arguments = arguments;
            Forest = forest;
            Entity = entity;
            Property = property;
         }

         internal IMarkedForest<IProperty<T, object>, string> Forest { get; }

         internal IProperty<T, object> Property { get; }

         /// <summary>
         /// Null when the property does not implement IAdditionalInformation, which makes
         /// DefaultValue null, OrderNumber 0 and the caption fall back to the property.
         /// </summary>
         private object Information (string name) => (Property as IAdditionalInformation)?.AdditionalInformation (name);

         public IReadOnlyCollection<IPropertyMixedTreeViewNode<T>> CombinedNodes => new IPropertyMixedTreeViewNode<T>[] { this };

         public object DefaultValue => Information ("DefaultValue");

         public T Entity { get; }

         public string GeneralInfoBoxContents => arguments.GeneralInfoBoxContentsFunctor?.Invoke (Entity, Property);

         public string HelpId => arguments.HelpIdFunctor?.Invoke (Entity, Property);

         public bool IntersectModeTopNodeTag { get; set; }

         /// <summary>
         /// A property is shown only in the tabs its forest marks it with; a property without marks
         /// is in no tab.
         /// </summary>
         public bool IsInTab (string tab) => Forest.Marks (Property).Contains (tab);

         /// <summary>
         /// The configuration is asked again at each read; nothing is cached here.
         /// </summary>
         public string NodeType => arguments.PropertiesConfiguration.IsCategory (Property) ? "CategoryNode" : "PropertyNode";

         /// <summary>
         /// Only a boxed double is used: an int 3, a string or null all give 0.
         /// </summary>
         public double OrderNumber => Information ("OrderNumber") is double d ? d : 0;

         public bool ShowProperties => true;

         public string UserInterfaceType => null;

         /// <summary>
         /// The caption is used when present; otherwise the property's own ToString is used.
         /// </summary>
         public override string ToString () => $"{NodeType} '{Information ("Caption") ?? Property}' of '{Entity}'";
      }
   }
}
