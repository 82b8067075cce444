/*
 * Creates EntityTypeSet entities, each initialized against the "EntityTypeSet" meta type. The
 * first argument selects the set kind, and only 0 is accepted; the exception text calls these
 * unions. An optional name is read at index 1. When the first argument cannot be read as an int,
 * no sets are created and the null results are returned.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructures.Misc;
    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

    internal class EntityTypeSetGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal EntityTypeSetGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
            : base()
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            // Write permission is required before any argument is read.
            this.kernel.TransactionManager.EnsureWritePermission();
            EntityTypeSet[] results = null;

            int choice;
            string name;
            if (ArgSplitter.GetAt(args, 0, out choice))
            {
                // Any kind other than 0 throws NotImplementedException before any set is created.
                if (choice != 0)
                {
                    throw new NotImplementedException("Currently only EntityTypeSet Unions are supported.");
                }

                results = new EntityTypeSet[n];

                // The name is optional; the result of the read is ignored, and all n sets share
                // whatever name it produced.
                ArgSplitter.GetAtAllowNull<string>(args, 1, out name);

                for (int i = 0; i < n; i++)
                {
                    // Each set receives its own fresh entity id from the kernel's Complement.
                    var tferEntityTypeSet = new EntityTypeSet(this.kernel.Complement.GetEntityId(), name);

                    tferEntityTypeSet.Initialize(this.kernel.GetEntityType("EntityTypeSet"));
                    
                    results[i] = tferEntityTypeSet;
                }
            }

            return results;
        }
    }
}
