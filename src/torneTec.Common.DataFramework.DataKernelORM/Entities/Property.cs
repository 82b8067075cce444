/*
 * Describes a named, typed property as an entity of its own, which is attached once to an entity
 * type and whose metadata is published through meta-model accessors. The nested accessor classes
 * each read one value from a Property under a published name.
 */
using System;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    public class Property : EntityBase
    {
        #region Fields

        private readonly string name;
        private readonly Type type;
        /// <summary>
        /// Null until assigned; see the setter for the one-time rule.
        /// </summary>
        private EntityType assignedEntityType;

        #endregion

        #region Constructor

        public Property(long id, string name, Type type) : base(id)
        {
            this.name = name;
            this.type = type;
        }

        #endregion

        #region Public

        internal EntityType AssignedEntityType
        {
            get { return this.assignedEntityType; }
            // Assignment succeeds only while no type is set; once a non-null type is stored, any
            // further assignment, even of the same type or null, throws.
            set
            {
                if (this.assignedEntityType != null)
                {
                    throw new InvalidOperationException("Property cannot be reassigned to another EntityType.");
                }

                this.assignedEntityType = value;
            }
        }

        public string Name
        {
            get { return this.name; }
        }

        public Type Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Follows the meta status of the property's own EntityType.
        /// </summary>
        internal override bool IsMetaEntity
        {
            get { return this.EntityType.IsMetaEntity; }
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Publishes the name field under "Name"; the lambda reads the field directly rather than
        /// the public property.
        /// </summary>
        public class NameAccessor : DataAccessors.MetaModelPropertyAccessorBase<string, Property>
        {
            public NameAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "Name", prop => prop.name)
            { }
        }

        public class TypeAccessor : DataAccessors.MetaModelPropertyAccessorBase<Type, Property>
        {
            public TypeAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "Type", prop => prop.type)
            { }
        }

        /// <summary>
        /// Always reports Bool3.False, whatever the property's state.
        /// </summary>
        public class IsDeletedAccessor : DataAccessors.MetaModelPropertyAccessorBase<Foundation.FundamentalTypes.Bool3, Property>
        {
            public IsDeletedAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "IsDeleted", prop => Foundation.FundamentalTypes.Bool3.False)
            { }
        }

        #endregion
    }
}
