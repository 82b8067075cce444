using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces
{
    /// <summary>
    /// A multiprocessor system: its members (processor boards linked by Gigalink), their system
    /// type and processor names, and the check of their Gigalink topology.
    /// </summary>
    public interface IMPConfiguration
    {
        int ConfigurationMode { get; set; }

        ConnectionState ConnectionState { get; }

        /// <summary>The processor name of the member at the position (int) or of the name (string).</summary>
        string GetProcessorName(object index);

        bool IsAutomated { get; }

        IPlatformObjectGroup Platforms { get; }

        /// <summary>The platform type of the members (the first member decides it).</summary>
        PlatformType SystemType { get; set; }

        /// <summary>Checks that the members are linked to each other and to no other board; true where they are.</summary>
        bool CheckMpTopology();

        bool TopologyCheckEnabled { get; set; }
    }

    /// <summary>
    /// A multiprocessor platform, as the automation sees its members.
    /// </summary>
    public interface IMultiprocessorPlatform
    {
        IPlatformCollection Platforms { get; }
    }

    /// <summary>
    /// The members of a multiprocessor system.
    /// </summary>
    public interface IPlatformObjectGroup
    {
        IEnumerator<IPlatformObject> GetEnumerator();

        event EventHandler<CollectionEventArgs> PlatformInserted;

        event EventHandler<CollectionEventArgs> PlatformRemoved;

        int Count { get; }

        IPlatformObject Add(PlatformType PlatformType);

        bool Contains(object index);

        bool ContainsKey(string key);

        IPlatformObject Find(Predicate<IPlatformObject> match);

        IEnumerable<IPlatformObject> FindAll(Predicate<IPlatformObject> match);

        void Insert(IPlatformObject platform);

        /// <summary>Inserts the member without raising <see cref="PlatformInserted"/>.</summary>
        void InsertNoAddChildEvent(IPlatformObject platform);

        /// <summary>The member at the position (int) or of the name (string), or null.</summary>
        IPlatformObject Item(object index);

        bool Remove(object Index);

        bool RemoveAll();

        bool Replace(string key, IPlatformObject NewPlatform);

        bool UpdateKey(IPlatformObject ExistingPlatform, string NewKey);
    }

    /// <summary>
    /// The members of a multiprocessor system as the automation enumerates them.
    /// </summary>
    public interface IPlatformCollection
    {
        int Count { get; }

        IEnumerator GetEnumerator();

        ICommonPlatform Item(object index);

        bool Contains(object index);

        /// <summary>The members that match.</summary>
        IEnumerable<IPlatformObjectBase> FindAll(Predicate<IPlatformObjectBase> match);
    }

    /// <summary>
    /// A member that came into or left the group.
    /// </summary>
    public class CollectionEventArgs : EventArgs
    {
        public CollectionEventArgs(IPlatformObject platform)
        {
            Platform = platform;
        }

        public IPlatformObject Platform { get; }
    }

    /// <summary>
    /// A member that is to be shown or hidden.
    /// </summary>
    public class SetVisibilityEventArgs : EventArgs
    {
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// A multiprocessor system's Gigalink topology as an INI file (Topology.inf).
    /// </summary>
    public interface IMPConfiguration2
    {
        torneTec.PlatformManagement.Foundation.Utils.IIniFile GetMPTopologyFile();
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Foundation.BDS
{
}

namespace torneTec.InterfaceDefinitions.MessageHandler
{
}
