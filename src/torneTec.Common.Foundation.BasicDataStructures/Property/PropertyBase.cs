/*
 * Properties map each object of type O to a value of type V through function objects: a getter, an
 * optional setter, a settable test and a value type. PropertyBase stores these functions and
 * raises Changed through its ChangedWrapper. DecoratorProperty falls back to the decorated
 * property for every function it does not hold itself. It forwards the decorated property's change
 * events with itself as sender, through connect and disconnect functors given to the wrapper.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>
    /// Base of the properties: the functions are set or overridden. Without a setter the
    /// property is read-only (settable False); the value type is the IType registered for V.
    /// </summary>
    public abstract class PropertyBase<O, V> : DisposableBase, IProperty<O, V>, IAdditionalInformation
    {
        /// <summary>
        /// Derived properties and combinators call SetConnectFunctors on this field to subscribe
        /// their own sources. Dispose disposes it.
        /// </summary>
        public EventWrapper<object, PropertyChangedEventArgs<O, V>> ChangedWrapper;

        protected IFunction<O, V> m_GetterFunction;
        protected IFunction<Pair<O, V>, bool> m_SetterFunction;
        protected IFunction<O, Bool3> m_SettableFunction;
        protected IFunction<O, IType> m_ValueTypeFunction;

        public virtual IFunction<O, V> GetterFunction
        {
            get { return m_GetterFunction; }
            set { m_GetterFunction = value; }
        }

        public virtual IFunction<Pair<O, V>, bool> SetterFunction
        {
            get { return m_SetterFunction; }
            set { m_SetterFunction = value; }
        }

        public virtual IFunction<O, Bool3> SettableFunction
        {
            // When no settable function has been set, a new constant is built on every read, True
            // exactly when a setter exists at that moment. Assigning a setter later therefore
            // makes the property settable.
            get { return m_SettableFunction ?? new ConstantFunction<O, Bool3>(new Bool3(SetterFunction != null)); }
            set { m_SettableFunction = value; }
        }

        public virtual IFunction<O, IType> ValueTypeFunction
        {
            get { return m_ValueTypeFunction ?? new ConstantFunction<O, IType>(ITypeServicePoint.TypeForType(typeof(V))); }
            set { m_ValueTypeFunction = value; }
        }

        /// <summary>
        /// The base gives no per-object additional information.
        /// </summary>
        public virtual IFunction<Pair<O, string>, object> IndividualAdditionalInformationFunction => null;

        public event VoidFunctor<object, PropertyChangedEventArgs<O, V>> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        /// <summary>Raises Changed; null arguments mean that all values may have changed.</summary>
        public virtual void RaiseEvent(PropertyChangedEventArgs<O, V> eA)
        {
            // The sender is always this property, even when the arguments were received from
            // another source.
            ChangedWrapper.RaiseEvent(this, eA);
        }

        /// <summary>Forgets what was learnt from the events seen so far (caches); nothing here.</summary>
        public virtual void ResetEventKnowledge()
        {
        }

        /// <summary>
        /// By default there is no additional information under any name.
        /// </summary>
        public virtual object AdditionalInformation(string name)
        {
            return null;
        }

        public virtual bool SetAdditionalInformation(string name, object v)
        {
            // The base stores nothing, so setting is refused.
            return false;
        }

        public override void Dispose()
        {
            // The wrapper is disposed before the base.
            ChangedWrapper.Dispose();
            base.Dispose();
        }
    }

    /// <summary>
    /// A property that hands everything to the property it decorates, unless a function is set on
    /// the decorator itself. Its Changed follows the decorated property's while it has listeners;
    /// replacing the decorated property raises Changed.
    /// </summary>
    public class DecoratorProperty<O, V> : PropertyBase<O, V>
    {
        private IProperty<O, V> m_Decorated;

        public DecoratorProperty(IProperty<O, V> decorated)
        {
            m_Decorated = decorated;
            // The connect functor subscribes DecoratedChanged to whatever m_Decorated is when the
            // wrapper runs it. A null decorated property is simply not subscribed.
            ChangedWrapper.SetConnectFunctors(
                c => { if (m_Decorated != null) m_Decorated.Changed += DecoratedChanged; },
                c => { if (m_Decorated != null) m_Decorated.Changed -= DecoratedChanged; });
        }

        public IProperty<O, V> Decorated
        {
            get { return m_Decorated; }
            set
            {
                // The wrapper disconnects before the field changes, so that the handler is removed
                // from the old decorated property and not the new one. EnsureConnected then hooks
                // the new one.
                ChangedWrapper.Disconnect();
                m_Decorated = value;
                ChangedWrapper.EnsureConnected();
                // Raised with null because every value may differ after the swap.
                RaiseEvent(null);
            }
        }

        public override IFunction<O, V> GetterFunction
        {
            // Only get is overridden, so the inherited setter still stores into m_GetterFunction.
            // A function set that way wins over the decorated property's.
            get { return m_GetterFunction ?? m_Decorated.GetterFunction; }
        }

        public override IFunction<Pair<O, V>, bool> SetterFunction
        {
            get { return m_SetterFunction ?? m_Decorated.SetterFunction; }
        }

        public override IFunction<O, Bool3> SettableFunction
        {
            get { return m_SettableFunction ?? m_Decorated.SettableFunction; }
        }

        public override IFunction<O, IType> ValueTypeFunction
        {
            get { return m_ValueTypeFunction ?? m_Decorated.ValueTypeFunction; }
        }

        /// <summary>
        /// Always the decorated property's; the decorator keeps no override for this.
        /// </summary>
        public override IFunction<Pair<O, string>, object> IndividualAdditionalInformationFunction => m_Decorated.IndividualAdditionalInformationFunction;

        public override object AdditionalInformation(string name)
        {
            var aI = m_Decorated as IAdditionalInformation;
            // A decorated property without IAdditionalInformation yields null for every name.
            return aI == null ? null : aI.AdditionalInformation(name);
        }

        public override bool SetAdditionalInformation(string name, object v)
        {
            var aI = m_Decorated as IAdditionalInformation;
            // The call fails (false) when the decorated property cannot store additional
            // information.
            return aI != null && aI.SetAdditionalInformation(name, v);
        }

        public override void ResetEventKnowledge()
        {
            (m_Decorated as PropertyBase<O, V>)?.ResetEventKnowledge();
        }

        private void DecoratedChanged(object sender, PropertyChangedEventArgs<O, V> eA)
        {
            // The arguments are passed on unchanged; only the sender becomes the decorator.
            RaiseEvent(eA);
        }
    }
}
