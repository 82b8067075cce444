/*
 * Creates n Property entities that share the name and System.Type given in the args. Each gets a
 * fresh entity id and is initialized against the "Property" meta type. Properties of this kind are
 * what EntityTypeGenerator takes as its property list. Write permission is checked first. An empty
 * sequence is returned when the args cannot be split or EntityClassManager does not support the
 * type.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructures.Misc;

    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

    internal class PropertyGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal PropertyGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
            : base()
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            this.kernel.TransactionManager.EnsureWritePermission();
            string name = null;
            Type type = null;

            // SupportsType is consulted only after the split succeeded, because the && stops at
            // the first false operand.
            if (ArgSplitter.Separate(args, out name, out type)
                && EntityClassManager.SupportsType(type))
            {
                Property[] results = new Property[n];

                for (int i = 0; i < n; i++)
                {
                    Property propertyType = new Property(this.kernel.Complement.GetEntityId(), name, type);
                    propertyType.Initialize(
                        this.kernel.GetEntityType("Property"));

                    results[i] = propertyType;
                }

                return results;
            }
            else
            {
                return Enumerable.Empty<IObjectBase>();
            }
        }
    }
}
