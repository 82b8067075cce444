/*
 * Generates instances of one EntityType, either fresh or as copies of a template, through create
 * and copy delegates chosen at construction. The delegates come from EntityClassManager for a
 * given instance class, or build PropertyLessEntity objects when no class is given.
 * GenerateMultiple1 is the checked path: it requires write permission, takes new ids from the
 * kernel's Complement, enforces that the template has this generator's type, and calls Initialize.
 * GenerateUnchecked takes the id and type from its caller, skips those checks, and calls
 * InitializeUnchecked instead.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Generators
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Generator;

    using torneTec.Common.Foundation.BasicDataStructureInterfaces;
    using torneTec.Common.Foundation.BasicDataStructures.Misc;

    using torneTec.Common.DataFramework.DataKernelBase;
    using torneTec.Common.DataFramework.DataKernelBase.Generators;
    using torneTec.Common.DataFramework.DataKernelBase.Properties;
    using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

    using Exception = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

    /// <summary>
    /// Generator for instances of EntityTypes.
    /// </summary>
    internal class GenericEntityGenerator : GeneratorBase<IObjectBase>, IKernelGenerator, IGenerator<IObjectBase>, IAdditionalInformation
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;
        private readonly EntityType entityType;

        /// <summary>
        /// f_create takes a new entity id. f_copy takes the new id, the template and the entity
        /// type, in that order, as both call sites pass them.
        /// </summary>
        private readonly Func<long, EntityBase> f_create;
        private readonly Func<long, EntityBase, EntityBase, EntityBase> f_copy;

        internal GenericEntityGenerator(
            DataKernelTemplate<DataKernelInMemory> kernel,
            EntityType entityType,
            System.Type instanceClassType)
        {
            this.kernel = kernel;
            this.entityType = entityType;

            // The delegates are resolved once per generator and reused by every generate call.
            this.f_create = EntityClassManager.GetCreateFunc(instanceClassType);
            this.f_copy = EntityClassManager.GetCopyFunc(instanceClassType);
        }

        internal GenericEntityGenerator(
                DataKernelTemplate<DataKernelInMemory> kernel,
                EntityType entityType)
        {
            this.kernel = kernel;
            this.entityType = entityType;
            // Fallback for types without properties: both delegates return an empty
            // PropertyLessEntity, and the copy variant ignores the template and the type.
            this.f_create = (id) => new PropertyLessEntity(id);
            this.f_copy = (id, type, template) => new PropertyLessEntity(id);
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            this.kernel.TransactionManager.EnsureWritePermission();

            EntityBase[] results = null;

            // Empty args means fresh entities: each of the n entities gets a new id and is
            // initialized with this generator's type.
            if (args.Count == 0)
            {
                results = new EntityBase[n];

                for (int i = 0; i < n; i++)
                {
                    EntityBase obj = this.f_create(this.kernel.Complement.GetEntityId());                    
            
                    obj.Initialize(this.entityType);
            
                    results[i] = obj;
                }
            }
            else
            {
                EntityBase template;
                // A non-empty argument list must start with an EntityBase template; otherwise
                // results stays null and null is returned.
                if (ArgSplitter.GetAt(args, 0, out template))
                {
                    // Copies are only allowed within the same type. The exception carries this
                    // generator's "Name (Version v)" text and the template.
                    if (template.EntityType != this.entityType)
                    {
                        throw new AccessException(
                            Exception.EntityCopyNotSupported,
                            this.GetEntityTypeId(),
                            template);
                    }

                    results = new EntityBase[n];

                    for (int i = 0; i < n; i++)
                    {
                        EntityBase obj = this.f_copy(
                            this.kernel.Complement.GetEntityId(),
                            template,
                            template.EntityType);

                        // Initialization receives the template as well, after the copy delegate
                        // has built the object.
                        obj.Initialize(this.entityType, template);
                        results[i] = obj;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// The entityType argument is cast to EntityType and a non-null template to EntityBase;
        /// objects of other classes raise InvalidCastException. A null template creates a fresh
        /// entity, any other template is copied, and no write-permission or type-match check is
        /// made here.
        /// </summary>
        public IObjectBase GenerateUnchecked(IObjectBase entityType, long id, IObjectBase template)
        {
            EntityBase newEntity;

            EntityType type = (EntityType)entityType;

            if (template == null)
            {
                newEntity = this.f_create(id);
            }
            else
            {
                newEntity = this.f_copy(id, (EntityBase)template, type);
            }
            
            newEntity.InitializeUnchecked(type);

            return newEntity;
        }

        public override string ToString()
        {
            return this.GetEntityTypeId() + " Generator";
        }

        /// <summary>
        /// For example, a type named Pump with version 2 gives "Pump (Version 2)", and ToString
        /// appends " Generator".
        /// </summary>
        private string GetEntityTypeId()
        {
            return this.entityType.Name + " (Version " + this.entityType.Version + ")";
        }
    }
}
