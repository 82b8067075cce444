/*
 * Builds the function-style members of a property (getter, setter, settability, value type, extra
 * information) on two abstract methods, GetValue and SetValue, so a subclass writes only those.
 * The getter and setter functions are made on first read and then kept. The bool setter of the
 * property interface wraps the IResult setter and turns its Succeeded flag into the answer.
 * SimpleDataAccessor fills the two methods from a dictionary that each accessor instance holds.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace TorneTec.Hbc.Data.Helpers.DataAccessor
{
    /// <summary>
    /// Base of the data accessors: GetValue and SetValue are to be written; the property's
    /// functions and its Changed event are built on them.
    /// </summary>
    public abstract class DataAccessorBase<T> : IDataAccessor<T>
    {
        private EventWrapper<object, PropertyChangedEventArgs<IObjectBase, T>> changedWrapper;
        private IFunction<IObjectBase, T> getterFunction;
        private IFunction<Pair<IObjectBase, T>, IResult> setterFunction;

        public abstract T GetValue(IObjectBase t);

        public abstract IResult SetValue(IObjectBase t, T v);

        public virtual IFunction<IObjectBase, T> GetterFunction
        {
            // Built on first read; assigning null makes the next read build a fresh wrapper around
            // GetValue again.
            get { return getterFunction ?? (getterFunction = new SimpleFunction<IObjectBase, T>(GetValue)); }
            set { getterFunction = value; }
        }

        /// <summary>
        /// Unpacks the pair as (object, value) and calls SetValue; it is kept after the first read
        /// and, unlike GetterFunction, has no setter to replace it.
        /// </summary>
        public virtual IFunction<Pair<IObjectBase, T>, IResult> SetterFunction =>
            setterFunction ?? (setterFunction = new SimpleFunction<Pair<IObjectBase, T>, IResult>(p => SetValue(p.First, p.Second)));

        /// <summary>The setter as a property's: true when SetValue succeeded.</summary>
        IFunction<Pair<IObjectBase, T>, bool> IProperty<IObjectBase, T>.SetterFunction =>
            new SimpleFunction<Pair<IObjectBase, T>, bool>(p => SetterFunction.Apply(p).Succeeded);

        /// <summary>
        /// Answers null for every object and key.
        /// </summary>
        IFunction<Pair<IObjectBase, string>, object> IProperty<IObjectBase, T>.IndividualAdditionalInformationFunction =>
            new SimpleFunction<Pair<IObjectBase, string>, object>(p => null);

        /// <summary>
        /// Writable answers Bool3.True for every object; override this to make the accessor
        /// read-only or to decide per object.
        /// </summary>
        public virtual IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.Writable;

        public virtual IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions<T>.Instance;

        public event VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> Changed
        {
            add { changedWrapper.Event += value; }
            remove { changedWrapper.Event -= value; }
        }

        protected void RaiseEvent(PropertyChangedEventArgs<IObjectBase, T> e)
        {
            changedWrapper.RaiseEvent(this, e);
        }
    }

    /// <summary>A data accessor that keeps its values itself, one per object.</summary>
    public class SimpleDataAccessor<T> : DataAccessorBase<T>
    {
        private readonly Dictionary<IObjectBase, T> values = new Dictionary<IObjectBase, T>();

        /// <summary>
        /// An object that was never set yields default(T), for example 0 for int or null for a
        /// reference type, the same as an object explicitly set to that value.
        /// </summary>
        public override T GetValue(IObjectBase t)
        {
            T v;
            values.TryGetValue(t, out v);
            return v;
        }

        public override IResult SetValue(IObjectBase t, T v)
        {
            values[t] = v;
            return Result.Success;
        }
    }
}
