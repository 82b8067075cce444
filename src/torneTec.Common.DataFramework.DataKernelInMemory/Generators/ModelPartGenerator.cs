/*
 * Creates exactly one ModelPart per call from a name and a double version, with a fresh entity id,
 * initialized against the "ModelPart" meta type. Write permission is checked first. A count other
 * than one, or args that ArgSplitter.Separate rejects, raise ArgumentException and create nothing.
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

    internal class ModelPartGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal ModelPartGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
            : base()
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            this.kernel.TransactionManager.EnsureWritePermission();
            // n = 0 is rejected just like n = 2; only a request for exactly one part passes.
            if (n != 1)
            {
                throw new ArgumentException($"Generator<IObjectBase>('ModelPart').Generate(): Can only generate exactly one Entity.");
            }

            string name;
            double version;
            // The args must split into a string name followed by a double version.
            if (ArgSplitter.Separate(args, out name, out version))
            {
                var modelPart = new ModelPart(this.kernel.Complement.GetEntityId(), name, version);
                modelPart.Initialize(
                    this.kernel.GetEntityType("ModelPart"));
                return new ModelPart[1] { modelPart };
            }
            else
            {
                throw new ArgumentException("Generator<IObjectBase>('ModelPart').Generate(): Invalid arguments. ModelPart was not created.");
            }
        }
    }
}
