/*
 * Defines relations from an argument list. A name and a multiplicity string come first, optionally
 * followed by a model part, a version, a to-many implementation kind, a cleanup flag, a source
 * role, a target role and an inverse relation. For each relation it rejects an existing
 * name/version and picks a ToOneRelation or ToManyRelation accessor from the multiplicity. It
 * builds the Relation and links its model part, roles and inverse, then initializes it against the
 * "Relation" meta type, sets its cleanup behaviour and registers the accessor. When the name and
 * multiplicity cannot be split out, results stays null and null is returned.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System.Collections;
    using System.Collections.Generic;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructures.Misc;
    using torneTec.Common.Foundation.FundamentalTypes;
    
    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelBase.Properties;
    using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
    using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;

    internal class RelationGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        internal RelationGenerator(DataKernelTemplate<DataKernelInMemory> kernel)
            : base()
        {
            this.kernel = kernel;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            this.kernel.TransactionManager.EnsureWritePermission();
            Relation[] results = null;

            string name, multiplicity;

            if (ArgSplitter.Separate(args, out name, out multiplicity))
            {
                results = new Relation[n];

                for (int i = 0; i < n; i++)
                {
                    // Offset starts after the name and multiplicity, and each optional value that
                    // is found advances it. For example, with no model part and no implementation,
                    // a version at index 2 and a flag at index 3 put the source at index 4 and the
                    // target at index 5.
                    int offset = 2;

                    // get model part
                    ModelPart modelPart;
                    if (ArgSplitter.GetAtAllowNull<ModelPart>(args, offset, out modelPart))
                    {
                        ++offset;
                    }
                    // get version
                    double version;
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

                    // A version of 0 is normalized to 1 before the duplicate lookup.
                    version = version == 0 ? 1 : version;

                    // get relation implementation
                    RelationImplementation.Value implementation;
                    // The implementation kind is only consumed by ToManyRelation.Create; to-one
                    // relations ignore it.
                    if (ArgSplitter.GetAt<RelationImplementation.Value>(args, offset, out implementation))
                    {
                        ++offset;
                    }

                    bool deleteRelations;
                    if (ArgSplitter.GetAt<bool>(args, offset, out deleteRelations))
                    {
                        ++offset;
                    }
                    else
                    {
                        // Without an explicit flag, automatic cleanup defaults to on.
                        deleteRelations = true;
                    }

                    // Duplicates are rejected before any accessor or Relation is created.
                    if (this.kernel.GetRelation(FTuple.Get(name, version)) != null)
                    {
                        throw new AccessException(
                            Exception.RelationAlreadyDefined, name, version);
                    }

                    Multiplicity multi = MultiplicityString.GetMultiplicity(multiplicity);

                    IEntityRelation strategy;

                    // Only Multiplicity.ToOne gets a ToOneRelation; every other multiplicity goes
                    // through ToManyRelation.Create with the implementation kind.
                    if (multi == Multiplicity.ToOne)
                    {
                        strategy = new ToOneRelation(this.kernel, name);
                    }
                    else
                    {
                        strategy = ToManyRelation.Create(this.kernel, name, implementation);
                    }

                    Relation rel = new Relation(
                        this.kernel.Complement.GetEntityId(), name, multi, version, false);

                    if (modelPart != null)
                    {
                        rel.ModelPart = modelPart;
                        modelPart.AddElement(rel);
                    }

                    rel.RelationAccessor = strategy;

                    // Roles are positional: a target is read only after a source slot. The offset
                    // advances even when the slot does not hold an IEntityTypeSet, in which case
                    // the role is set to null.
                    if (args.Count >= offset + 1)
                    {
                        // source
                        IEntityTypeSet type = GetRoleFromArgs(args, offset);
                        rel.Source = type;
                        ++offset;
                    }

                    if (args.Count >= offset + 1)
                    {
                        // target
                        IEntityTypeSet type = GetRoleFromArgs(args, offset);
                        rel.Target = type;
                        ++offset;
                    }

                    // The slot after the roles may hold an inverse Relation. When it does, both
                    // relations and both accessors are linked to each other, and the new relation
                    // is marked as the non-main direction; any other value is ignored.
                    if (args.Count >= offset + 1)
                    {
                        IObjectBase backReference;
                        if (ArgSplitter.GetAt<IObjectBase>(args, offset, out backReference))
                        {
                            Relation inverse = backReference as Relation;
                            if (inverse != null)
                            {
                                // bidirectional relation transpose generation

                                rel.Inverse = inverse;
                                inverse.Inverse = rel;

                                inverse.RelationAccessor.SetInverseRelation(strategy);
                                strategy.SetInverseRelation(inverse.RelationAccessor);

                                rel.IsMainDirection = false;
                            }
                        }
                    }

                    // Initialization happens only after the model part, roles and inverse are
                    // attached.
                    rel.Initialize(
                        this.kernel.GetEntityType("Relation"));

                    results[i] = rel;

                    this.kernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(rel, deleteRelations);
                    // The cleanup setting is applied before the accessor is registered under the
                    // name and normalized version.
                    this.kernel.RegisterRelationAccessor(rel, name, version);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the value at index as an IEntityTypeSet. A null value, or an object of another
        /// kind, yields null.
        /// </summary>
        private static IEntityTypeSet GetRoleFromArgs(IList args, int index)
        {
            IObjectBase typeBase;
            if (ArgSplitter.GetAtAllowNull<IObjectBase>(args, index, out typeBase))
            {
                return typeBase as IEntityTypeSet;
            }

            return null;
        }
    }
}
