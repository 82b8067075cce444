/*
 * Identifies an entity by its numeric Id alone. Equals, == and != all compare Id values and treat
 * two nulls as equal. The hash is derived from Id, so equal instances hash alike, which lets
 * EntityId act as a key in the relation HashSets and List lookups.
 */
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    public class EntityId : IObjectBase
    {
        /// <summary>
        /// Changing Id on an instance already held in a HashSet would break lookups, because the
        /// hash depends on it.
        /// </summary>
        public long Id { get; internal set; }

        public override bool Equals(object obj)
        {
            EntityId id = obj as EntityId;
            if (id == null)
                return false;

            return this == id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() * 23;
        }

        public static bool operator==(EntityId idA, EntityId idB)
        {
            if ((object)idA == (object)idB)
                return true;

            if ((object)idA == null || (object)idB == null)
                return false;

            return (idA.Id == idB.Id);
        }

        public static bool operator!=(EntityId idA, EntityId idB)
        {
            if ((object)idA == (object)idB)
                return false;

            if ((object)idA == null || (object)idB == null)
                return true;

            return !(idA.Id == idB.Id);
        }
    }
}
