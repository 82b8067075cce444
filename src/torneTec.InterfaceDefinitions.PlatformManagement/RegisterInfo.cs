using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// What a platform is registered from and kept in the recent hardware with: its type (the
    /// name of a <see cref="PlatformType"/> value), name, connection and settings; a cluster holds
    /// its members as children.
    /// </summary>
    public interface IPlatformRegisterInfo
    {
        string Name { get; set; }

        string PlatformType { get; set; }

        string IPAddress { get; set; }

        InterfaceConnectionType ConnectionType { get; set; }

        int PortAddress { get; set; }

        string SerialNumber { get; set; }

        string MACAddress { get; set; }

        string AliasName { get; set; }

        string BoardName { get; set; }

        string DSNumber { get; set; }

        /// <summary>Registered at the last session: registered again on refresh.</summary>
        bool Active { get; set; }

        IDictionary<string, object> Configuration { get; }

        IEnumerable<IPlatformRegisterInfo> Children { get; }
    }

    /// <summary>
    /// A register info that a user hands to the platform management to register its platform.
    /// </summary>
    public interface IPlatformRegistrationInfo : IPlatformRegisterInfo
    {
    }

    /// <summary>
    /// The platforms that were registered in this and the earlier sessions.
    /// </summary>
    public interface IRecentHardware
    {
        /// <summary>
        /// The register infos of the types (all types for null), with the children of clusters
        /// where asked.
        /// </summary>
        IEnumerable<IPlatformRegisterInfo> GetItems(IEnumerable<PlatformType> platformTypes, bool includeChildren = false);

        /// <summary>Stores the changed register infos.</summary>
        void UpdateItems(IEnumerable<IPlatformRegisterInfo> registerInfos);
    }

    /// <summary>
    /// The register infos of the registered platforms and the recent hardware.
    /// </summary>
    public interface IPlatformRegisterInfoServer
    {
        IRecentHardware RecentHardware { get; }

        IEnumerable<IPlatformRegisterInfo> RegisteredPlatforms { get; }

        void AddRegisterInfo(IEnumerable<IPlatformRegisterInfo> registerInfos);
    }

    /// <summary>
    /// Gives the unique platform names.
    /// </summary>
    public interface IPlatformNameServer
    {
        /// <summary>The default name of a platform of the type.</summary>
        string GetDefaultName(PlatformType platformType);

        /// <summary>The name, made unique among the platforms by a number where it is taken.</summary>
        string CreatePlatformName(string name);
    }

    public enum PlatformObjectType
    {
        Physical,
        Virtual,
        All
    }

    /// <summary>
    /// Keeps the platforms of the platform management.
    /// </summary>
    public interface IPlatformObjectManager
    {
        IPlatformRegisterInfoServer PlatformRegisterInfoServer { get; }

        IPlatformNameServer PlatformNameServer { get; }

        IEnumerable<IPlatformObject> GetPlatformObjects(PlatformObjectType type, System.Func<IPlatformObject, bool> predicate);

        IPlatformObject FindPlatform(PlatformObjectType type, System.Func<IPlatformObject, bool> predicate);
    }

    public interface IPlatformObjectManager2 : IPlatformObjectManager
    {
        IEnumerable<IPlatformObject> GetRegisteredPlatforms(System.Func<IPlatformObject, bool> predicate);
    }

    /// <summary>
    /// Finds the platforms of its type and registers them.
    /// </summary>
    public interface IPlatformSeeker
    {
        PlatformType ProvidedPlatformType { get; }

        bool IsRegisterable { get; }

        IEnumerable<IPlatformObject> RegisterPlatforms(IEnumerable<IPlatformRegisterInfo> platformRegInfos);

        /// <summary>Registers the active platforms of the recent hardware.</summary>
        bool SeekRecentPlatforms();
    }
}
