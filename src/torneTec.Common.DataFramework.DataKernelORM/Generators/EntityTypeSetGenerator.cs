/*
 * Creates entity type sets after checking write permission. The first argument selects the kind of
 * set, and only 0 is accepted, which the error message calls a union. The optional second argument
 * names the sets. Each of the n sets gets its own entity id, shares that name and is initialised
 * as an instance of the EntityTypeSet meta type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class EntityTypeSetGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        internal EntityTypeSetGenerator(DataKernelTemplate<DataKernelORM> kernel)
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            // Stays null, and null is returned, when the first argument is not an int.
            EntityTypeSet[] entityTypeSets = null;
            string setName;
            if (args.GetAt(0, out int type))
            {
                if (type != 0)
                {
                    throw new NotImplementedException("Currently only EntityTypeSet Unions are supported.");
                }

                entityTypeSets = new EntityTypeSet[n];
                args.GetAtAllowNull(1, out setName);

                for (int i = 0; i < n; ++i)
                {
                    var set = new EntityTypeSet(kernel.Complement.GetEntityId(), setName);
                    set.Initialize((EntityType)kernel.GetEntityType("EntityTypeSet"));
                    entityTypeSets[i] = set;
                }
            }

            return entityTypeSets;
        }
    }
}
