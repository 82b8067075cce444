/*
 * Produces instances of one entity type, either fresh or as copies of an existing entity, using
 * create and copy delegates chosen at construction. The three-argument constructor takes these
 * delegates from EntityClassManager for a generated instance class. The two-argument one makes
 * PropertyLessEntity objects and ignores the template when copying. GenerateMultiple1 checks write
 * permission and returns EntityId handles. GenerateUnchecked builds one entity with an id and type
 * supplied by the caller, without that check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.Generators;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using Exception = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelORM.Generators
{
    internal class GenericEntityGenerator : GeneratorBase<IObjectBase>, IKernelGenerator, IAdditionalInformation
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;
        private readonly EntityType entityType;
        private readonly Func<long, EntityBase> f_create;
        private readonly Func<long, EntityBase, EntityType, EntityBase> f_copy;

        private ICache Cache => kernel.Complement.Cache;

        internal GenericEntityGenerator(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType, Type instanceClassType)
        {
            this.kernel = kernel;
            this.entityType = entityType;
            f_create = EntityClassManager.GetCreateFunc(instanceClassType);
            f_copy = EntityClassManager.GetCopyFunc(instanceClassType);
        }

        internal GenericEntityGenerator(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType)
        {
            this.kernel = kernel;
            this.entityType = entityType;
            f_create = (long id) => new PropertyLessEntity(id);
            f_copy = (long id, EntityBase type, EntityType template) => new PropertyLessEntity(id);
        }

        /// <summary>
        /// With no arguments, n fresh entities are created, each with a new id from the kernel.
        /// Otherwise the first argument must be the EntityId of a cached entity, which becomes the
        /// copy template. If it is not one, or is not in the cache, entities stays null and null is
        /// returned.
        /// </summary>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            kernel.TransactionManager.EnsureWritePermission();

            IObjectBase[] entities = null;

            if (args.Count == 0)
            {
                entities = new IObjectBase[n];
                for (int i = 0; i < n; ++i)
                {
                    long id = kernel.Complement.GetEntityId();
                    var entity = f_create(id);
                    entity.Initialize(entityType, null);
                    entities[i] = entity.EntityId;
                }
            }
            else
            {
                // are we copying another entity?
                if (args.GetAt(0, out EntityId templateId) && Cache.TryGetEntity(templateId, out EntityBase template))
                {
                    // Copying is limited to entities of this generator's own type, because the
                    // copy delegate was built for this type's instance class.
                    if (template.EntityType != entityType)
                    {
                        throw new AccessException(Exception.EntityCopyNotSupported, GetEntityTypeId(), template);
                    }
                    entities = new IObjectBase[n];
                    for (int i = 0; i < n; ++i)
                    {
                        long id = kernel.Complement.GetEntityId();
                        var entity = f_copy(id, template, template.EntityType);
                        entity.Initialize(entityType, template);
                        entities[i] = entity.EntityId;
                    }
                }
            }
            
            return entities;
        }

        /// <summary>
        /// Unlike GenerateMultiple1, this skips the write permission check and the cache lookup and
        /// takes the type from the caller. A null template selects the create delegate; any other
        /// template selects the copy delegate.
        /// </summary>
        public IObjectBase GenerateUnchecked(IObjectBase entityType, long id, IObjectBase template)
        {
            EntityBase generated;
            var entityT = (EntityType)entityType;
            if (template == null)
            {
                generated = f_create(id);
            }
            else
            {
                generated = f_copy(id, (EntityBase)template, entityT);
            }

            generated.InitializeUnchecked(entityT);
            return generated.EntityId;
        }

        public override string ToString()
        {
            return GetEntityTypeId() + " Generator";
        }

        /// <summary>
        /// Formats the type as, for example, "Order (Version 2)". The result is used by ToString
        /// and in the copy error.
        /// </summary>
        private string GetEntityTypeId()
        {
            return $"{entityType.Name} (Version {entityType.Version})";
        }
    }
}
