/*
 * Exposes a metamodel property of an entity through a getter delegate and an optional setter
 * delegate rather than through stored values. Every read and write first goes through the kernel's
 * transaction permission checks. Reads cast the object to TEntity and call the getter, and writes
 * go to the setter when one was given. The class implements the kernel accessor interface but
 * reports itself read-only and refuses to raise change events.
 */
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using System;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors
{
    public abstract class MetaModelPropertyAccessorBase<TProperty, TEntity> : DataAccessorBase<TProperty>, IKernelDataAccessor 
        where TEntity : class
    {
        private readonly DataKernel kernel;
        protected readonly string name;
        protected readonly Func<TEntity, TProperty> f_get;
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
        /// A failing permission check propagates, but a failing cast or getter returns default, for
        /// example 0 for int or null for a reference type.
        /// </summary>
        public override TProperty GetValue(IObjectBase t)
        {
            kernel.TransactionManager.EnsureReadPermission();
            try
            {
                return f_get((TEntity)t);
            }
            catch
            {
                return default;
            }
        }

        public override IResult SetValue(IObjectBase t, TProperty v)
        {
            kernel.TransactionManager.EnsureWritePermission();
            // Without a setter the write returns Result.Error after the permission check; an
            // object of the wrong entity type throws from the cast.
            if (f_set == null)
                return Result.Error;
            return f_set((TEntity)t, v);
        }

        /// <summary>
        /// Reported as read-only even when a setter was supplied.
        /// </summary>
        public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.ReadOnly;
        public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions.Get(typeof(TProperty));

        public DataKernel Kernel => kernel;
        public string Name => name;
        public Type Type => typeof(TProperty);
        /// <summary>
        /// -1 stands in place of an entity type id here.
        /// </summary>
        public int DispatchId => -1;

        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            throw new NotSupportedException("This should never be called since the underlying property is at least quasi-read-only.");
        }

        public void SetUnchecked(IObjectBase entity, object value)
        {

        }

        /// <summary>
        /// Unlike GetValue, this does no permission check and does not catch exceptions.
        /// </summary>
        public object GetUnchecked(IObjectBase entity)
        {
            return f_get((TEntity)entity);
        }
    }
}
