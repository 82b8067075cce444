using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.CorePlatformManagement.Initialization;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// The result of an operation on the smart platforms' data model.
    /// </summary>
    public class OperationResult
    {
        public OperationResult(bool succeeded, string message)
        {
            Succeeded = succeeded;
            Message = message;
        }

        public bool Succeeded { get; }

        public string Message { get; }
    }

    /// <summary>
    /// The data model of the smart platforms (the CorePlatformManagement model behind 018's
    /// AccessPlatformSynchronisation, set up once through 002's Initialization): each registered
    /// smart platform's entity with its processing units' inventory, read as the platform's hardware tree.
    /// </summary>
    public sealed class SmartSynchronizer
    {
        private static readonly Lazy<SmartSynchronizer> instance = new Lazy<SmartSynchronizer>(() => new SmartSynchronizer());

        // The roles of the model's entity types.
        private static readonly Dictionary<string, string[]> roles = new Dictionary<string, string[]>
        {
            { "ProcessingUnit", new[] { "ProcessingUnit", "Rtpc", "ProcessorBoard" } },
            { "IOUnit", new[] { "IOUnit", "Unit" } },
            { "Rack", new[] { "Rack" } },
            { "Slot", new[] { "Slot" } },
            { "EthernetAdapter", new[] { "EthernetAdapter" } },
            { "EthernetSwitch", new[] { "EthernetSwitch" } },
            { "Platform", new[] { "Platform" } },
        };

        private readonly Dictionary<string, IDisposable> handles = new Dictionary<string, IDisposable>();

        private readonly string[] relations;

        private SmartSynchronizer()
        {
            Initialization.BasicInitialization1();
            Access = AccessPlatformSynchronisation.CreateAccessInstance();
            Synchronizer = AccessPlatformSynchronisation.GetSynchronizer(Access);
            using (var model = typeof(SmartSynchronizer).Assembly.GetManifestResourceStream("torneTec.CorePlatformManagement.xml"))
            {
                relations = XDocument.Load(model).Descendants().Where(e => e.Name.LocalName == "RelationPair").Select(e => (string)e.Attribute("name")).ToArray();
            }
        }

        public static SmartSynchronizer Instance => instance.Value;

        /// <summary>The model of a platform (by name) was changed by a hardware configuration.</summary>
        public event EventHandler<string> HardwareConfigurationChanged;

        public Access Access { get; }

        public IDisposable Synchronizer { get; }

        /// <summary>
        /// Finds the platform at the addresses on the network; its handle, or null where no unit of
        /// the family answers.
        /// </summary>
        public IDisposable ScanPlatform(IEnumerable<string> addresses, Platform.ProductFamily family)
        {
            var handle = Platform.CreatePlatformHandle(addresses.Select(a => IPAddress.TryParse(a, out var ip) ? ip : Dns.GetHostAddresses(a)[0]).ToList(), family);
            if (!Platform.ScanForPlatform(handle, true).Succeeded)
            {
                handle.Dispose();
                return null;
            }
            return handle;
        }

        /// <summary>The information of each processing unit of the platform (Type, Name, IPAddress, SerialNumber, FirmwareVersion, MacAddress, Cluster).</summary>
        public IEnumerable<IFunction<string, object>> GetPlatformInformation(IDisposable handle)
        {
            return Platform.GetPlatformInformation(handle, out var information).Succeeded ? information : new IFunction<string, object>[0];
        }

        /// <summary>Adds the platform of the handle under its name to the model, with its inventory; its entity.</summary>
        public IObjectBase AddPlatform(string platformName, IDisposable handle)
        {
            lock (handles)
            {
                RemovePlatform(platformName);
                handles[platformName] = handle;
                return AccessPlatformSynchronisation.AddPlatformToSynchronizer(handle, Synchronizer, true, true);
            }
        }

        public void RemovePlatform(string platformName)
        {
            lock (handles)
            {
                if (handles.TryGetValue(platformName, out var handle))
                {
                    handles.Remove(platformName);
                    AccessPlatformSynchronisation.RemovePlatformFromSynchronizer(handle, Synchronizer, true);
                }
            }
        }

        /// <summary>The handle of the registered platform of the name, or null.</summary>
        public IDisposable GetPlatformHandle(string platformName)
        {
            lock (handles)
            {
                return handles.TryGetValue(platformName, out var handle) ? handle : null;
            }
        }

        public string GetEntityType(IObjectBase objectBase)
        {
            return objectBase == null ? null : Access.DataAspect.GetDataAccessor<string>("EntityTypeName").GetValue(objectBase);
        }

        /// <summary>Whether the two are the same entity of the model (the kernel may hand out an entity under several objects).</summary>
        public bool IsSame(IObjectBase first, IObjectBase second)
        {
            return ReferenceEquals(first, second) || (first != null && second != null && Access.DataAspect.GetDataAccessor<long>("EntityId").GetValue(first) == Access.DataAspect.GetDataAccessor<long>("EntityId").GetValue(second));
        }

        /// <summary>Whether the entity plays the role (its type, or a role of its type).</summary>
        public bool IsOfRole(IObjectBase objectBase, string role)
        {
            var type = GetEntityType(objectBase);
            return type != null && roles.TryGetValue(type, out var typeRoles) && typeRoles.Contains(role);
        }

        /// <summary>The value of the entity's property as text; null where its type has none.</summary>
        public object GetValue(IObjectBase objectBase, string property)
        {
            foreach (var type in new[] { typeof(string), typeof(int) })
            {
                try
                {
                    var accessor = typeof(DataAspect).GetMethod("GetDataAccessor").MakeGenericMethod(type).Invoke(Access.DataAspect, new object[] { property, new object[] { GetEntityType(objectBase) } });
                    return accessor.GetType().GetMethod("GetValue").Invoke(accessor, new object[] { objectBase });
                }
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is AccessException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// The entities related to the entity forward (its children) or backward (its parent) by the
        /// relation; "ToSubsidiary" stands for all of the model's relations.
        /// </summary>
        public IEnumerable<IObjectBase> Related(string relation, IObjectBase objectBase, bool forward)
        {
            var result = new List<IObjectBase>();
            foreach (var name in relation == "ToSubsidiary" ? relations : new[] { relation })
            {
                var accessor = Access.DataAspect.GetRelationAccessor(name);
                try
                {
                    result.AddRange(forward ? accessor.Children(objectBase) : accessor.PreSet.Where(p => accessor.Children(p).Contains(objectBase)));
                }
                catch (AccessException)
                {
                }
            }
            return result;
        }

        /// <summary>The nodes below (or above) the node whose entities the relation relates to the node's entity.</summary>
        public IEnumerable<SmartHardwareNode> ToRelatedHardwareNodes(string relation, SmartHardwareNode node, bool forward)
        {
            var related = Related(relation, node.Source, forward).ToList();
            var candidates = forward ? node.Children : new[] { node.Parent };
            return candidates.OfType<SmartHardwareNode>().Where(n => related.Any(r => IsSame(r, n.Source))).ToList();
        }

        /// <summary>
        /// Reads the hardware configuration (.htfx) into the model under the platform of the name.
        /// </summary>
        public OperationResult InitializeHardwareConfiguration(string platformName, string htfxFilePath)
        {
            var handle = GetPlatformHandle(platformName);
            if (handle == null)
            {
                return new OperationResult(false, "The platform " + platformName + " is not registered.");
            }
            IResult result;
            using (var stream = File.OpenRead(htfxFilePath))
            {
                result = AccessPlatformSynchronisation.InitializeHardwareConfiguration(handle, Synchronizer, stream);
            }
            if (result.Succeeded)
            {
                HardwareConfigurationChanged?.Invoke(this, platformName);
            }
            return new OperationResult(result.Succeeded, result.MessageInformation?.First);
        }
    }
}
