/*
 * Represents a user-defined property as an entity carrying a name, a CLR type and the set of
 * entity types it is attached to. The nested accessors expose these values to the data framework
 * by handing lambdas over the private fields to MetaModelPropertyAccessorBase. Deleting a property
 * goes through the in-memory IsDeletedAccessor first. Only after that succeeds does it clear the
 * property's stored values, detach it from every relevant entity type and unregister its data
 * accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    internal class CustomProperty : EntityBase
    {
        private readonly string name;
        private readonly Type type;
        private readonly HashSet<EntityType> relevantEntityTypes;

        /// <summary>
        /// Yields the relevant entity types as IObjectBase so the method can serve as a relation
        /// function; null or any object that is not a CustomProperty gives an empty sequence.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetRelevantEntityTypes(IObjectBase obj)
        {
            return (obj as CustomProperty)?.RelevantEntityTypes ?? Enumerable.Empty<IObjectBase>();
        }

        public class NameAccessor : MetaModelPropertyAccessorBase<string, CustomProperty>
        {
            public NameAccessor(DataKernel kernel, EntityBase entityType) : base(
                kernel, 
                "Name", 
                (CustomProperty prop) => prop.name)
            { }
        }

        public class TypeAccessor : MetaModelPropertyAccessorBase<Type, CustomProperty>
        {
            public TypeAccessor(DataKernel kernel, EntityBase entityType) : base(
                kernel,
                "Type",
                (CustomProperty prop) => prop.type)
            { }
        }

        public class IsDeletedAccessor : MetaModelPropertyAccessorBase<Bool3, CustomProperty>
        {
            private readonly DataKernelTemplate<DataKernelInMemory> kernel;
            private readonly IDataAccessor<Bool3> isDeleted;
            public IsDeletedAccessor(DataKernelTemplate<DataKernelInMemory> kernel, EntityBase entityType) : base(
                kernel,
                "IsDeleted",
                (CustomProperty prop) => prop.Deleted)
            {
                this.kernel = kernel;
                // The inner accessor does the permission check and the one-way rule; the cast
                // throws if entityType is not an EntityType.
                isDeleted = new DataAccessors.IsDeletedAccessor(kernel, (EntityType) entityType);
            }

            public override IResult SetValue(IObjectBase t, Bool3 v)
            {
                if (v.IsUnknown)
                {
                    throw new NotImplementedException("Currently, we do not support marking 'CustomAttributes' for deletion. Delete them right away...");
                }

                // A live property set to False succeeds with no teardown, since the inner accessor
                // sees no change; the teardown below runs only when True was set successfully.
                var result = isDeleted.SetValue(t, v);
                if (result.Succeeded && v.IsTrue)
                {
                    var prop = (CustomProperty) t;
                    // Values are cleared through the accessor looked up by name before that
                    // accessor is unregistered, and undo/redo is switched off last.
                    kernel.GetCustomPropertyDataAccessor(prop.Name).Clear();
                    foreach (var relevant in prop.RelevantEntityTypes)
                    {
                        relevant.RemoveCustomProperty(prop);
                    }
                    kernel.UnregisterCustomPropertyDataAccessor(prop.Name, prop.Type);
                    kernel.TransactionManager.ForceDisableUndoRedo();
                }
                return result;
            }

            /// <summary>
            /// Reports Writable for every object, deleted ones included.
            /// </summary>
            public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.Writable;
        }

        internal CustomProperty(long id, string name, Type type) : base(id)
        {
            this.name = name;
            this.type = type;
            relevantEntityTypes = new HashSet<EntityType>();
        }

        internal void AddRelevantEntityType(EntityType entityType)
        {
            relevantEntityTypes.Add(entityType);
        }

        internal string Name => name;

        internal Type Type => type;

        internal IEnumerable<EntityType> RelevantEntityTypes => relevantEntityTypes;
    }
}
