/*
 * Creates EntityId objects and can optionally reuse one shared instance per numeric id. With the
 * cache disabled, each call returns a new instance, which still compares equal by Id.
 */
using System.Collections.Generic;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    public class EntityIdFactory
    {
        readonly Dictionary<long, EntityId> entityIdCache;
        readonly object lockObject;

        /// <summary>
        /// When this is false, entityIdCache and lockObject stay null and GetEntityId skips
        /// caching.
        /// </summary>
        public EntityIdFactory(bool useEvilCache)
        {
            if (useEvilCache)
            {
                entityIdCache = new Dictionary<long, EntityId>();
                lockObject = new object();
            }
        }

        public EntityId GetEntityId(long id)
        {
            if (this.entityIdCache == null)
                return new EntityId { Id = id };

            EntityId result;
            lock (lockObject)
            {
                if (this.entityIdCache.TryGetValue(id, out result))
                    return result;

                result = new EntityId { Id = id};
                this.entityIdCache.Add(id, result);

                return result;
            }
        }

        /// <summary>
        /// typeId does not affect the result; lookups are by id alone.
        /// </summary>
        public EntityId GetEntityId(long id, long typeId)
        {
            return GetEntityId(id);
        }
    }
}
