using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    /// <summary>
    /// A named value of a hardware node.
    /// </summary>
    public class HardwareProperty : IHardwareProperty
    {
        public HardwareProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The properties of hardware nodes that changed.
    /// </summary>
    public class PropertiesUpdatedEventArgs : EventArgs
    {
        public PropertiesUpdatedEventArgs(IHardwareNode node, IEnumerable<string> propertyNames)
        {
            Node = node;
            PropertyNames = propertyNames;
        }

        public IHardwareNode Node { get; }

        public IEnumerable<string> PropertyNames { get; }
    }

    /// <summary>
    /// A node of a platform's hardware tree: its properties come from a getter function, a value
    /// that was set takes their place; a change is offered to the platform's modify handler first.
    /// </summary>
    public class SimpleHardwareNode : IHardwareNode
    {
        private readonly List<SimpleHardwareNode> children = new List<SimpleHardwareNode>();

        private readonly Dictionary<string, object> setValues = new Dictionary<string, object>();

        private readonly Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler;

        private readonly Func<string, object> propertyGetter;

        public SimpleHardwareNode(int id, IHardwareTree hardwareTree, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, Func<string, object> propertyGetter)
        {
            Id = id;
            HardwareTree = hardwareTree;
            this.modifyHandler = modifyHandler;
            this.propertyGetter = propertyGetter;
        }

        public int Id { get; }

        public event EventHandler Disposing;

        public string HardwareType { get; set; }

        /// <summary>The node's name: its set "Name" value, else its getter's, else its type.</summary>
        public string Name
        {
            get { return GetProperty("Name")?.Value as string ?? HardwareType; }
            set { setValues["Name"] = value; }
        }

        /// <summary>The board's type number, where the node is a board.</summary>
        public virtual string DSNumber { get; set; }

        public IHardwareNode Parent => ParentNode;

        public SimpleHardwareNode ParentNode { get; private set; }

        public IEnumerable<IHardwareNode> Children => children.ToList();

        public IHardwareTree HardwareTree { get; }

        /// <summary>Called with the node when it leaves its tree (its parent removes it).</summary>
        public Action<IHardwareNode> DisposedHandlerGetter { get; set; }

        public event EventHandler<PropertiesUpdatedEventArgs> PropertiesUpdated;

        public virtual IHardwareProperty GetProperty(string name)
        {
            if (setValues.TryGetValue(name, out object value))
            {
                return new HardwareProperty(name, value);
            }
            value = propertyGetter?.Invoke(name);
            return value == null ? null : new HardwareProperty(name, value);
        }

        /// <summary>
        /// Sets the value where the modify handler (if any) agrees.
        /// </summary>
        public virtual void SetProperty(string name, object value)
        {
            if (modifyHandler == null || modifyHandler(HardareNodeModifyReason.PropertyChanged, this, new KeyValuePair<string, object>(name, value)))
            {
                setValues[name] = value;
                PropertiesUpdated?.Invoke(this, new PropertiesUpdatedEventArgs(this, new[] { name }));
            }
        }

        public void Add(SimpleHardwareNode child)
        {
            child.ParentNode = this;
            children.Add(child);
            modifyHandler?.Invoke(HardareNodeModifyReason.NodeAdded, child, this);
        }

        public void Remove(SimpleHardwareNode child)
        {
            if (children.Remove(child))
            {
                child.ParentNode = null;
                modifyHandler?.Invoke(HardareNodeModifyReason.NodeRemoved, child, this);
                child.DisposedHandlerGetter?.Invoke(child);
            }
        }

        public void Remove(IHardwareNode child) => Remove(child as SimpleHardwareNode);

        public void RemoveAll()
        {
            foreach (var child in children.ToList())
            {
                Remove(child);
            }
        }

        /// <summary>The names of the properties set on the node.</summary>
        public IEnumerable<string> PropertyNames => setValues.Keys.ToList();

        /// <summary>The properties (all where null) are read from the getter again; their change is reported.</summary>
        public void UpdateProperties(IEnumerable<string> propertyNames)
        {
            foreach (var name in propertyNames ?? setValues.Keys.Where(key => key != "Name").ToList())
            {
                setValues.Remove(name);
            }
            PropertiesUpdated?.Invoke(this, new PropertiesUpdatedEventArgs(this, propertyNames));
        }

        public void RefreshUpdateElements() => UpdateProperties(null);

        /// <summary>Reports the node as changed.</summary>
        public void SetDirty() => PropertiesUpdated?.Invoke(this, new PropertiesUpdatedEventArgs(this, null));
    }

    /// <summary>
    /// A hardware node that stands for an object of the platform (the platform, a processing
    /// unit, ...).
    /// </summary>
    public class AdvancedHardwareNode<T> : SimpleHardwareNode, IAdvancedHardwareNode<T>
    {
        /// <summary>The object that the node stands for (a board's Clib access, ...).</summary>
        public T Source => Owner;

        /// <summary>The facade over the node's properties of the kind; its Refresh reads them again.</summary>
        public object GetPropertyFacade(PropertyFacadeType facadeType) => new PropertyFacade(this);

        private sealed class PropertyFacade : IPlatformFacade
        {
            private readonly SimpleHardwareNode node;

            public PropertyFacade(SimpleHardwareNode node)
            {
                this.node = node;
            }

            public void Refresh() => node.UpdateProperties(null);
        }

        public AdvancedHardwareNode(int id, IHardwareTree hardwareTree, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, Func<string, object> propertyGetter, T owner)
            : base(id, hardwareTree, modifyHandler, propertyGetter)
        {
            Owner = owner;
        }

        public T Owner { get; }

        public Func<T, string> HardwareTypeGetter { set { HardwareType = value(Owner); } }

        /// <summary>The node's board number, name and description, read from the owner on each access.</summary>
        public Func<T, string> DsNumberGetter { get; set; }

        public Func<T, string> NameGetter { get; set; }

        public Func<T, string> DescriptionGetter { get; set; }

        public override string DSNumber
        {
            get { return DsNumberGetter != null ? DsNumberGetter(Owner) : base.DSNumber; }
            set { base.DSNumber = value; }
        }

        public override IHardwareProperty GetProperty(string name)
        {
            var getter = name == "Name" ? NameGetter : name == "Description" ? DescriptionGetter : null;
            return base.GetProperty(name) ?? (getter == null ? null : new HardwareProperty(name, getter(Owner)));
        }

        /// <summary>Whether a property may be changed; all may where null.</summary>
        public Func<string, bool> IsPropertyEditableFunctor { get; set; }

        /// <summary>Changes a property in the owner's place, where set.</summary>
        public torneTec.InterfaceDefinitions.PlatformManagement.Basic.Func<string, object> PropertySetterFunctor { get; set; }

        public override void SetProperty(string name, object value)
        {
            if (IsPropertyEditableFunctor != null && !IsPropertyEditableFunctor(name))
            {
                return;
            }
            if (PropertySetterFunctor != null)
            {
                PropertySetterFunctor(name, value);
            }
            else
            {
                base.SetProperty(name, value);
            }
        }
    }

    /// <summary>A hardware node over an object of the platform.</summary>
    public interface IAdvancedHardwareNode<T> : IHardwareNode
    {
        T Source { get; }
    }

    /// <summary>The kinds of properties of a node that a facade gives.</summary>
    public enum PropertyFacadeType
    {
        BoardProperty
    }

    /// <summary>Properties of a node that are read again on Refresh.</summary>
    public interface IPlatformFacade
    {
        void Refresh();
    }

    public static class AdvancedHardwareNodeFactory<T>
    {
        /// <summary>
        /// A node over the owner object, its changes reported to the handler of updated properties.
        /// </summary>
        public static AdvancedHardwareNode<T> GetNew(int id, IHardwareTree hardwareTree, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, Func<string, object> propertyGetter, EventHandler<PropertiesUpdatedEventArgs> propertiesUpdatedHandler, T owner)
        {
            var node = new AdvancedHardwareNode<T>(id, hardwareTree, modifyHandler, propertyGetter, owner);
            if (propertiesUpdatedHandler != null)
            {
                node.PropertiesUpdated += propertiesUpdatedHandler;
            }
            return node;
        }
    }

    /// <summary>
    /// A platform's hardware tree.
    /// </summary>
    public class HardwareTree : IHardwareTree
    {
        public HardwareTree(IPlatformObject ownerPlatform)
        {
            OwnerPlatform = ownerPlatform;
        }

        public IPlatformObject OwnerPlatform { get; }

        public IHardwareNode Root { get; set; }

        IEnumerable<IHardwareNode> IHardwareTree.FindNodes(Predicate<IHardwareNode> match) => FindNodes(new Func<IHardwareNode, bool>(match));

        public IEnumerable<IHardwareNode> FindNodes(Func<IHardwareNode, bool> predicate)
        {
            var found = new List<IHardwareNode>();
            if (Root != null)
            {
                Collect(Root, predicate, found);
            }
            return found;
        }

        private static void Collect(IHardwareNode node, Func<IHardwareNode, bool> predicate, List<IHardwareNode> found)
        {
            if (predicate(node))
            {
                found.Add(node);
            }
            foreach (var child in node.Children)
            {
                Collect(child, predicate, found);
            }
        }
    }
}
