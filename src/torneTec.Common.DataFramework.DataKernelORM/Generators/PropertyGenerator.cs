/*
 * Creates property definitions from a name and a value type, after checking write permission. It
 * returns an empty sequence instead of an error when the arguments do not separate into a string
 * and a Type, or when EntityClassManager does not support the type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class PropertyGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        internal PropertyGenerator(DataKernelTemplate<DataKernelORM> kernel)
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            string name = null;
            Type type = null;
            if (args.Separate(out name, out type))
            {
                if (EntityClassManager.SupportsType(type))
                {
                    Property[] properties = new Property[n];
                    // All n properties share the name and type, but each gets its own entity id.
                    // None is attached to an entity type yet, which EntityTypeGenerator requires
                    // of the properties it receives.
                    for (int i = 0; i < n; ++i)
                    {
                        var property = new Property(kernel.Complement.GetEntityId(), name, type);
                        property.Initialize((EntityType)kernel.GetEntityType("Property"));
                        properties[i] = property;
                    }
                    return properties;
                }
            }

            return Enumerable.Empty<IObjectBase>();
        }
    }
}
