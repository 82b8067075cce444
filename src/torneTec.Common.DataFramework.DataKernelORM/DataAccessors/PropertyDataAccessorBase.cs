/*
 * Base for transactional accessors bound to one entity type and one property name in an ORM data
 * kernel. Values are read and written through GetValue and SetValue. The nested GetterFcn wraps
 * GetValue as a function object that also answers membership, forward and backward lookups over
 * the entity type's entity set. Subclasses supply change events, unchecked access and the two
 * finalization steps; in the subclasses, the writing-state phase step subscribes the
 * transaction-end step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructures.Function;

using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.DataFramework.DataKernelORM.Entities;


namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors
{
    public abstract class PropertyDataAccessorBase<T> : DataAccessorBase<T>, IKernelDataAccessor
    {
        private readonly DataKernelTemplate<DataKernelORM> kernel;
        /// <summary>
        /// Function object over entities whose Apply returns the accessor's current value for that
        /// entity.
        /// </summary>
        internal class GetterFcn : FunctionBase<IObjectBase, T>
        {
            private readonly PropertyDataAccessorBase<T> accessor;
            internal GetterFcn(PropertyDataAccessorBase<T> accessor)
            {
                this.accessor = accessor;
            }

            public override T Apply(IObjectBase t)
            {
                return accessor.GetValue(t);
            }

            /// <summary>
            /// Deleted or non-entity objects are never members, so lookups ignore entities awaiting
            /// removal. A null value from GetValue is compared without throwing.
            /// </summary>
            public override Bool3 IsIn(IObjectBase t1, T t2)
            {
                EntityBase e = t1 as EntityBase;
                
                if (e != null && e.Deleted.IsFalse)
                {
                    return new Bool3(object.Equals(accessor.GetValue(t1), t2));
                }
                return Bool3.False;
            }

            /// <summary>
            /// The domain is the top nodes of the entity type's set; the range is left unspecified
            /// as null.
            /// </summary>
            public override IEnumerable<IObjectBase> PreSet
            {
                get { return accessor.entityType.EntitySet.TopNodes; }
            }

            public override IEnumerable<T> PostSet
            {
                get { return null; }
            }

            /// <summary>
            /// Always exactly one element, even when the value is null or default.
            /// </summary>
            public override IEnumerable<T> GetRelatedForward(IObjectBase t)
            {
                return new T[] { accessor.GetValue(t) };
            }

            /// <summary>
            /// This is a linear scan over every entity in the set, one GetValue call each. As in
            /// IsIn, deleted entities are filtered out.
            /// </summary>
            public override IEnumerable<IObjectBase> GetRelatedBackward(T t)
            {
                // Because this is an iterator, the scan runs only when the result is enumerated.
                // It sees the entity set and the values as they are at that time.
                foreach (var e in accessor.entityType.EntitySet.Entities)
                {
                    EntityBase entity = e as EntityBase;
                    if (entity != null && entity.Deleted.IsFalse && object.Equals(accessor.GetValue(e), t))
                    {
                        yield return e;
                    }
                }
            }
        }

        private readonly EntityType entityType;
        private readonly string name;

        /// <summary>
        /// Created once in the constructor and returned by GetterFunction, so all callers share one
        /// instance per accessor.
        /// </summary>
        private readonly IFunction<IObjectBase, T> getterFunction;
        private readonly IFunction<Pair<IObjectBase, T>, IResult> setterFunction;

        protected PropertyDataAccessorBase(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType, string name)
        {
            this.kernel = kernel;
            this.entityType = entityType;
            this.name = name;
            this.getterFunction = new GetterFcn(this);
            // Forwards the pair's First as the entity and its Second as the value to SetValue.
            this.setterFunction = new SimpleFunction<Pair<IObjectBase, T>, IResult>(p => this.SetValue(p.First, p.Second));
        }

        /// <summary>
        /// Resolved through the kernel's Complement on each access rather than stored.
        /// </summary>
        protected ICache Cache
        {
            get { return kernel.Complement.Cache; }
        }

        #region IDataMapper<T> Members

        public abstract void FinalizeTransactionsWritingStatePhase(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection);

        public abstract void FinalizeTransaction(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection);

        public override IFunction<IObjectBase, T> GetterFunction
        {
            get { return getterFunction; }
        }

        public override IFunction<Pair<IObjectBase, T>, IResult> SetterFunction
        {
            get { return base.SetterFunction; }
        }

        /// <summary>
        /// Every object is reported writable, whatever its state.
        /// </summary>
        public override IFunction<IObjectBase, Bool3> SettableFunction
        {
            get
            {
                return SettableFunctions.Writable;
            }
        }

        public override IFunction<IObjectBase, IType> ValueTypeFunction
        {
            get { return ValueTypeFunctions<T>.Instance; }
        }

        #endregion



        #region IKernelContextPrototype Members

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
            get { return typeof(T); }
        }

        /// <summary>
        /// Taken from the entity type's TypeId, so all accessors of one entity type share the same
        /// dispatch id.
        /// </summary>
        public int DispatchId
        {
            get { return entityType.TypeId; }
        }

        protected string EntityTypeName
        {
            get { return entityType.Name; }
        }

        #endregion

        #region IDataAspectCore Members



        public abstract void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction);

        #endregion

        public abstract void SetUnchecked(IObjectBase entity, object value);

        public abstract object GetUnchecked(IObjectBase entity);
    }
}
