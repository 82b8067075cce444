using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces
{
    /// <summary>
    /// Why a hardware node reports a change to its platform.
    /// </summary>
    public enum HardareNodeModifyReason
    {
        PropertyChanged,
        NodeAdded,
        NodeRemoved
    }

    /// <summary>
    /// A named value of a hardware node.
    /// </summary>
    public interface IHardwareProperty
    {
        string Name { get; }

        object Value { get; }
    }

    /// <summary>
    /// The properties of a hardware node, by name.
    /// </summary>
    public interface IHardwareProperties
    {
        /// <summary>Tells the node's listeners that the properties (null: all) changed.</summary>
        void UpdateProperties(IEnumerable<string> propertyNames);

        /// <summary>The property of the name, or null.</summary>
        IHardwareProperty GetProperty(string name);

        void SetProperty(string name, object value);
    }

    /// <summary>
    /// A node of a platform's hardware tree (interface, processor board, application, ...).
    /// </summary>
    public interface IHardwareNode : IHardwareProperties
    {
        /// <summary>The kind of the node ("ProcessorBoard", ...).</summary>
        string HardwareType { get; }

        string Name { get; }

        /// <summary>The board or unit number of the node ("DS6001ProcessingUnit", or its board type such as ds1006), or null.</summary>
        string DSNumber { get; }

        IHardwareNode Parent { get; }

        IEnumerable<IHardwareNode> Children { get; }

        IHardwareTree HardwareTree { get; }

        void RefreshUpdateElements();

        /// <summary>Raised when the node goes, e.g. with its disconnected system.</summary>
        event EventHandler Disposing;
    }

    /// <summary>
    /// A platform's hardware tree.
    /// </summary>
    public interface IHardwareTree
    {
        /// <summary>The platform whose tree it is.</summary>
        IPlatformObject OwnerPlatform { get; }

        IHardwareNode Root { get; }

        /// <summary>The nodes of the tree that match.</summary>
        IEnumerable<IHardwareNode> FindNodes(Predicate<IHardwareNode> match);
    }
}
