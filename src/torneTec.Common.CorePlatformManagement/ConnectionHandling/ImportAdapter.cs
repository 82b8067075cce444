using System;
using System.IO;
using System.Xml.Linq;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.CorePlatformManagement.Operations;

namespace torneTec.Common.CorePlatformManagement.ConnectionHandling
{
    /// <summary>Plugs the import of data sets (the exchange format of InventoryReader, one Entity or a root holding Entities) into 018's Topology.</summary>
    public static class ImportAdapter
    {
        public static void RegisterImportOperations()
        {
            Topology.Setter.ImportFunctor = (access, stream) =>
            {
                var document = XDocument.Load(stream);
                var entities = document.Root.Name == "Entity" ? new[] { document.Root } : System.Linq.Enumerable.ToArray(document.Root.Elements("Entity"));
                var inventories = Array.ConvertAll(entities, e => (Stream)new MemoryStream(System.Text.Encoding.UTF8.GetBytes(e.ToString())));
                return entities.Length == 0 ? CorePlatformManager.Fail("The data set holds no entity.") : InventoryReader.InventoryReader.AdoptInventory(access, inventories);
            };
        }
    }
}
