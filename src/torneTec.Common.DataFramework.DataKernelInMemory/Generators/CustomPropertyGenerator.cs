/*
 * Creates at most one custom property entity per call from a name and a System.Type argument,
 * registers a data accessor for it with the kernel, and then forces undo/redo off on the kernel's
 * transaction manager. ValidArgs is shared by generation and the range query. It rejects args that
 * ArgSplitter.Separate cannot split into a name and a type, and names the kernel already reports
 * as data accessor names. Invalid args make generation return an empty sequence before any entity
 * or accessor is created.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructures.Misc;

    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

    internal class CustomPropertyGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal CustomPropertyGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            {
                string name;
                System.Type type;
                if (!this.ValidArgs(args, out name, out type))
                {
                    return Enumerable.Empty<IObjectBase>();
                }

                // The amount is capped at one. For example, n = 5 yields one property, and n = 0
                // yields an empty array that is still returned after undo/redo is disabled.
                int realAmount = System.Math.Min(n, 1);

                var objName = new IObjectBase[realAmount];

                for (int i = 0; i < realAmount; ++i)
                {
                    // Each property gets a fresh entity id from the kernel's Complement and
                    // carries the validated name and type.
                    CustomProperty CustomProperty = new CustomProperty(this.kernel.Complement.GetEntityId(), name, type);
                    CustomProperty.Initialize(
                        this.kernel.GetEntityType("CustomProperty"),
                        null);

                    // The accessor is registered under the same name and type that were checked by
                    // ValidArgs.
                    this.kernel.RegisterCustomPropertyDataAccessor(CustomProperty, name, type);

                    objName[i] = CustomProperty;
                }

                // This is reached only on the valid-args path, so rejected args leave undo/redo
                // untouched.
                this.kernel.TransactionManager.ForceDisableUndoRedo();
                return objName;
            }
        }

        public override void GetGenerateMultipleRange1(out int min, out int max, IList args)
        {
            min = 0;

            string name;
            System.Type type;
            if (this.ValidArgs(args, out name, out type))
            {
                max = 1;
                return;
            }

            max = 1;
        }

        /// <summary>
        /// True only when the args split into a name and a type and the name is not already a data
        /// accessor name. The out values come straight from ArgSplitter.Separate.
        /// </summary>
        private bool ValidArgs(IList args, out string name, out System.Type type)
        {
            if (!ArgSplitter.Separate(args, out name, out type))
            {
                return false;
            }

            return !this.kernel.IsDataAccessorName(name);
        }
    }
}
