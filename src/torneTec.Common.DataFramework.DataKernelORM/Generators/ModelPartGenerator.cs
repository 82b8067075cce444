/*
 * Creates exactly one ModelPart per call from a name and a version, after checking write
 * permission. Any other count, or arguments that do not separate into a string and a double,
 * throws an AccessException, so no partial result is returned. The new part draws a fresh entity
 * id and is initialised as an instance of the ModelPart meta type.
 */
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class ModelPartGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        internal ModelPartGenerator(DataKernelTemplate<DataKernelORM> kernel)
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            if (n != 1)
            {
                throw new AccessException("Generator<IObjectBase>('ModelPart').Generate(): Can only generate exactly one Entity.");
            }

            // The version must be a double here; unlike the entity type and relation generators,
            // this generator accepts no int form.
            if (args.Separate(out string name, out double version))
            {
                var modelPart = new ModelPart(kernel.Complement.GetEntityId(), name, version);
                modelPart.Initialize((EntityType)kernel.GetEntityType("ModelPart"));
                return new ModelPart[] { modelPart };
            }
            else
            {
                throw new AccessException("Generator<IObjectBase>('ModelPart').Generate(): Invalid arguments. ModelPart was not created.");
            }
        }
    }
}
