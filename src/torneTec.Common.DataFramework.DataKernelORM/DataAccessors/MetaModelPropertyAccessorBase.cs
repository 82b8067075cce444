/*
 * Adapts a getter delegate and an optional setter delegate over TEntity into a data accessor for
 * metamodel properties that bypass the transactional change records. Each read or write first asks
 * the kernel's transaction manager for permission. It then casts the object to TEntity and calls
 * the matching delegate. The accessor reports itself as read-only with dispatch id -1, and it
 * refuses change events.
 */
using System;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.DataFramework.DataKernelBase;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;


namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors
{
    public abstract class MetaModelPropertyAccessorBase<TProperty, TEntity> : DataAccessorBase<TProperty>, IKernelDataAccessor
        where TEntity : class
    {
        private readonly DataKernel kernel;
        protected readonly string name;
        protected readonly Func<TEntity, TProperty> f_get;
        /// <summary>
        /// Null when the three-argument constructor is used; SetValue then returns Result.Error.
        /// </summary>
        protected readonly Func<TEntity, TProperty, IResult> f_set;

        protected MetaModelPropertyAccessorBase(DataKernel kernel, string name, Func<TEntity, TProperty> getter)
        {
            this.kernel = kernel;
            this.name = name;
            this.f_get = getter;
        }

        protected MetaModelPropertyAccessorBase(DataKernel kernel, string name, Func<TEntity, TProperty> getter, Func<TEntity, TProperty, IResult> setter)
            : this(kernel, name, getter)
        {
            this.f_set = setter;
        }

        /// <summary>
        /// Any exception from the cast or the getter is swallowed, so a wrong object type or a
        /// failing getter reads as default(TProperty). For example, that is 0 for int or null for a
        /// reference type.
        /// </summary>
        public override TProperty GetValue(IObjectBase t)
        {
            kernel.TransactionManager.EnsureReadPermission();
            try
            {
                return this.f_get((TEntity)t);
            }
            catch
            {
                return default(TProperty);
            }
        }

        public override IResult SetValue(IObjectBase t, TProperty v)
        {
            // Permission is checked before the setter test, so even a missing setter still
            // requires write permission.
            kernel.TransactionManager.EnsureWritePermission();
            if (this.f_set == null)
            {
                return Result.Error;
            }
            return this.f_set((TEntity)t, v);
        }

        /// <summary>
        /// Reported read-only even when a setter was supplied.
        /// </summary>
        public override IFunction<IObjectBase, Bool3> SettableFunction
        {
            get { return SettableFunctions.ReadOnly; }
        }

        public override IFunction<IObjectBase, IType> ValueTypeFunction
        {
            get { return ValueTypeFunctions.Get(typeof(TProperty)); }
        }

        public DataKernel Kernel
        {
            get { return kernel; }
        }

        public string Name
        {
            get { return name; }
        }

        public Type Type
        {
            get { return typeof(TProperty); }
        }

        public int DispatchId
        {
            get { return -1; }
        }

        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            throw new NotSupportedException("This should never be called since the underlying property is at least quasi-read-only.");
        }

        /// <summary>
        /// Does nothing, so unchecked writes through this accessor have no effect.
        /// </summary>
        public void SetUnchecked(IObjectBase entity, object value)
        {
        }

        /// <summary>
        /// Unlike GetValue, this skips the permission check and lets cast or getter exceptions
        /// propagate.
        /// </summary>
        public object GetUnchecked(IObjectBase entity)
        {
            return this.f_get((TEntity)entity);
        }
    }
}
