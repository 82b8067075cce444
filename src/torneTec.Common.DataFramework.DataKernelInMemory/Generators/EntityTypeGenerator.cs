/*
 * Defines new entity types from an argument list. The name comes first, followed by an optional
 * model part, a version (double or int), a relation-cleanup flag and a collection of unassigned
 * Property objects. For each type it rejects an already registered name/version pair and builds an
 * EntityType with those properties. It then chooses the instance class and its
 * GenericEntityGenerator: a class from EntityClassManager when properties exist,
 * PropertyLessEntity otherwise. Finally it initializes the type against the "EntityType" meta
 * type, sets the cleanup behaviour and registers it with the kernel. CanGenerateMultiple1 and the
 * range query advertise at most one type per call.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructures.Misc;
    using torneTec.Common.Foundation.FundamentalTypes;
    
    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelBase.Properties;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

    internal class EntityTypeGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal EntityTypeGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
            : base()
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// Only the count matters here; n of 0 or 1 is allowed, and args are not inspected.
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

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            // Write permission is checked before any argument parsing, so even malformed args
            // require it.
            this.kernel.TransactionManager.EnsureWritePermission();
            EntityType[] results;

            string name;
            // The name must be the first argument; otherwise EntityTypeGenerationArgument is
            // thrown and nothing is created.
            if (ArgSplitter.Separate(args, out name))
            {
                results = new EntityType[n];

                for (int i = 0; i < n; i++)
                {
                    // Offset starts after the name, and each optional value that is found advances
                    // it, so later values are read from the next position. For example, with no
                    // model part, a version at index 1 and a flag at index 2, the properties are
                    // read at index 3.
                    int offset = 1;

                    ModelPart modelPart;
                    if (ArgSplitter.GetAtAllowNull<ModelPart>(args, offset, out modelPart))
                    {
                        ++offset;
                    }

                    double version;
                    // A double version is tried first and an int version second; an int such as 2
                    // is widened to 2.0.
                    if (ArgSplitter.GetAt<double>(args, offset, out version))
                    {
                        ++offset;
                    }
                    else
                    {
                        int iVersion;
                        if (ArgSplitter.GetAt<int>(args, offset, out iVersion))
                        {
                            version = iVersion;
                            ++offset;
                        }
                    }

                    // A version of 0 is normalized to 1, so a type defined with version 0 is
                    // registered and looked up as version 1.
                    version = version == 0 ? 1 : version;

                    bool deleteRelations;
                    if (ArgSplitter.GetAt<bool>(args, offset, out deleteRelations))
                    {
                        ++offset;
                    }
                    else
                    {
                        // Without an explicit flag, automatic relation cleanup on entity deletion
                        // defaults to on.
                        deleteRelations = true;
                    }

                    // The duplicate check runs before any EntityType is constructed, so a clash
                    // with an existing name/version leaves the model part and the kernel
                    // unchanged.
                    if (this.kernel.GetEntityType(FTuple.Get(name, version)) != null)
                    {
                        throw new AccessException(
                            Exception.EntityTypeAlreadyDefined, name, version);
                    }

                    var properties = this.GetProperties(args, offset);

                    var type = new EntityType(this.kernel, name, version, false);
                    {
                        // The model part link is set on both sides: the type points to the part,
                        // and the part lists the type.
                        if (modelPart != null)
                        {
                            type.ModelPart = modelPart;
                            modelPart.AddElement(type);
                        }

                        foreach (var property in properties)
                        {
                            type.AddProperty(property);
                        }

                        IGenerator<IObjectBase> generator;
                        System.Type instanceType;

                        // With properties, EntityClassManager records the name/version together
                        // with each property's (Name, Type) pair. The instance class returned for
                        // that name/version then supplies the generator's create and copy
                        // functions.
                        if (properties.Any())
                        {
                            EntityClassManager.AddEntityTypeInformation(
                                name,
                                version,
                                properties.Select((prop) => FTuple.Get(prop.Name, prop.Type)));

                            instanceType = EntityClassManager.GetEntityClassType(name, version);
                            generator = new GenericEntityGenerator(this.kernel, type, instanceType);
                        }
                        else
                        {
                            generator = new GenericEntityGenerator(this.kernel, type);
                            instanceType = typeof(PropertyLessEntity);
                        }

                        // Initialization needs the generator and instance type chosen above, so it
                        // must follow that choice.
                        type.Initialize(
                            this.kernel.GetEntityType("EntityType"),
                            instanceType,
                            generator);

                        this.kernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(type, deleteRelations);
                        // The cleanup flag is applied before registration, so the type is
                        // registered with its final cleanup setting.
                        this.kernel.RegisterEntityType(type, name, version);
                    }

                    results[i] = type;
                }
            }
            else
            {
                throw new AccessException(Exception.EntityTypeGenerationArgument);
            }

            return results;
        }

        /// <summary>
        /// Returns an empty list when args has no element at index; for example, with Count 3 and
        /// index 3 no properties are read. A present element must be read as a collection of
        /// IObjectBase, and null is allowed, giving no properties. Each item must be a Property not
        /// yet assigned to an entity type; any other item throws EntityTypeGenerationArgument.
        /// </summary>
        private IList<Property> GetProperties(IList args, int index)
        {
            var results = new List<Property>();

            if (args.Count >= index + 1)
            {
                // get default properties
                IEnumerable<IObjectBase> defaultProperties;
                if (!ArgSplitter.GetAtAllowNull<IEnumerable<IObjectBase>>(args, index, out defaultProperties))
                {
                    throw new AccessException(Exception.EntityTypeGenerationArgument);
                }

                if (defaultProperties != null)
                {
                    foreach (var defaultProperty in defaultProperties)
                    {
                        var prop = defaultProperty as Property;

                        if (prop == null)
                        {
                            throw new AccessException(Exception.EntityTypeGenerationArgument);
                        }

                        if (prop.AssignedEntityType != null)
                        {
                            throw new AccessException(Exception.EntityTypeGenerationArgument);
                        }

                        results.Add(prop);
                    }
                }
            }

            return results;
        }
    }
}
