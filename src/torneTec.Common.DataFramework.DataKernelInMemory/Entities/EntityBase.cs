/*
 * Holds the per-entity state of the in-memory kernel: id, owning EntityType, deletion flag and a
 * table from each Relation to its related entities. Initialize or InitializeUnchecked must run
 * before anything reads the type, since ToString, GetDispatchId and the accessors dereference it.
 * The relation methods share one storage rule: ordered relations keep a List whose positions serve
 * as indices, unordered ones a HashSet, and a missing key and a null entry both mean nothing is
 * related. On ordered relations, add and remove hand back positions; on unordered ones they return
 * 1, 0 or -1 as status codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.DataFramework.DataKernelBase;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    /// <summary>
    /// Base of all tracked entities: holds the numeric id, the owning type and the related
    /// entities of each relation.
    /// </summary>
    public abstract class EntityBase : IObjectBase, IDispatchable
    {
        protected long id;
        protected EntityType entityType;
        private Bool3 deleted;

        /// <summary>
        /// Leaves the relation table null, so the relation methods can only be used on instances
        /// built through the id constructor.
        /// </summary>
        protected EntityBase()
        {
        }

        protected EntityBase(long id)
        {
            this.id = id;
            this.relations = new Dictionary<Relation,IEnumerable<EntityBase>>();
        }

        internal virtual void Initialize(IObjectBase entityType, EntityBase template = null)
        {
            this.entityType = (EntityType)entityType;
            // The type is stored before the entity is added to its EntitySet; the template is
            // passed on unchanged.
            this.entityType.EntitySet.Add(this, template);
        }

        /// <summary>
        /// Yields at most one item: the entity's type, or nothing for null, a non-entity or an
        /// entity not yet initialized.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetEntityType(IObjectBase obj)
        {
            EntityBase entity = obj as EntityBase;
            if (entity == null || entity.entityType == null)
                yield break;

            yield return entity.entityType;
        }

        internal void InitializeUnchecked(EntityType entityType)
        {
            this.entityType = entityType;
            // Same as Initialize but uses AddUnchecked and passes no template.
            entityType.EntitySet.AddUnchecked(this);
        }

        public string GetDispatchId()
        {
            // Dispatch is keyed by the type name, so the entity must have been initialized.
            return this.entityType.Name;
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

        readonly Dictionary<Relation, IEnumerable<EntityBase>> relations;

        /// <summary>
        /// Returns null, never an empty collection, when there are no related entities. Ordered
        /// relations are held as List and unordered ones as HashSet, and the other methods cast
        /// on that basis.
        /// </summary>
        internal IEnumerable<EntityBase> GetRelatedEntities(Relation relation)
        {
            IEnumerable<EntityBase> entities;
            // A null stored by the clear and remove methods reads back the same as a missing key.
            this.relations.TryGetValue(relation, out entities);
            return entities;
        }

        internal static bool TryGet(IObjectBase obj, out EntityBase entity)
        {
            // The out value is null whenever false is returned, so callers that ignore the result
            // get null.
            entity = obj as EntityBase;
            return entity != null;
        }

        internal int IsRelatedEntity(Relation relation, EntityBase entity)
        {
            IEnumerable<EntityBase> entities = GetRelatedEntities(relation);
            if(entities == null)
                return -1;
            
            // Any result of 0 or more means related; for ordered relations it is the position,
            // e.g. b in [a, b] gives 1, while an unordered hit always gives 1.
            if (relation.Ordered)
                return ((List<EntityBase>) entities).IndexOf(entity);
            
            return ((HashSet<EntityBase>) entities).Contains(entity) ? 1 : -1;
        }

        internal int GetRelatedEntitiesCount(Relation relation)
        {
            IEnumerable<EntityBase> entities = GetRelatedEntities(relation);
            if(entities == null)
                return 0;
            
            return entities.Count();
        }

        /// <summary>
        /// Returns the new index for ordered relations, 1 for a new unordered member, and -1 if the
        /// id was already present. 
        /// </summary>
        internal int AddRelatedEntity(Relation relation, EntityBase entity)
        {
            IEnumerable<EntityBase> entities = GetRelatedEntities(relation);

            List<EntityBase> list;
            if(relation.Ordered)
            {
                if(entities == null)
                {
                    list = new List<EntityBase>();
                    relations[relation] = list;

                    list.Add(entity);
                    return 0;
                }
                list = (List<EntityBase>) entities;
                // The Contains check is a linear scan of the list; an entity already present is
                // not moved.
                if(!list.Contains(entity))
                {

                    list.Add(entity);
                    // Example: adding c to [a, b] gives [a, b, c] and returns 2.
                    return list.Count - 1;
                }
                else
                    return -1;
            }
            else
            {
                HashSet<EntityBase> set;
                if (entities == null)
                {
                    set = new HashSet<EntityBase>();
                    relations[relation] = set;
                }
                else
                    set = (HashSet<EntityBase>)entities;

                // Returns 1 only when the entity is new to the set; a set just created empty above
                // always takes it.
                if(!set.Contains(entity))
                {

                    set.Add(entity);
                    return 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// An index of -1 means append. With no related entities the index is forced to 0 whatever was
        /// passed. Duplicates are not filtered here, unlike AddRelatedEntity.
        /// </summary>
        internal void AddRelatedEntities(Relation relation, int index, IEnumerable<EntityBase> entities)
        {
            IEnumerable<EntityBase> related = GetRelatedEntities(relation);
            List<EntityBase> list;
            if(relation.Ordered)
            {
                if(related == null)
                {
                    list = new List<EntityBase>();
                    relations[relation] = list;
                    // Forcing 0 keeps InsertRange within bounds on the new empty list.
                    index = 0;
                }
                else
                {
                    list = (List<EntityBase>) related;
                    if (index == -1)
                        index = list.Count;
                }

                // Any index other than -1 must lie between 0 and the list count, as InsertRange
                // requires.
                list.InsertRange(index, entities);
            }
            else
            {
                HashSet<EntityBase> set;
                if (related == null)
                {
                    set = new HashSet<EntityBase>();
                    relations[relation] = set;
                }
                else
                    set = (HashSet<EntityBase>)related;

                // UnionWith skips entities already in the set without reporting them.
                set.UnionWith(entities);
            }
        }

        /// <summary>
        /// Unordered removals report 0 on success.
        /// </summary>
        internal int RemoveRelatedEntity(Relation relation, EntityBase entity)
        {
            IEnumerable<EntityBase> entities = GetRelatedEntities(relation);
            if (entities == null)
                return -1;

            if (relation.Ordered)
            {
                List<EntityBase> list = (List<EntityBase>)entities;
                int index = list.IndexOf(entity);
                if (index == -1)
                    return -1;

                list.RemoveAt(index);
                // Returns the old position, e.g. removing b from [a, b, c] gives 1 and leaves [a,
                // c].
                return index;
            }
            else
            {
                HashSet<EntityBase> set = (HashSet<EntityBase>)entities;
                if (set.Remove(entity))
                {

                    return 0;
                }
            }
            return -1;
        }

        internal void RemoveRelatedEntities(Relation relation, int index, IEnumerable<EntityBase> entities)
        {
            IEnumerable<EntityBase> related = GetRelatedEntities(relation);
            if (related != null)
            {

                if(relation.Ordered)
                {
                    List<EntityBase> list = (List<EntityBase>)related;
                    // Removes Count() items starting at index without comparing them to the given
                    // entities, so index must be where they sit; e.g. index 1 with two entities
                    // turns [a, b, c, d] into [a, d].
                    list.RemoveRange(index, entities.Count());
                    if (!list.Any())
                        relations[relation] = null;
                }
                else
                {
                    HashSet<EntityBase> set = (HashSet<EntityBase>)related;
                    foreach (EntityBase entity in entities)
                        set.Remove(entity);

                    if (!set.Any())
                        relations[relation] = null;
                }
            }
        }

        /// <summary>
        /// Returns false if nothing was related.
        /// </summary>
        internal bool ClearRelatedEntities(Relation relation)
        {
            if (GetRelatedEntities(relation) == null)
                return false;

            // The entry is set to null rather than removed; a later add creates a fresh
            // collection.
            relations[relation] = null;

            return true;
        }

        /// <summary>
        /// Leaves exactly the given entity related, reusing the existing HashSet after clearing it
        /// or creating one on first use; the stored collection is always a HashSet.
        /// </summary>
        internal void SetRelatedEntity(Relation relation, EntityBase entity)
        {
            IEnumerable<EntityBase> item = GetRelatedEntities(relation);
            HashSet<EntityBase> set;
            if(item == null)
            {
                set = new HashSet<EntityBase>();
                relations[relation] = set;
            }
            else
            {
                set = (HashSet<EntityBase>)item;
                set.Clear();
            }
            set.Add(entity);
        }

        public override string ToString()
        {
            // Example: an entity of type Order with id 7 gives "Order Entity (ID: 7)".
            return this.entityType.Name + " Entity (ID: " + this.id + ")";
        }
    }
}
