using System;
using System.Collections;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors;

/*
 * The IsInEntityTypeSet data accessor checks whether the EntityType of an entity
 * is contained in a given EntityTypeSet.
 *
 * For this purpose, args can have the following content:
 *     - one string object, which is the name of an EntityType or of an EntityTypeSet
 *       the data accessor will check containment against
 *     - one IEntityTypeSet object
 */
internal
class IsInEntityTypeSetDataAccessor :
    DataAccessorBase<bool>
{
    private readonly DataKernelTemplate<DataKernelORM> kernel;

    private readonly IEntityTypeSet relRestriction;

    /*
     * Containment results, indexed by the TypeId of the EntityType.
     */
    private Bool3[] cache;

    /// <summary>
    /// Resolves a name first as an entity type and then as an EntityTypeSet entity. If neither
    /// matches, null is returned.
    /// </summary>
    internal static IDataAccessor<bool>? Get(DataKernelTemplate<DataKernelORM> kernel, IList args)
    {
        if (ArgSplitter.Separate(args, out string name))
        {
            var entityType = (EntityType)kernel.GetEntityType(name);

            IEntityTypeSet entityTypeSet =

                (entityType != null)
                ? entityType
                :
                  (
                    ((EntityType)kernel
                    .GetEntityType("EntityTypeSet"))
                    .EntitySet.Entities.Cast<EntityTypeSet>()
                    .FirstOrDefault(
                      ets =>
                        ets.Name == name)
                  );

            if (entityTypeSet == null)
                return null;

            return
              new IsInEntityTypeSetDataAccessor(
                kernel,
                entityTypeSet);
        }
        else if (ArgSplitter.Separate(args, out IEntityTypeSet? relRestriction))
        {
            return
              new IsInEntityTypeSetDataAccessor(
                kernel,
                relRestriction);
        }

        return null;
    }

    internal
    IsInEntityTypeSetDataAccessor(
      DataKernelTemplate<DataKernelORM> kernel,
      IEntityTypeSet relRestriction)
    {
      this.kernel = kernel;

      this.relRestriction = relRestriction;

      this.cache = [];
    }

    public override
    bool GetValue(
      IObjectBase t)
    {
      // The lookup result is not checked; an object that is not in the cache leaves e null, and
      // reading its type throws.
      this.kernel.Complement.Cache.TryGetEntity(t, out EntityBase e);

      EntityType t1 = e.EntityType;

      var index = t1.TypeId;

      var n = this.cache.Length;

      // Grows the cache to cover the TypeId. For example, length 3 and TypeId 5 resize it to 6 and
      // fill slots 3 to 5 with Unknown.
      if (index >= n)
        {
            // grow the cache so that it covers the TypeId
            Array.Resize(ref this.cache, index + 1);

            // default value is Bool3.Unknown
            for (int i = n; i <= index; i++)
            {
                this.cache[i] = Bool3.Unknown;
            }
        }

       Bool3 b = this.cache[index];

      // Unknown marks a slot not yet computed, so each type id is tested against the set only
      // once. The set is assumed not to change for the lifetime of this accessor.
      if (b == Bool3.Unknown)
        {
            b = new Bool3(
            this.relRestriction.Contains(t1));

            this.cache[index] = b;
        }

        return b.IsTrue;
    }

    public override
    IResult SetValue(
      IObjectBase t,
      bool v)
    {
      return
        Result.Error;
    }
}
