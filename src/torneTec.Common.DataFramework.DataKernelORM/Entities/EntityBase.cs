/*
 * Base class for persisted entities. It ties a numeric id to an EntityType, reaches the database
 * through that type's kernel, and caches the related entity ids of each relation in memory.
 * Initialize or InitializeUnchecked must run first, because Database, EntityId, GetDispatchId and
 * ToString all go through entityType. Relation lookups fill the cache lazily from the database,
 * but only after Load has marked the entity loaded. Each add, remove, clear or set changes the
 * cached collection. When the relation is in its main direction, the change is also forwarded to
 * the database; in the opposite direction only memory changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Database;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    public abstract class EntityBase : IObjectBase, IDispatchable
    {
        protected long id;
        protected EntityType entityType;
        private Bool3 deleted;

        protected EntityBase()
        {
        }

        protected EntityBase(long id)
        {
            this.id = id;
            this.relations = new Dictionary<Relation,IEnumerable<EntityId>>();
        }

        /// <summary>
        /// Registers the entity in its type's EntitySet and passes along the optional template.
        /// When a template is given, WriteValues then queues a write of all property values.
        /// </summary>
        internal virtual void Initialize(EntityType entityType, EntityBase template = null)
        {
            this.entityType = entityType;
            entityType.EntitySet.Add(this, template);
            if (template != null)
            {
                WriteValues();
            }
        }

        /// <summary>Queues the write of all property values of the entity (see Write).</summary>
        protected internal void WriteValues()
        {
            this.Database.WriteProperty(this.entityType, null, null, this);
        }

        /// <summary>
        /// Works like Initialize but registers through AddUnchecked and takes no template, so
        /// nothing is queued for writing.
        /// </summary>
        internal void InitializeUnchecked(EntityType entityType)
        {
            this.entityType = entityType;
            entityType.EntitySet.AddUnchecked(this);
        }

        public string GetDispatchId()
        {
            return this.entityType.Name;
        }

        /// <summary>
        /// Resolved on every access through the entity type, so it can only be used once entityType
        /// has been assigned.
        /// </summary>
        protected IDatabase Database
        {
            get { return this.entityType.Kernel.Complement.Database; }
        }

        /// <summary>
        /// The base ignores the values and only sets loaded, which GetRelatedEntities checks before
        /// it queries the database. An override that skips this call leaves loaded false, and
        /// relations are then never read from the database.
        /// </summary>
        public virtual void Load(IEnumerable<object> propertyValues)
        {
            this.loaded = true;
        }

        /// <summary>
        /// The base has no property values to write and returns an empty array.
        /// </summary>
        public virtual object[] Write()
        {
            return new object[0];
        }

        public EntityId EntityId
        {
            get
            {
                // The type id is passed along, but the factory's two-argument overload resolves by
                // numeric id alone.
                return this.entityType.Kernel.Complement.EntityIdFactory.GetEntityId(this.id, this.entityType.id);
            }
        }

        internal long Id
        {
            get { return this.id; }
        }

        internal EntityType EntityType
        {
            get { return this.entityType; }
        }

		internal virtual bool IsMetaEntity
		{
			get { return false; }
		}

        internal Bool3 Deleted
        {
            get { return this.deleted;}
            set { this.deleted = value; }
        }
        /* relations */

        readonly Dictionary<Relation, IEnumerable<EntityId>> relations;
        /// <summary>
        /// Set by Load. Until then, GetRelatedEntities records null for a relation instead of
        /// querying the database.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Guards the filling of the relation cache in GetRelatedEntities.
        /// </summary>
        readonly object lockObject = new object();

        /// <summary>
        /// Double-checked lookup: a cached entry is returned without locking; otherwise the entry
        /// is created once under lockObject. Null means no related entities. Null is also what gets
        /// cached when the entity is not loaded or the database returns nothing. Once any entry
        /// exists, even null, the database is not asked again for that relation.
        /// </summary>
        internal IEnumerable<EntityId> GetRelatedEntities(Relation relation)
        {
            IEnumerable<EntityId> entities;
            if(!this.relations.TryGetValue(relation, out entities))
            {
                lock (lockObject)
                {
                    if (!this.relations.TryGetValue(relation, out entities))
                    {
                        if (loaded)
                        {
                            entities = Database.LoadRelatedEntities(relation, this.EntityId);
                            if(!entities.Any())
                                entities = null;
                            else
                            {
                                // Ordered relations keep the database order in a List so positions
                                // can be returned. Unordered ones become a HashSet. Every other
                                // relation method casts to exactly these two types.
                                if(relation.Ordered)
                                    entities = new List<EntityId>(entities);
                                else
                                    entities = new HashSet<EntityId>(entities);
                            }
                            relations.Add(relation, entities);
                        }
                        else
                            relations.Add(relation, null);
                    }
                }
            }
            return entities;
        }

        /// <summary>
        /// Returns the position for ordered relations, 1 for membership in unordered ones, and -1
        /// when the entity is absent or nothing is related. Example: the ordered list [A, B] gives
        /// 1 for B.
        /// </summary>
        internal int IsRelatedEntity(Relation relation, EntityId entity)
        {
            IEnumerable<EntityId> entities = GetRelatedEntities(relation);
            if(entities == null)
                return -1;
            
            if (relation.Ordered)
                return ((List<EntityId>) entities).IndexOf(entity);
            
            return ((HashSet<EntityId>) entities).Contains(entity) ? 1 : -1;
        }

        internal int GetRelatedEntitiesCount(Relation relation)
        {
            IEnumerable<EntityId> entities = GetRelatedEntities(relation);
            if(entities == null)
                return 0;
            
            return entities.Count();
        }

        /// <summary>
        /// Returns the new index for ordered relations, 1 for unordered ones, or -1 if the entity
        /// is already present. The database call comes before the in-memory add, so the database
        /// sees the collection without the new entity.
        /// </summary>
        internal int AddRelatedEntity(Relation relation, EntityId entity)
        {
            IEnumerable<EntityId> entities = GetRelatedEntities(relation);

            List<EntityId> list;
            if(relation.Ordered)
            {
                // First entry: the new list is stored in the cache before the database call, and
                // the entity lands at index 0.
                if(entities == null)
                {
                    list = new List<EntityId>();
                    relations[relation] = list;
                    if(relation.IsMainDirection)
                        this.Database.AddRelatedEntity(relation, this.EntityId, list, entity);

                    list.Add(entity);
                    return 0;
                }
                list = (List<EntityId>) entities;
                if(!list.Contains(entity))
                {
                    if (relation.IsMainDirection)
                        this.Database.AddRelatedEntity(relation, this.EntityId, list, entity);

                    list.Add(entity);
                    return list.Count - 1;
                }
                else
                    return -1;
            }
            else
            {
                HashSet<EntityId> set;
                if (entities == null)
                {
                    set = new HashSet<EntityId>();
                    relations[relation] = set;
                }
                else
                    set = (HashSet<EntityId>)entities;

                if(!set.Contains(entity))
                {
                    if (relation.IsMainDirection)
                        this.Database.AddRelatedEntity(relation, this.EntityId, set, entity);

                    set.Add(entity);
                    return 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// For ordered relations, an index of -1 appends; with three cached ids it becomes 3. A
        /// relation with nothing cached always starts at 0. Unordered relations ignore the index
        /// and merge the ids, dropping duplicates. The database sees the collection before the
        /// insert.
        /// </summary>
        internal void AddRelatedEntities(Relation relation, int index, IEnumerable<EntityId> entities)
        {
            IEnumerable<EntityId> related = GetRelatedEntities(relation);
            List<EntityId> list;
            if(relation.Ordered)
            {
                if(related == null)
                {
                    list = new List<EntityId>();
                    relations[relation] = list;
                    index = 0;
                }
                else
                {
                    list = (List<EntityId>) related;
                    if (index == -1)
                        index = list.Count;
                }

                if (relation.IsMainDirection)
                    this.Database.AddRelatedEntities(relation, this.EntityId, list, index, entities);

                list.InsertRange(index, entities);
            }
            else
            {
                HashSet<EntityId> set;
                if (related == null)
                {
                    set = new HashSet<EntityId>();
                    relations[relation] = set;
                }
                else
                    set = (HashSet<EntityId>)related;

                if (relation.IsMainDirection)
                    this.Database.AddRelatedEntities(relation, this.EntityId, set, -1, entities);

                set.UnionWith(entities);
            }
        }

        /// <summary>
        /// Returns the removed index for ordered relations, 0 for unordered ones, or -1 when the
        /// entity wasn't related. Ordered removal notifies the database before RemoveAt; unordered
        /// removal notifies it after the set has already changed.
        /// </summary>
        internal int RemoveRelatedEntity(Relation relation, EntityId entity)
        {
            IEnumerable<EntityId> entities = GetRelatedEntities(relation);
            if (entities == null)
                return -1;

            if (relation.Ordered)
            {
                List<EntityId> list = (List<EntityId>)entities;
                int index = list.IndexOf(entity);
                if (index == -1)
                    return -1;

                if (relation.IsMainDirection)
                    this.Database.RemoveRelatedEntity(relation, this.EntityId, list, index, entity);

                list.RemoveAt(index);
                return index;
            }
            else
            {
                HashSet<EntityId> set = (HashSet<EntityId>)entities;
                if (set.Remove(entity))
                {
                    if (relation.IsMainDirection)
                        this.Database.RemoveRelatedEntity(relation, this.EntityId, set, 0, entity);

                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// The ordered branch removes entities.Count() items starting at index without matching the
        /// ids themselves: with index 2 and three ids, positions 2 to 4 are removed. An emptied
        /// collection is replaced by null so that it reads as having no related entities.
        /// </summary>
        internal void RemoveRelatedEntities(Relation relation, int index, IEnumerable<EntityId> entities)
        {
            IEnumerable<EntityId> related = GetRelatedEntities(relation);
            if (related != null)
            {
                if (relation.IsMainDirection)
                    this.Database.RemoveRelatedEntities(relation, this.EntityId, related, index, entities);

                if(relation.Ordered)
                {
                    List<EntityId> list = (List<EntityId>)related;
                    list.RemoveRange(index, entities.Count());
                    if (!list.Any())
                        relations[relation] = null;
                }
                else
                {
                    HashSet<EntityId> set = (HashSet<EntityId>)related;
                    foreach (EntityId entity in entities)
                        set.Remove(entity);

                    if (!set.Any())
                        relations[relation] = null;
                }
            }
        }

        /// <summary>
        /// Returns false, without touching the database, when nothing is related. Otherwise it sets
        /// the cache entry to null and, in the main direction, clears the relation in the database
        /// too.
        /// </summary>
        internal bool ClearRelatedEntities(Relation relation)
        {
            if (GetRelatedEntities(relation) == null)
                return false;

            relations[relation] = null;

            if(relation.IsMainDirection)
                this.Database.ClearRelatedEntities(relation, this.EntityId);

            return true;
        }

        /// <summary>
        /// Replaces the contents with exactly one entity. The cast requires the cached collection
        /// to be a HashSet, as unordered relations store it. The database is updated after the
        /// cache.
        /// </summary>
        internal void SetRelatedEntity(Relation relation, EntityId entity)
        {
            IEnumerable<EntityId> item = GetRelatedEntities(relation);
            HashSet<EntityId> set;
            if(item == null)
            {
                set = new HashSet<EntityId>();
                relations[relation] = set;
            }
            else
            {
                set = (HashSet<EntityId>)item;
                set.Clear();
            }
            set.Add(entity);
            if (relation.IsMainDirection)
                this.Database.SetRelatedEntity(relation, this.EntityId, entity);
        }

        public override string ToString()
        {
            return this.entityType.Name + " Entity (ID: " + this.id + ")";
        }
    }
}
