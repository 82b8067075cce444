/*
 * Defines new relations at runtime from a name, a multiplicity string and optional positional
 * arguments, then registers each with the kernel and creates it in the database. Besides building
 * the Relation, GenerateMultiple1 picks its relation accessor from the multiplicity and sets its
 * source and target roles. It can also pair the new relation with an existing one as its inverse.
 * GetRoleFromArgs turns an argument into a role type set.
 */
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.Generators;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using Exception = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class RelationGenerator : GeneratorBase<IObjectBase>
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        internal RelationGenerator(DataKernelTemplate<DataKernelORM> kernel)
        {
            this.kernel = kernel;
        }

        private IDatabase Database => kernel.Complement.Database;

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            Relation[] relations = null;
            string relationName, multiplicityString;
            // When the name and multiplicity do not separate into two strings, nothing is created
            // and null is returned.
            if (args.Separate(out relationName, out multiplicityString))
            {
                relations = new Relation[n];
                for (int i = 0; i < n; ++i)
                {
                    // The optional arguments come after name and multiplicity, in this order:
                    // ModelPart or null, version as double or int, default relation
                    // implementation, auto-delete flag, source, target and inverse relation. A
                    // type-checked argument that is absent is skipped, which shifts the later ones
                    // forward.
                    int cur = 2;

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
                    // A version of 0 is mapped to 1.0, so an int 3 gives 3.0 and 0 gives 1.0.
                    version = version == 0.0 ? 1.0 : version;

                    if (args.GetAt(cur, out RelationImplementation.Value defaultRelationImplementation))
                    {
                        ++cur;
                    }

                    if (args.GetAt(cur, out bool autoDelete))
                    {
                        ++cur;
                    }
                    else
                    {
                        autoDelete = true;
                    }

                    // This check runs before the relation is built, so a duplicate name and
                    // version throws without registering anything.
                    if (kernel.GetRelation(FTuple.Get(relationName, version)) != null)
                    {
                        throw new AccessException(Exception.RelationAlreadyDefined, relationName, version);
                    }

                    Multiplicity mult = MultiplicityString.GetMultiplicity(multiplicityString);
                    var relation = new Relation(kernel.Complement.GetEntityId(), relationName, mult, version, false, defaultRelationImplementation);
                    if (part != null)
                    {
                        relation.ModelPart = part;
                        part.AddElement(relation);
                    }
                    // Multiplicities.EntityOne gets a ToManyRelation accessor and every other
                    // multiplicity gets a ToOneRelation; both are keyed by the relation name.
                    if ((Multiplicity)Multiplicities.EntityOne == mult)
                    {
                        relation.RelationAccessor = new ToManyRelation(kernel, relationName);
                    }
                    else
                    {
                        relation.RelationAccessor = new ToOneRelation(kernel, relationName);
                    }

                    // The source and target positions are consumed whenever present, whatever
                    // their type. A value that is null or not an IEntityTypeSet leaves that role
                    // null.
                    if (args.Count >= cur + 1)
                    {
                        relation.Source = GetRoleFromArgs(args, cur++);
                    }

                    if (args.Count >= cur + 1)
                    {
                        relation.Target = GetRoleFromArgs(args, cur++);
                    }

                    // Given an existing relation, the two relations and their two accessors are
                    // linked to each other, and the new relation becomes the non-main, unordered
                    // direction. Any other object at this position is ignored.
                    if (args.Count >= cur + 1 && args.GetAt(cur, out IObjectBase other))
                    {
                        if (other is Relation otherRelation)
                        {
                            relation.Inverse = otherRelation;
                            otherRelation.Inverse = relation;

                            otherRelation.RelationAccessor.SetInverseRelation(relation.RelationAccessor);
                            relation.RelationAccessor.SetInverseRelation(otherRelation.RelationAccessor);

                            relation.IsMainDirection = false;
                            relation.Ordered = false;
                        }
                    }

                    relation.Initialize((EntityType)kernel.GetEntityType("Relation"));
                    relations[i] = relation;

                    kernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(relation, autoDelete);
                    kernel.RegisterRelationAccessor(relation, relationName, version);
                    Database.CreateRelation(relation);
                }
            }

            return relations;
        }

        private static IEntityTypeSet GetRoleFromArgs(IList args, int index)
            => args.GetAtAllowNull(index, out IObjectBase obj) ? obj as IEntityTypeSet : null;
    }
}
