/*
 * Turns exchange-format XML into model objects through the Access's data aspect, and builds that
 * XML from device elements. AdoptInventory opens a write transaction unless one is already
 * running, reads each stream, and on a model or format error rolls back and returns a failure.
 * Read walks an Entity recursively. It generates an object of the entity's type, sets each
 * Property through a typed data accessor found by trying a fixed list of value types, and adds
 * each child of a Relation under that relation. A change the model refuses surfaces as an
 * exception through Check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.CorePlatformManagement.ConnectionHandling;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.CorePlatformManagement.InventoryReader
{
    /// <summary>
    /// Adopts inventories into a data model. An inventory is in the exchange format:
    /// <c>&lt;Entity type="ProcessingUnit"&gt;&lt;Property name="Name"&gt;value&lt;/Property&gt;&lt;Relation name="ToAttachedBoards"&gt;&lt;Entity .../&gt;&lt;/Relation&gt;&lt;/Entity&gt;</c>;
    /// a property's value takes the type the model gives it. An entity read under a parent is related to
    /// it by the relation of its type (ProcessingUnit: ToProcessingUnits, Rack: ToRacks).
    /// </summary>
    public class InventoryReader
    {
        /// <summary>
        /// Only these entity types are related to a parent passed to ReadInventory; an entity of
        /// any other type is returned unrelated.
        /// </summary>
        private static readonly Dictionary<string, string> s_ParentRelations = new Dictionary<string, string> { { "ProcessingUnit", "ToProcessingUnits" }, { "Rack", "ToRacks" } };
        /// <summary>
        /// The order matters: SetValue takes the first type for which the model gives an accessor,
        /// so string is tried before any numeric type.
        /// </summary>
        private static readonly Type[] s_ValueTypes = { typeof(string), typeof(int), typeof(long), typeof(uint), typeof(double), typeof(bool) };

        // The device's attributes and child elements under the model's names.
        private static readonly Dictionary<string, string> s_Properties = new Dictionary<string, string>
            { { "Name", "Name" }, { "Type", "BoardType" }, { "Address", "IPAddress" }, { "Serial", "SerialNumber" }, { "Firmware", "FirmwareVersion" }, { "MacAddress", "MacAddress" }, { "Cores", "NumberOfCores" } };
        /// <summary>
        /// Child elements with other names are left out of the inventory, as attributes missing
        /// from s_Properties are.
        /// </summary>
        private static readonly Dictionary<string, string> s_Children = new Dictionary<string, string>
            { { "IOUnit", "ToAttachedBoards" }, { "EthernetAdapter", "ToEthernetAdapter" }, { "EthernetSwitch", "ToEthernetSwitch" } };

        private readonly Access m_Access;

        private InventoryReader(Access access)
        {
            m_Access = access;
        }

        /// <summary>The processing unit read last.</summary>
        public IObjectBase LastProcessingUnit { get; private set; }

        public static InventoryReader GetInventoryReader(Access access) => new InventoryReader(access);

        /// <summary>A unit of the smart-device stand-in as its inventory.</summary>
        public static XDocument Inventory(XElement unit)
        {
            // The unit becomes the root Entity, so ReadInventory with a parent relates it through
            // ToProcessingUnits.
            return new XDocument(Entity("ProcessingUnit", unit));
        }

        private static XElement Entity(string type, XElement device)
        {
            // For example, a device with Serial="A1", Cores="4" and an IOUnit child becomes
            // Properties SerialNumber and NumberOfCores plus a ToAttachedBoards Relation holding
            // an IOUnit Entity, built by the same recursion.
            return new XElement("Entity", new XAttribute("type", type),
                device.Attributes().Where(a => s_Properties.ContainsKey(a.Name.LocalName)).Select(a => new XElement("Property", new XAttribute("name", s_Properties[a.Name.LocalName]), a.Value)),
                device.Elements().Where(c => s_Children.ContainsKey(c.Name.LocalName)).Select(c => new XElement("Relation", new XAttribute("name", s_Children[c.Name.LocalName]), Entity(c.Name.LocalName, c))));
        }

        /// <summary>The inventory of a binary inventory file (the GZip-compressed inventory).</summary>
        public static Stream ConvertIBinFile(string ibinFile)
        {
            var result = new MemoryStream();
            // The whole file is decompressed into memory, so the returned stream no longer depends
            // on the file.
            using (var file = new GZipStream(File.OpenRead(ibinFile), CompressionMode.Decompress))
            {
                file.CopyTo(result);
            }
            // Rewound, so that XDocument.Load reads from the start and not from the end left by
            // CopyTo.
            result.Position = 0;
            return result;
        }

        public static IResult AdoptInventory(Access access, IEnumerable<Stream> inventory)
        {
            var reader = GetInventoryReader(access);
            // A transaction already running is joined and left open for its owner; only a
            // transaction opened here is ended or rolled back here.
            var transaction = access.MetaInfoAspect.IsInWriteTransaction ? null : access.TransactionAspect.StartWriteTransaction(true, false);
            try
            {
                foreach (var stream in inventory)
                {
                    reader.ReadInventory(XDocument.Load(stream), null, null);
                }
            }
            catch (Exception e) when (e is AccessException || e is FormatException || e is System.Xml.XmlException)
            {
                // Objects from streams read before the error are undone only when the transaction
                // was opened here.
                if (transaction != null)
                {
                    access.TransactionAspect.RollbackWriteTranaction(transaction);
                }
                return CorePlatformManager.Fail("The inventory can't be adopted: " + e.Message);
            }
            if (transaction != null)
            {
                access.TransactionAspect.EndWriteTransaction(transaction);
            }
            return Result.Success;
        }

        /// <summary>
        /// Reads the inventory's entity into the model (within the running write transaction) and relates it to the parent.
        /// Where validate is given, an entity of the same type and serial number that it accepts is reused.
        /// </summary>
        public IObjectBase ReadInventory(XDocument inventory, IObjectBase parent, Func<IObjectBase, bool> validate)
        {
            var entity = Read(inventory.Root, validate);
            // The parent relation is looked up by the root entity's type, so only the root is
            // related to the parent; nested entities go through their own Relation elements.
            if (parent != null && s_ParentRelations.TryGetValue((string)inventory.Root.Attribute("type"), out var relation))
            {
                Check(m_Access.DataAspect.GetRelationAccessor(relation).Add(entity, parent));
            }
            return entity;
        }

        private IObjectBase Read(XElement element, Func<IObjectBase, bool> validate)
        {
            if (element.Name != "Entity")
            {
                throw new FormatException("'" + element.Name + "' is no entity.");
            }
            var type = (string)element.Attribute("type");
            // Reuse needs both a validate function and a SerialNumber property; without either, a
            // new object is always generated.
            var serial = element.Elements("Property").FirstOrDefault(p => (string)p.Attribute("name") == "SerialNumber")?.Value;
            // Candidates are the top nodes of the relation named after the type plus "Entities",
            // for example ProcessingUnitEntities. The first one with the same serial that validate
            // accepts is taken.
            var entity = validate == null || serial == null ? null : m_Access.DataAspect.GetRelationAccessor(type + "Entities").TopNodes
                .FirstOrDefault(e => serial == m_Access.DataAspect.GetDataAccessor<string>("SerialNumber").GetValue(e) && validate(e));
            if (entity != null)
            {
                // A reused object is returned as it is: the element's properties and relations are
                // not applied, and LastProcessingUnit is not updated.
                return entity;
            }
            entity = m_Access.DataAspect.GetGenerator<IObjectBase>(type).Generate();
            foreach (var property in element.Elements("Property"))
            {
                SetValue(entity, (string)property.Attribute("name"), property.Value);
            }
            foreach (var relation in element.Elements("Relation"))
            {
                var accessor = m_Access.DataAspect.GetRelationAccessor((string)relation.Attribute("name"));
                foreach (var child in relation.Elements())
                {
                    // Each child is read recursively with the same validate and added with the new
                    // entity as its parent, so a failed Add throws and stops the whole read.
                    Check(accessor.Add(Read(child, validate), entity));
                }
            }
            if (type == "ProcessingUnit")
            {
                // Set for nested processing units too, so after a read it holds the last one
                // finished, which is the root when the root is a processing unit.
                LastProcessingUnit = entity;
            }
            return entity;
        }

        private void SetValue(IObjectBase entity, string name, string value)
        {
            foreach (var type in s_ValueTypes)
            {
                object accessor;
                try
                {
                    // GetDataAccessor is generic, so it is called through reflection for each
                    // candidate type. An AccessException from the model arrives wrapped in
                    // TargetInvocationException.
                    accessor = typeof(DataAspect).GetMethod("GetDataAccessor").MakeGenericMethod(type).Invoke(m_Access.DataAspect, new object[] { name, new object[0] });
                }
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is AccessException && type != s_ValueTypes.Last())
                {
                    // Moves on to the next type; on the last type, the failure is rethrown below.
                    continue;
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    throw e.InnerException;
                }
                // The text is converted to the accessor's type with the invariant culture: "4" for
                // an int accessor becomes 4, and "2.5" stays "2.5" for a string accessor.
                Check((IResult)accessor.GetType().GetMethod("SetValue").Invoke(accessor, new[] { entity, Convert.ChangeType(value, type, CultureInfo.InvariantCulture) }));
                return;
            }
        }

        private static void Check(IResult result)
        {
            if (!result.Succeeded)
            {
                // The first message of the result is used when there is one, and otherwise a
                // generic text.
                throw new InvalidOperationException(result.MessageInformation?.First ?? "The model refused a change.");
            }
        }
    }
}
