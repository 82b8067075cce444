/*
 * Keeps entities, per-type top-node sets and per-relation source-entity sets in one bounded
 * least-recently-used map keyed by their long ids. Misses are loaded from the data kernel's
 * database, and the least recently used entry is evicted once the capacity is reached. A
 * dictionary finds each key's linked-list node; reads move a hit to the tail, and inserts evict
 * from the head. Every lookup and load goes through one lock, and loading an entity clears a
 * shared flag so that an AddEntity call made while its generator runs creates no database row. Top
 * nodes of meta entity types are held apart in plain dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.Generators;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
    /// <summary>
    /// A LRU cache.
    /// </summary>
    internal class CacheLRU : ICache
    {
        private const bool LoadEverythingThatsEditedIntoTheCache = true;
        private const bool RemoveDeletedEntitiesFromCache = false;

        private readonly DataKernelTemplate<DataKernelORM> dataKernel;
        private readonly int capacity;
        /// <summary>
        /// Maps a key to its node in lrulist so a hit can be found and moved in constant time;
        /// entities, top-node sets and source-entity sets all share this one key space and one
        /// capacity.
        /// </summary>
        private readonly Dictionary<long, LinkedListNode<Entry>> map;
        /// <summary>
        /// Ordered from least recently used at First to most recently used at Last; eviction takes
        /// First.
        /// </summary>
        private readonly LinkedList<Entry> lrulist;

        /// <summary>
        /// Top nodes of meta entity types, one dictionary per type; kept outside map and lrulist,
        /// so they are never evicted, never loaded from the database and survive Clear.
        /// </summary>
        private readonly Dictionary<EntityType, Dictionary<long, IObjectBase>> metaEntityTypeTopNodes;
        /// <summary>
        /// Read by AddEntity and switched off only while an entity load runs; both happen under
        /// lockObject.
        /// </summary>
        private bool createEntitiesInDatabase;

        private readonly object lockObject = new object();

        internal CacheLRU(DataKernelTemplate<DataKernelORM> dataKernel, int capacity)
        {
            this.dataKernel = dataKernel;
            this.capacity = capacity;

            // The capacity doubles as the dictionary's initial size, so a negative value throws
            // ArgumentOutOfRangeException here; zero passes here but makes the first AddEntry
            // throw, as there is nothing to evict.
            this.map = new Dictionary<long, LinkedListNode<Entry>>(this.capacity);
            this.lrulist = new LinkedList<Entry>();

            this.metaEntityTypeTopNodes = new Dictionary<EntityType, Dictionary<long, IObjectBase>>();
            this.createEntitiesInDatabase = true;
        }

        public void AddEntity(EntityBase entity)
        {
            // Under the lock of the loads, which turn the creation of rows off while they run
            lock (this.lockObject)
            {
                // An id already in the map keeps its old entry, yet the database row is still
                // created when the flag is set.
                this.AddEntry(entity.Id, entity);

                if (createEntitiesInDatabase)
                {
                    dataKernel.Complement.Database.CreateEntity(entity.EntityType, entity.Id);
                }
            }
        }

        public void RemoveEntity(EntityBase entity)
        {
            // Only the database row is deleted; the cached entry and any cached top-node or
            // source-entity set holding the id are left unchanged.
            dataKernel.Complement.Database.DeleteEntity(entity.EntityType, entity.Id);
        }

        public bool TryGetEntity(IObjectBase iObjectBase, out EntityBase entity)
        {
            if (iObjectBase == null)
            {
                entity = null;
                return false;
            }

            // An entity passed in is returned as is, without a cache lookup, so its recency is not
            // updated.
            entity = iObjectBase as EntityBase;
            if (entity != null)
            {
                return true;
            }

            // Any other non-null IObjectBase must be an EntityId; otherwise the cast throws
            // InvalidCastException.
            var entityId = (EntityId)iObjectBase;

            return this.TryGetEntity(entityId, out entity);
        }

        public bool TryGetEntity(EntityId entityId, out EntityBase entity)
        {
            if (entityId == null)
            {
                entity = null;
                return false;
            }

            // Fast path; TryGetEntry takes the lock itself, so both this check and the one below
            // are synchronized.
            if (this.TryGetEntry(entityId.Id, out entity))
            {
                return true;
            }

            lock (this.lockObject)
            {
                // Double-checked locking pattern
                if (this.TryGetEntry(entityId.Id, out entity))
                {
                    return true;
                }

                // Turned off so that the AddEntity call made while generating a loaded entity does
                // not create a second row for a record that already exists in the database; set
                // back to true after Load, or when the load fails.
                createEntitiesInDatabase = false;
                try
                {
                    // Returns the stored property values and, through the out parameter, the id of
                    // the entity's type, which selects the generator below.
                    IEnumerable<object> dbValues = dataKernel.Complement.Database.LoadProperties(entityId.Id, out long entityTypeId);

                    var entityType = (EntityType)((EntitySet)this.dataKernel.GetRelationAccessor("EntityTypeEntities")).Get(entityTypeId);

                    ((IKernelGenerator)entityType.EntityGenerator).GenerateUnchecked(entityType, entityId.Id, null);

                    // The indexer succeeds only if generating the entity added it to the map, as
                    // AddEntity does; if that call happens on this thread, it can take the lock
                    // again because C# locks are reentrant. With no entry, KeyNotFoundException is
                    // thrown.
                    entity = (EntityBase)map[entityId.Id].Value.value;
                    // The entry is already cached at this point, so if Load throws, the entity
                    // stays in the map without its values.
                    entity.Load(dbValues);
                }
                finally
                {
                    createEntitiesInDatabase = true;
                }

                // Reached only after a successful load; every failure above propagates as an
                // exception, so a non-null id never yields false.
                return true;
            }
        }

        public bool TryGetEntityId(IObjectBase iobjectBase, out EntityId entityId)
        {
            if (iobjectBase == null)
            {
                entityId = null;
                return false;
            }

            var entity = iobjectBase as EntityBase;
            if (entity != null)
            {
                // No cache lookup or database call is made; any non-null input gives true.
                entityId = entity.EntityId;
            }
            else
            {
                entityId = (EntityId)iobjectBase;
            }

            return true;
        }

        public IEnumerable<IObjectBase> GetTopNodes(EntityType entityType)
        {
            if (entityType.IsMetaEntity)
            {
                // Values is a live view of the dictionary, not a copy.
                return this.GetMetaEntityTypeTopNodesInternal(entityType).Values;
            }

            // Cast is lazy and wraps the cached set itself, so later AddTopNode or RemoveTopNode
            // calls show through, and changing the set while it is enumerated throws
            // InvalidOperationException.
            return this.GetTopNodesInternal(entityType, false).Cast<IObjectBase>();
        }

        public IObjectBase GetTopNode(EntityType entityType, EntityId entityId)
        {
            if (entityType.IsMetaEntity)
            {
                this.GetMetaEntityTypeTopNodesInternal(entityType).TryGetValue(entityId.Id, out IObjectBase iObjectBase);

                return iObjectBase;
            }

            // Membership uses EntityId equality; on a hit, the caller's own id object is returned,
            // not the stored one.
            if (this.GetTopNodesInternal(entityType, false).Contains(entityId))
            {
                return entityId;
            }

            return null;
        }

        public void AddTopNode(EntityType entityType, IObjectBase topNode)
        {
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)topNode;
                // Dictionary.Add throws ArgumentException when the id is already registered for
                // this type; a topNode that is not an EntityBase makes the cast throw.
                this.GetMetaEntityTypeTopNodesInternal(entityType).Add(entity.Id, topNode);

                return;
            }

            // On a miss, the type's set is first loaded from the database, which may evict another
            // cache entry; the add then changes only that cached set.
            HashSet<EntityId> topNodesInternal = this.GetTopNodesInternal(entityType, true);
            if (topNodesInternal != null)
            {
                this.TryGetEntityId(topNode, out EntityId entityId);

                topNodesInternal.Add(entityId);
            }
        }

        public void RemoveTopNode(EntityType entityType, IObjectBase topNode)
        {
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)topNode;
                // Removing an id that is not present does nothing.
                this.GetMetaEntityTypeTopNodesInternal(entityType).Remove(entity.Id);

                return;
            }

            HashSet<EntityId> topNodesInternal = this.GetTopNodesInternal(entityType, true);
            if (topNodesInternal != null)
            {
                this.TryGetEntityId(topNode, out EntityId entityId);

                topNodesInternal.Remove(entityId);
            }
        }

        public bool IsTopNode(EntityType entityType, IObjectBase node)
        {
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)node;

                return this.GetMetaEntityTypeTopNodesInternal(entityType).ContainsKey(entity.Id);
            }

            // Non-meta types ignore the top-node set: the node is resolved to its entity, loaded
            // if needed, and counts when its type matches and it is not deleted. TryGetEntity
            // returns true or throws for any non-null node, so false comes only from a null node.
            if (this.TryGetEntity(node, out EntityBase entity1))
            {
                if (entity1.EntityType != entityType)
                {
                    return false;
                }

                return entity1.Deleted.IsFalse;
            }

            return false;
        }

        public IEnumerable<EntityId> GetSourceEntities(Relation relation)
        {
            // Each relation's set is loaded from the database on first use and cached under the
            // relation's id in the shared map.
            return this.GetSourceEntitiesInternal(relation, false);
        }

        public void AddSourceEntity(Relation relation, EntityId sourceEntity)
        {
            HashSet<EntityId> sourceEntities = this.GetSourceEntitiesInternal(relation, true);
            // Changes only the cached set, loading it first if missing; nothing is written to the
            // database here.
            sourceEntities?.Add(sourceEntity);
        }

        public void RemoveSourceEntity(Relation relation, EntityId sourceEntity)
        {
            HashSet<EntityId> sourceEntities = this.GetSourceEntitiesInternal(relation, true);
            sourceEntities?.Remove(sourceEntity);
        }

        public void Clear()
        {
            lock (this.lockObject)
            {
                // Meta-type top nodes and the database are untouched; entities and sets dropped
                // here are reloaded on their next access.
                map.Clear();
                lrulist.Clear();
            }
        }

        private void AddEntry(long key, object value)
        {
            // An existing key keeps its value and its place in the list; it is neither replaced
            // nor moved to the tail.
            if (map.ContainsKey(key))
            {
                return;
            }

            // Callers hold lockObject. Example with capacity 2: keys 5 then 7 are added, and a
            // read of 5 moves it to the tail, so adding 9 evicts 7 from the head.
            if (map.Count >= capacity)
            {
                LinkedListNode<Entry> first = lrulist.First;
                lrulist.RemoveFirst();
                // The key stored in Entry is what lets eviction, which starts from the list,
                // remove the matching map entry.
                map.Remove(first.Value.key);
            }

            var node = new LinkedListNode<Entry>(new Entry(key, value));
            lrulist.AddLast(node);
            map.Add(key, node);
        }

        /// <summary>
        /// A hit moves the node to the tail of the list, marking it as most recently used. The map
        /// lookup is done under the same lock as the loads that add and evict entries.
        /// </summary>
        private bool TryGetEntry<T>(long key, out T entry)
        {
            lock (this.lockObject)
            {
                if (map.TryGetValue(key, out LinkedListNode<Entry> node))
                {
                    lrulist.Remove(node);
                    lrulist.AddLast(node);

                    // Entities, top-node sets and source-entity sets share this map, so the cast
                    // throws InvalidCastException when the key holds a value of another type.
                    entry = (T)node.Value.value;
                    return true;
                }
            }

            entry = default;

            return false;
        }

        private Dictionary<long, IObjectBase> GetMetaEntityTypeTopNodesInternal(EntityType entityType)
        {
            // The lookup is made under the lock, as Add may grow the dictionary meanwhile
            lock (this.lockObject)
            {
                // Each meta type's dictionary starts empty on first request and is filled only by
                // AddTopNode.
                if (!metaEntityTypeTopNodes.TryGetValue(entityType, out Dictionary<long, IObjectBase> result))
                {
                    result = new Dictionary<long, IObjectBase>();
                    metaEntityTypeTopNodes.Add(entityType, result);
                }

                return result;
            }
        }

        private HashSet<EntityId> GetTopNodesInternal(EntityType entityType, bool allowNull)
        {
            // Double-checked locking pattern
            if (this.TryGetEntry(entityType.Id, out HashSet<EntityId> entry))
            {
                return entry;
            }

            lock (this.lockObject)
            {
                // Double-checked locking pattern
                if (this.TryGetEntry(entityType.Id, out entry))
                {
                    return entry;
                }

                // Caching the loaded set may evict the least recently used entry, whether an
                // entity or another set.
                HashSet<EntityId> result = dataKernel.Complement.Database.LoadTopNodes(entityType);
                this.AddEntry(entityType.Id, result);

                return result;
            }
        }

        private HashSet<EntityId> GetSourceEntitiesInternal(Relation relation, bool allowNull)
        {
            // Double-checked locking pattern
            if (this.TryGetEntry(relation.Id, out HashSet<EntityId> entry))
            {
                return entry;
            }

            lock (this.lockObject)
            {
                // Double-checked locking pattern
                if (this.TryGetEntry(relation.Id, out entry))
                {
                    return entry;
                }

                // The same load-then-cache steps as GetTopNodesInternal, keyed by the relation's
                // id instead of the entity type's id.
                HashSet<EntityId> result = dataKernel.Complement.Database.LoadSourceEntities(relation);
                this.AddEntry(relation.Id, result);

                return result;
            }
        }

        /// <summary>
        /// An immutable pair stored in each list node; moving a node to the tail keeps the same
        /// Entry.
        /// </summary>
        private struct Entry
        {
            internal readonly long key;
            internal readonly object value;

            internal Entry(long key, object value)
            {
                this.key = key;
                this.value = value;
            }
        }
    }
}
