/*
 * Base for accessors of one named property on one entity type of the in-memory kernel. The
 * constructor captures the kernel, entity type and name, and builds a getter function object over
 * the abstract GetValue. Queries use that function object to read the property, test membership
 * and find the entities that hold a given value. Transaction finalization, change events and
 * unchecked access stay abstract for the scalar and collection subclasses, which share the Kernel,
 * Name, Type and DispatchId members declared here.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Forest;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors
{
    /// <summary>
    ///  Core part inside a foundation for building up a implementation based on the DataKernelInMemory
    /// </summary>
    /// <typeparam name="T"> internal data type. For example, Int, String, ...</typeparam>
    public abstract class PropertyDataAccessorBase<T> :  DataAccessorBase<T>, IKernelDataAccessor
    {
        private readonly DataKernel kernel;
        /// <summary>
        /// Held as EntityType: its TypeId becomes the dispatch id, and its entity set feeds PreSet
        /// and reverse lookups.
        /// </summary>
        private readonly EntityType entityType;
        private readonly string name;
        private readonly IFunction<IObjectBase,T> getterFunction;
        private readonly IFunction<Pair<IObjectBase,T>,IResult> setterFunction;

        public override IFunction<IObjectBase, T> GetterFunction => getterFunction;
        public override IFunction<Pair<IObjectBase, T>, IResult> SetterFunction => base.SetterFunction;
        public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.Writable;
        public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions<T>.Instance;
        public abstract void FinalizeTransactionsWritingStatePhase(IDataAspectChangeCollection changeCollection);
        public abstract void FinalizeTransaction(IDataAspectChangeCollection changeCollection);
        public abstract void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction);
        public abstract void SetUnchecked(IObjectBase entity, object value);
        public abstract object GetUnchecked(IObjectBase entity);

        public DataKernel Kernel => kernel;
        public string Name => name;
        public Type Type => typeof(T);
        /// <summary>
        /// Taken from the entity type, so every accessor of the same entity type reports the same
        /// dispatch id.
        /// </summary>
        public int DispatchId => entityType.TypeId;

        /// <param name="kernel">kernel member</param>
        /// <param name="entityType">entity type member</param>
        /// <param name="name">name  member</param>
        protected PropertyDataAccessorBase(DataKernel kernel,EntityBase entityType, string name)
        {
            this.kernel = kernel;
            // The argument must be an EntityType, otherwise this cast throws InvalidCastException.
            this.entityType = (EntityType)entityType;
            this.name = name;
            // The getter object keeps this accessor and calls its virtual GetValue, so subclass
            // overrides take effect.
            this.getterFunction = new GetterFcn(this);
            this.setterFunction = new SimpleFunction<Pair<IObjectBase, T>, IResult>(p => this.SetValue(p.First, p.Second));

        }

        protected string EntityTypeName => entityType.Name;

        /// <summary>
        /// Function view of the property: it maps an entity to its value and supports membership
        /// tests and forward and backward navigation.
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
            /// Deleted entities and objects that are not EntityBase never count as holding a value.
            /// A null value is compared without throwing.
            /// </summary>
            public override Bool3 IsIn(IObjectBase t1, T t2)
            {
                if (t1 is EntityBase e && e.Deleted.IsFalse)
                    return new Bool3(object.Equals(accessor.GetValue(t1), t2));
                return Bool3.False;
            }

            /// <summary>
            /// The domain is the top nodes of the entity set, while GetRelatedBackward scans the
            /// set's Entities collection instead.
            /// </summary>
            public override IEnumerable<IObjectBase> PreSet => accessor.entityType.EntitySet.TopNodes;
            /// <summary>
            /// Null here, so no codomain is enumerated.
            /// </summary>
            public override IEnumerable<T> PostSet => null;

            /// <summary>
            /// Always returns a one-element array, even for deleted entities, unlike IsIn, which
            /// checks deletion.
            /// </summary>
            public override IEnumerable<T> GetRelatedForward(IObjectBase t)
            {
                return new[] { accessor.GetValue(t) };
            }

            /// <summary>
            /// Reverse lookup is a linear scan with one GetValue call per entity, and deleted
            /// entities are filtered out. Lazy: nothing runs until enumerated.
            /// </summary>
            public override IEnumerable<IObjectBase> GetRelatedBackward(T t)
            {
                foreach (var n in accessor.entityType.EntitySet.Entities)
                    if (n is EntityBase e && e.Deleted.IsFalse && object.Equals(accessor.GetValue(n), t))
                        yield return n;
            }
        }
    }
}
