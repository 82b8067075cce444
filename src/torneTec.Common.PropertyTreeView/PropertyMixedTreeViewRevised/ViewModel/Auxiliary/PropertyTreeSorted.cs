/*
 * Presents a read-only view of a property tree whose child lists are reordered as they are read. A
 * ManipulateChildrenForest wraps the source forest and passes each child sequence through
 * EnumerableFunctor, while TopNodes and Children simply delegate to it. Property nodes come first,
 * ordered by OrderNumber, followed by object nodes, which in Condense hierarchy mode may be
 * grouped by UserInterfaceType. Change events of the wrapped forest are relayed as this forest's
 * own events.
 */
namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary
{
  using System.Linq;
  using torneTec.Common.Foundation.BasicDataStructureInterfaces;
  using System.Collections.Generic;
  using torneTec.Common.Foundation.BasicDataStructures.Forest;


  /// <summary>
  /// Class for readonly tree data and sort function by type 
  /// </summary>
  internal sealed class PropertyTreeSorted<T> : BasicForest<IPropertyMixedTreeViewNode<T>>
  {
    #region Fields

    private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;
    private readonly ManipulateChildrenForest<IPropertyMixedTreeViewNode<T>> manipulateChildrenForest;
    private readonly bool sortEntities;

    #endregion Fields

    #region Constructors

    internal PropertyTreeSorted(PropertyMixedTreeViewViewModelArguments<T> arguments, torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode selectedHierarchyMode, IForest<IPropertyMixedTreeViewNode<T>> propertyTree)
    {
      this.arguments = arguments;
      this.manipulateChildrenForest = new ManipulateChildrenForest<IPropertyMixedTreeViewNode<T>>(propertyTree);
      // Every child sequence the wrapped forest yields passes through EnumerableFunctor.
      this.manipulateChildrenForest.EnumerableFunctor = new Functor<IEnumerable<IPropertyMixedTreeViewNode<T>>, IEnumerable<IPropertyMixedTreeViewNode<T>>>(this.EnumerableFunctor);
      // Grouping of object nodes by type is enabled only in Condense mode.
      this.sortEntities = selectedHierarchyMode == torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense;

      // Registers the handlers that attach and detach the event relay; the base class's
      // ChangedWrapper decides when they run.
      this.ChangedWrapper.SetConnectFunctors(this.ConnectFunctor, this.UnconnectFunctor);
    }

    private void ConnectFunctor(object o)
    {
      this.manipulateChildrenForest.Changed += this.PropertyTreeUnfoldedFlattenedOnChanged;
    }

    private void UnconnectFunctor(object o)
    {
      this.manipulateChildrenForest.Changed -= this.PropertyTreeUnfoldedFlattenedOnChanged;
    }

    private void PropertyTreeUnfoldedFlattenedOnChanged(object t1, ForestChangedEventArgs<IPropertyMixedTreeViewNode<T>> t2)
    {
      // The wrapped forest's event args are passed on unchanged, so listeners see its change data
      // directly.
      this.RaiseEvent(t2);
    }

    private IEnumerable<IPropertyMixedTreeViewNode<T>> EnumerableFunctor(IEnumerable<IPropertyMixedTreeViewNode<T>> genericObjects)
    {
      ICollection<IPropertyMixedTreeViewNode<T>> objects = new List<IPropertyMixedTreeViewNode<T>>();
      ICollection<IPropertyMixedTreeViewNode<T>> properties = new List<IPropertyMixedTreeViewNode<T>>();
      IDictionary<string, ICollection<IPropertyMixedTreeViewNode<T>>> types = new Dictionary<string, ICollection<IPropertyMixedTreeViewNode<T>>>();
      
      foreach (var genericObject in genericObjects)
      {
        // A null NodeType is treated as empty, so such a node lands among the properties.
        if ((genericObject.NodeType ?? string.Empty).Contains("ObjectNode"))
        {
          objects.Add(genericObject);
          
          if (this.sortEntities)
          {
            var type = genericObject.UserInterfaceType;
            
            // Objects with an empty type stay in objects but join no type group.
            if (!string.IsNullOrEmpty(type))
            {
              ICollection<IPropertyMixedTreeViewNode<T>> nodes;
              
              if (!types.TryGetValue(type, out nodes))
              {
                nodes = new List<IPropertyMixedTreeViewNode<T>>();
                types.Add(type, nodes);
              }
              
              nodes.Add(genericObject);
            }
          }
        }
        else
        {
          properties.Add(genericObject);
        }
      }

      ICollection<IPropertyMixedTreeViewNode<T>> list;
      
      // With zero or one distinct type, grouping would change nothing, so objects keep their
      // incoming order.
      if (types.Count <= 1)
      {
        list = objects;
      }
      else
      {
        list = new List<IPropertyMixedTreeViewNode<T>>(); // sort by type

        // Example: groups A:[o1,o3] and B:[o2], with the functor returning [[B],[A]], give o2, o1,
        // o3. Only nodes filed under keys the functor returns are added here.
        foreach (var ordered in this.arguments.OrderAndGroupTypesFunctor.Invoke(types.Keys))
        {
          foreach (var element in ordered.SelectMany(type => types[type]))
          {
            list.Add(element);
          }
        }
      }

      // OrderBy is stable, so properties with equal OrderNumber keep their input order. The sort
      // is deferred and runs again on each enumeration.
      return properties.OrderBy(prop => prop.OrderNumber).Concat(list);
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// The reordering is applied when the wrapped forest's nodes are read.
    /// </summary>
    public override IEnumerable<IPropertyMixedTreeViewNode<T>> TopNodes
    {
      get
      {
        return this.manipulateChildrenForest.TopNodes;
      }
    }

    public override IEnumerable<IPropertyMixedTreeViewNode<T>> Children(IPropertyMixedTreeViewNode<T> t)
    {
      return this.manipulateChildrenForest.Children(t);
    }

    public override string ToString()
    {
      var sb = new System.Text.StringBuilder();
      sb.Append("PropertyTreeSorted");
      DebugHelper.AppendDebugInfo(this, sb, true);
      sb.Append(")");
      return sb.ToString();
    }

    #endregion Methods
  }
}
