/*
 * Wraps real-time application parts and hardware-node properties so that COM and automation
 * clients can read them. Identity values are fixed at construction, while state and property
 * values are read through delegates or the node on each access. ApplicationParts keeps parts that
 * already implement IPmApplicationPart and wraps the others in RealTimeApplicationPart, whose
 * state getter reads the source part. HardwareNodeBasedPropertiesCollection fixes its property
 * list when it is built. Both collections look items up by int position or by case-insensitive
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ComAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// A part of a real-time application as a processing unit reports it; alive while
    /// <see cref="IsAliveFunc"/> still finds its runtime id.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class RealTimeApplicationPart : IRealTimeApplicationPart, IPmApplicationPart
    {
        public RealTimeApplicationPart(uint id, string name, string hash, string path, string ip)
        {
            RuntimeID = id;
            Name = name;
            GUID = hash;
            FullPath = path;
            IPAddress = ip;
        }

        public Func<uint, bool> IsAliveFunc { get; set; }

        public Func<ApplicationState> StateGetterFunctor { get; set; }

        public uint RuntimeID { get; }

        public ulong ID => RuntimeID;

        public string Name { get; }

        public string GUID { get; }

        public string FullPath { get; }

        public string IPAddress { get; }

        public ApplicationState ApplicationState
        {
            get
            {
                // With no IsAliveFunc set, no liveness check is made. Once it is set and no longer
                // finds RuntimeID, reading the state throws a COMException instead of returning a
                // state.
                if (IsAliveFunc != null && !IsAliveFunc(RuntimeID))
                {
                    throw new COMException(Properties.Resources.ComExceptionAutomationObjectIsNotAlive);
                }

                // Without a state getter, or when it returns null, the state reads as Unknown.
                return StateGetterFunctor?.Invoke() ?? ApplicationState.Unknown;
            }
        }

        /// <summary>
        /// Through IPmApplicationPart, ID is the GUID string, not the numeric RuntimeID that the
        /// public ID returns.
        /// </summary>
        string IPmApplicationPart.ID => GUID;

        ApplicationState IPmApplicationPart.State => ApplicationState;

        /// <summary>
        /// Each access builds a new collection over a null node. Null is not a SimpleHardwareNode,
        /// so the list built by the constructor is empty and Count is 0.
        /// </summary>
        IPmProperties IPmApplicationPart.Properties => new Automation.HardwareNodeBasedPropertiesCollection(null);
    }

    /// <summary>
    /// The parts of an application for COM clients, taken anew from the getter on each access.
    /// </summary>
    public class RealTimeApplicationParts : IComAccessibleApplicationParts, IEnumerable
    {
        private readonly Func<IEnumerable<IRealTimeApplicationPart>> partsGetter;

        public RealTimeApplicationParts(Func<IEnumerable<IRealTimeApplicationPart>> partsGetter)
        {
            this.partsGetter = partsGetter;
        }

        /// <summary>
        /// partsGetter runs on each enumeration. ToList takes a snapshot, so each enumeration can
        /// yield different parts.
        /// </summary>
        public IEnumerator GetEnumerator() => partsGetter().ToList().GetEnumerator();
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The parts of an application for automation clients: by index or by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ApplicationParts : IPmApplicationParts
    {
        private readonly List<IPmApplicationPart> parts;

        public ApplicationParts(IEnumerable<IRealTimeApplicationPart> parts, IPlatformObject owner)
        {
            // Wrapped parts get no IsAliveFunc, so their state is never checked for liveness.
            // StateGetterFunctor closes over the source part, so the state is read live on each
            // access.
            this.parts = parts.Select(part => part as IPmApplicationPart ?? new RealTimeApplicationPart((uint)part.ID, part.Name, part.GUID, part.FullPath, part.IPAddress) { StateGetterFunctor = () => part.ApplicationState }).ToList();
        }

        public int Count => parts.Count;

        /// <summary>
        /// Uses the same ordinal case-insensitive match as Item, so "model" finds a part named
        /// "Model".
        /// </summary>
        public bool Contains(string RTAppName) => parts.Any(part => string.Equals(part.Name, RTAppName, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => parts.GetEnumerator();

        public IPmApplicationPart Item(object Index)
        {
            // An int is taken as a position, and an index out of range makes the list indexer
            // throw. Any other non-string Index becomes null for the name match, which then finds
            // no part unless a part's name is null, so ArgumentException is thrown.
            if (Index is int index)
            {
                return parts[index];
            }

            return parts.FirstOrDefault(part => string.Equals(part.Name, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No application part '" + Index + "'.");
        }
    }

    /// <summary>
    /// The properties of a hardware node for automation clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class HardwareNodeBasedPropertiesCollection : IPmProperties
    {
        private readonly List<IPmProperty> properties;

        public HardwareNodeBasedPropertiesCollection(IHardwareNode node) : this(node, null)
        {
        }

        /// <summary>The node's properties; the specific getter gives a property in the node's place (null: the node's).</summary>
        public HardwareNodeBasedPropertiesCollection(IHardwareNode node, Func<string, IPmProperty> specificPropertyGetter)
        {
            // Only a SimpleHardwareNode yields properties, and its names are taken once here. When
            // specificPropertyGetter returns null for a name, a NodeProperty bound to the node is
            // used instead.
            properties = (node as HardwareNodes.SimpleHardwareNode)?.PropertyNames.Select(name => specificPropertyGetter?.Invoke(name) ?? new NodeProperty(node, name)).ToList() ?? new List<IPmProperty>();
        }

        public int Count => properties.Count;

        /// <summary>
        /// A non-string Index is compared as null, so it matches only a property whose name is
        /// null.
        /// </summary>
        public bool Contains(object Index) => properties.Any(p => string.Equals(p.Name, Index as string, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => properties.GetEnumerator();

        public IPmProperty Item(object Index)
        {
            if (Index is int index)
            {
                return properties[index];
            }

            return properties.FirstOrDefault(p => string.Equals(p.Name, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No property '" + Index + "'.");
        }

        private sealed class NodeProperty : IPmProperty
        {
            private readonly IHardwareNode node;

            public NodeProperty(IHardwareNode node, string name)
            {
                this.node = node;
                Name = name;
            }

            public string Name { get; }

            public bool IsReadOnly => false;

            /// <summary>
            /// Type reads the node's current value each time and gives an empty string while the
            /// value is null.
            /// </summary>
            public string Type => Value?.GetType().Name ?? string.Empty;

            public object Value
            {
                // Nothing is cached: the get reads the node on every access, and the set writes
                // straight to it.
                get { return node.GetProperty(Name)?.Value; }
                set { node.SetProperty(Name, value); }
            }
        }
    }

    /// <summary>
    /// An application's property whose value is read on each access.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartApplicationProperty : IPmProperty
    {
        private readonly Func<string, object> valueGetter;

        public SmartApplicationProperty(string name, Func<string, object> valueGetter)
        {
            Name = name;
            this.valueGetter = valueGetter;
        }

        public string Name { get; }

        public bool IsReadOnly => true;

        /// <summary>
        /// Type calls valueGetter on each access, so it follows the value's current runtime type.
        /// </summary>
        public string Type => Value?.GetType().Name ?? string.Empty;

        public object Value
        {
            get { return valueGetter(Name); }
            // The property is read-only, so every assignment throws a COMException.
            set { throw new COMException("The property " + Name + " is read only."); }
        }
    }
}
