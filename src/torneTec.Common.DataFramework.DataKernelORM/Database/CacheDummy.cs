/*
 * Keeps an in-memory index of entities by their numeric Id, plus per-type top-node collections and
 * per-relation sets of source entity ids, all held in plain dictionaries. Lookups accept either a
 * full EntityBase or a bare EntityId passed as IObjectBase, and ids are resolved through the
 * Id-keyed entity dictionary. Meta entity types keep their top nodes as Id-to-object maps, so the
 * objects themselves can be returned. Other types keep only EntityId sets and test membership
 * against the cached entities. Each per-type or per-relation collection is created on first access
 * by the helper methods, so callers never see a missing key, and clearing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
    /// <summary>
    /// Provides API to interact with the Entities in the Cache
    /// </summary>
    internal class CacheDummy : ICache
    {
        #region Fields
        private readonly Access kernel;
        /// <summary>
        /// Entities keyed by their numeric Id; AddEntity throws if that Id is already present,
        /// while RemoveEntity silently ignores an absent one.
        /// </summary>
        private readonly Dictionary<long, EntityBase> cache;
        /// <summary>
        /// For each entity type, the ids registered through AddTopNode.
        /// </summary>
        private readonly Dictionary<EntityType, HashSet<EntityId>> topNodes;
        /// <summary>
        /// For each meta entity type, the top-node objects keyed by Id, so GetTopNodes can hand
        /// back the objects rather than bare ids.
        /// </summary>
        private readonly Dictionary<EntityType, Dictionary<long, IObjectBase>> metaEntityTypeTopNodes;
        /// <summary>
        /// For each relation, the ids of entities recorded as its sources.
        /// </summary>
        private readonly Dictionary<Relation, HashSet<EntityId>> sourceEntities;
        #endregion

        #region Constructors

        /// <param name="kernel">Parent kernel.</param>
        internal CacheDummy(Access kernel)
        {
            this.kernel = kernel;
            this.cache = new Dictionary<long, EntityBase>();
            this.topNodes = new Dictionary<EntityType, HashSet<EntityId>>();
            this.metaEntityTypeTopNodes = new Dictionary<EntityType, Dictionary<long, IObjectBase>>();
            this.sourceEntities = new Dictionary<Relation, HashSet<EntityId>>();
        }
        #endregion

        #region API

        /// <summary>
        /// Add Entity to Cache
        /// </summary>
        /// <param name="entity">Entity to add to the cache</param>
        public void AddEntity(EntityBase entity)
        {
            this.cache.Add(entity.Id, entity);
        }

        /// <summary>
        /// Remove Entity from Cache
        /// </summary>
        /// <param name="entity">Entity to remove from the cache</param>
        public void RemoveEntity(EntityBase entity)
        {
            this.cache.Remove(entity.Id);
        }

        /// <summary>
        /// Null yields false; an EntityBase is returned directly without consulting the cache;
        /// anything else is cast to EntityId, which throws InvalidCastException for other
        /// IObjectBase kinds, and is then looked up by Id.
        /// </summary>
        public bool TryGetEntity(IObjectBase iObjectBase, out EntityBase entity)
        {
            if (iObjectBase == null)
            {
                entity = null;
                return false;
            }
            if ((entity = iObjectBase as EntityBase) != null) { return true; }
            var entityId = (EntityId)iObjectBase;
            return TryGetEntity(entityId, out entity);
        }

        public bool TryGetEntity(EntityId entityId, out EntityBase entity)
        {
            return this.cache.TryGetValue(entityId.Id, out entity);
        }

        /// <summary>
        /// Returns true for every non-null input without checking the cache; a null input gives a
        /// default EntityId and false.
        /// </summary>
        public bool TryGetEntityId(IObjectBase iobjectBase, out EntityId entityId)
        {
            if (iobjectBase == null)
            {
                entityId = new EntityId();
                return false;
            }
            EntityBase entity;
            if ((entity = iobjectBase as EntityBase) != null)
            {
                entityId = entity.EntityId;
            }
            else
            {
                entityId = (EntityId)iobjectBase;
            }
            return true;
        }

        /// <summary>
        /// Both branches return live views over the stored collections, so adding or removing top
        /// nodes of that type while a caller enumerates the result throws.
        /// </summary>
        public IEnumerable<IObjectBase> GetTopNodes(EntityType entityType)
        {
            if (entityType.IsMetaEntity)
            {
                return GetMetaEntityTypeTopNodesInternal(entityType).Values;
            }
            return GetTopNodesInternal(entityType).Cast<IObjectBase>();
        }

        public IObjectBase GetTopNode(EntityType entityType, EntityId entityId)
        {
            if (entityType.IsMetaEntity)
            {
                IObjectBase entity;
                GetMetaEntityTypeTopNodesInternal(entityType).TryGetValue(entityId.Id, out entity);
                return entity;
            }
            // For non-meta types the id itself is returned when any cached entity has that Id; the
            // per-type top-node set is not consulted here.
            EntityBase entityBase;
            return TryGetEntity(entityId, out entityBase) ? (IObjectBase)entityId : null;            
        }

        public void AddTopNode(EntityType entityType, IObjectBase topNode)
        {
            // Dictionary.Add throws when the same Id is added twice for a meta type; the id is
            // then also added to the per-type set below, where a duplicate is silently ignored.
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)topNode;
                GetMetaEntityTypeTopNodesInternal(entityType).Add(entity.Id, topNode);
            }
            EntityId entityId;
            TryGetEntityId(topNode, out entityId);
            GetTopNodesInternal(entityType).Add(entityId);
        }

        public void RemoveTopNode(EntityType entityType, IObjectBase topNode)
        {
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)topNode;
                GetMetaEntityTypeTopNodesInternal(entityType).Remove(entity.Id);
            }
            EntityId entityId;
            TryGetEntityId(topNode, out entityId);
            GetTopNodesInternal(entityType).Remove(entityId);
        }

        public bool IsTopNode(EntityType entityType, IObjectBase node)
        {
            if (entityType.IsMetaEntity)
            {
                var entity = (EntityBase)node;
                return GetMetaEntityTypeTopNodesInternal(entityType).ContainsKey(entity.Id);
            }
            // A non-meta node counts as a top node only when it is cached, its EntityType is the
            // very same instance, and its Deleted flag is definitely false.
            EntityBase entityBase;
            return TryGetEntity(node, out entityBase) && ReferenceEquals(entityBase.EntityType, entityType) && entityBase.Deleted.IsFalse;
        }
        
        public IEnumerable<EntityId> GetSourceEntities(Relation relation)
        {
            return GetSourceEntitiesInternal(relation);
        }

        public void AddSourceEntity(Relation relation, EntityId sourceEntity)
        {
            GetSourceEntitiesInternal(relation).Add(sourceEntity);
        }

        public void RemoveSourceEntity(Relation relation, EntityId sourceEntity)
        {
            GetSourceEntitiesInternal(relation).Remove(sourceEntity);
        }

        public void Clear()
        {
           // Always throws, so this cache cannot be reset through the interface.
           throw new NotSupportedException();
        }

        #endregion

        #region Helper
        /// <summary>
        /// Creates and stores an empty map on the first request for a type, so even read-only calls
        /// such as IsTopNode leave an entry behind.
        /// </summary>
        private Dictionary<long, IObjectBase> GetMetaEntityTypeTopNodesInternal(EntityType entityType)
        {
            Dictionary<long, IObjectBase> metaEntityTypeTopNodesInternal;
            if (!this.metaEntityTypeTopNodes.TryGetValue(entityType, out metaEntityTypeTopNodesInternal))
            {
                metaEntityTypeTopNodesInternal = new Dictionary<long, IObjectBase>();
                this.metaEntityTypeTopNodes.Add(entityType, metaEntityTypeTopNodesInternal);
            }
            return metaEntityTypeTopNodesInternal;
        }

        /// <summary>
        /// Same lazy creation as above, for the per-type id sets.
        /// </summary>
        private HashSet<EntityId> GetTopNodesInternal(EntityType entityType)
        {
            HashSet<EntityId> topNodesInternal;
            if (!this.topNodes.TryGetValue(entityType, out topNodesInternal))
            {
                topNodesInternal = new HashSet<EntityId>();
                this.topNodes.Add(entityType, topNodesInternal);
            }
            return topNodesInternal;
        }

        /// <summary>
        /// Same lazy creation, keyed by relation, so GetSourceEntities never returns null.
        /// </summary>
        private HashSet<EntityId> GetSourceEntitiesInternal(Relation relation)
        {
            HashSet<EntityId> sourceEntitesInternal;
            if (!this.sourceEntities.TryGetValue(relation, out sourceEntitesInternal))
            {
                sourceEntitesInternal = new HashSet<EntityId>();
                this.sourceEntities.Add(relation, sourceEntitesInternal);
            }
            return sourceEntitesInternal;
        }
        #endregion
    }
}
