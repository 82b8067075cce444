/*
 * Creates new entity types at runtime from a name plus optional positional arguments. It attaches
 * the given properties, builds an instance class for them and registers the result with the kernel
 * and the database. GenerateMultiple1 parses the arguments and rejects a name and version pair
 * that already exists. It then wires the EntityType to a GenericEntityGenerator, which produces
 * its instances. GetProperties validates the trailing property list. The range and capability
 * methods report that only zero or one type can be generated per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.Generators;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using Exception = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class EntityTypeGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        internal EntityTypeGenerator(DataKernelTemplate<DataKernelORM> kernel)
        {
            this.kernel = kernel;
        }

        private IDatabase Database => kernel.Complement.Database;

        /// <summary>
        /// Any count above one returns False, so requests for two or more types are refused; zero
        /// and one are accepted.
        /// </summary>
        public override Bool3 CanGenerateMultiple1(int n, IList args)
        {
            if (n > 1)
            {
                return Bool3.False;
            }
            return Bool3.True;
        }

        public override void GetGenerateMultipleRange1(out int min, out int max, IList args)
        {
            min = 0;
            max = 1;
        }

        /// <summary>
        /// The arguments after the type name are optional and positional: a ModelPart or null, a
        /// version as double or int, an auto-delete flag, then the property list. Each is consumed
        /// only when the value at the current index has the expected type, so an omitted one shifts
        /// the rest forward. For example, ("Order", 2, false) gives version 2.0, no part and
        /// auto-delete off.
        /// </summary>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            EntityType[] entityTypes;
            if (args.Separate(out string typeName))
            {
                entityTypes = new EntityType[n];
                for (int i = 0; i < n; ++i)
                {
                    int cur = 1;

                    if (args.GetAtAllowNull(cur, out ModelPart part))
                    {
                        ++cur;
                    }

                    if (args.GetAt(cur, out double version))
                    {
                        ++cur;
                    }
                    else if (args.GetAt(cur, out int intVersion))
                    {
                        version = intVersion;
                        ++cur;
                    }
                    // A version of 0 is mapped to 1.0, so an int 3 becomes 3.0 and 0 becomes 1.0.
                    version = version == 0.0 ? 1.0 : version;

                    if (args.GetAt(cur, out bool autoDelete))
                    {
                        ++cur;
                    }
                    else
                    {
                        autoDelete = true;
                    }

                    // This check runs before any id is drawn or object is built, so a duplicate
                    // name and version throws without leaving a half-registered type.
                    if (kernel.GetEntityType(FTuple.Get(typeName, version)) != null)
                    {
                        throw new AccessException(Exception.EntityTypeAlreadyDefined, typeName, version);
                    }

                    var properties = GetProperties(args, cur);

                    var entityType = new EntityType(kernel, kernel.Complement.GetEntityId(), kernel.Complement.GetTypeId(), typeName, version, false);
                    if (part != null)
                    {
                        entityType.ModelPart = part;
                        part.AddElement(entityType);
                    }
                    foreach (var prop in properties)
                    {
                        entityType.AddProperty(prop);
                    }

                    IGenerator<IObjectBase> generator;
                    Type instanceClassType;
                    // With properties, an instance class is built from their names and types, and
                    // the generator creates objects of that class. Without any properties,
                    // instances are PropertyLessEntity objects.
                    if (properties.Any())
                    {
                        EntityClassManager.AddEntityTypeInformation(typeName, version, properties.Select(prop => FTuple.Get(prop.Name, prop.Type)));
                        instanceClassType = EntityClassManager.GetEntityClassType(typeName, version);
                        generator = new GenericEntityGenerator(kernel, entityType, instanceClassType);
                    }
                    else
                    {
                        generator = new GenericEntityGenerator(kernel, entityType);
                        instanceClassType = typeof(PropertyLessEntity);
                    }

                    // The new type is initialised as an instance of the kernel's own EntityType
                    // meta type, using the class and generator chosen above.
                    entityType.Initialize((EntityType)kernel.GetEntityType("EntityType"), instanceClassType, generator);

                    kernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(entityType, autoDelete);
                    
                    kernel.RegisterEntityType(entityType, typeName, version);
                    entityTypes[i] = entityType;
                    Database.CreateEntityType(entityType);
                }
            }
            else
            {
                throw new AccessException(Exception.EntityTypeGenerationArgument);
            }

            return entityTypes;
        }


        /// <summary>
        /// Returns an empty list when args has no element at index. If an element is there, it must
        /// be null or a sequence of objects, and each object must be a Property not yet assigned to
        /// an entity type. Anything else throws EntityTypeGenerationArgument.
        /// </summary>
        private IList<Property> GetProperties(IList args, int index)
        {
            List<Property> retVal = new List<Property>();
            if (args.Count >= index + 1)
            {
                if (!args.GetAtAllowNull(index, out IEnumerable<IObjectBase> props))
                {
                    throw new AccessException(Exception.EntityTypeGenerationArgument);
                }
                if (props != null)
                {
                    foreach (IObjectBase obj in props)
                    {
                        if (!(obj is Property prop))
                        {
                            throw new AccessException(Exception.EntityTypeGenerationArgument);
                        }

                        if (prop.AssignedEntityType != null)
                        {
                            throw new AccessException(Exception.EntityTypeGenerationArgument);
                        }

                        retVal.Add(prop);
                    }
                }
            }

            return retVal;
        }
    }
}
