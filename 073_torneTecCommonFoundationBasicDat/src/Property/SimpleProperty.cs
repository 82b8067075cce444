using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>
    /// A property made of functions that are set from outside; without a setter it is read-only.
    /// </summary>
    public class SimpleProperty<O, V> : IProperty<O, V>
    {
        public EventWrapper<object, PropertyChangedEventArgs<O, V>> ChangedWrapper;

        public IFunction<O, V> GetterFunction { get; private set; }

        public IFunction<Pair<O, V>, IResult> SetterFunction { get; private set; }

        public IFunction<O, Bool3> SettableFunction { get; private set; }

        public IFunction<O, IType> ValueTypeFunction { get; private set; }

        public event VoidFunctor<object, PropertyChangedEventArgs<O, V>> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        public void SetGetterFunction(IFunction<O, V> f)
        {
            GetterFunction = f;
        }

        public void SetGetterFunction(Functor<O, V> f)
        {
            GetterFunction = new SimpleFunction<O, V>(f);
        }

        public void SetSetterFunction(IFunction<Pair<O, V>, IResult> f)
        {
            SetterFunction = f;
        }

        public void SetSettableFunction(IFunction<O, Bool3> f)
        {
            SettableFunction = f;
        }

        public void SetSettableFunction(Functor<O, Bool3> f)
        {
            SettableFunction = new SimpleFunction<O, Bool3>(f);
        }

        public void SetValueTypeFunction(IFunction<O, IType> f)
        {
            ValueTypeFunction = f;
        }

        public void SetValueTypeFunction(Functor<O, IType> f)
        {
            ValueTypeFunction = new SimpleFunction<O, IType>(f);
        }

        public void RaiseEvent(PropertyChangedEventArgs<O, V> e)
        {
            ChangedWrapper.RaiseEvent(this, e);
        }
    }

    /// <summary>Property change arguments filled by setters; a null function means that everything may have changed.</summary>
    public class SimplePropertyChangedEventArgs<O, V> : PropertyChangedEventArgs<O, V>
    {
        private IFunction<O, bool> m_Changed;
        private IFunction<O, bool> m_MetaDataChanged;

        public override IFunction<O, bool> Changed => m_Changed;

        public override IFunction<O, bool> MetaDataChanged => m_MetaDataChanged;

        public void SetChanged(IFunction<O, bool> changed)
        {
            m_Changed = changed;
        }

        public void SetMetaDataChanged(IFunction<O, bool> changed)
        {
            m_MetaDataChanged = changed;
        }
    }
}
