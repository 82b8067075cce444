using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.TreeView;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>
    /// The property of folded objects (TR) made from a property of the objects folded into them (TS): the
    /// unfold functor gives the objects of a folded one. Its value and value type come from the
    /// accumulated values, each typed value of the objects with its count, through the accumulator
    /// functors (without them: the value when all objects have one, else the default); setting a value
    /// sets it on every object, and it is settable where all of them are.
    /// </summary>
    public class FoldProperty<TR, TS, VR, VS> : PropertyBase<TR, VR>
    {
        private readonly IProperty<TS, VS> m_Property;
        private readonly Functor<TR, IEnumerable<TS>> m_Unfold;
        private Functor<IFunction<TypedValue<VS>, int>, IType> m_TypeAccumulator;
        private Functor<IFunction<TypedValue<VS>, int>, VR> m_ValueAccumulator;
        private readonly VoidFunctor<object, PropertyChangedEventArgs<TS, VS>> m_Handler;

        public FoldProperty(IProperty<TS, VS> property, Functor<TR, IEnumerable<TS>> unfold)
        {
            m_Property = property;
            m_Unfold = unfold;
            m_GetterFunction = new SimpleFunction<TR, VR>(GetValue);
            m_SetterFunction = new SimpleFunction<Pair<TR, VR>, bool>(SetValue);
            m_SettableFunction = new SimpleFunction<TR, Bool3>(IsSettable);
            m_ValueTypeFunction = new SimpleFunction<TR, IType>(GetValueType);
            m_Handler = (s, eA) => RaiseEvent(null);
            ChangedWrapper.SetConnectFunctors(c => m_Property.Changed += m_Handler, c => m_Property.Changed -= m_Handler);
        }

        /// <summary>Sets the functors that make the value type and the value of a folded object from its accumulated values.</summary>
        public void SetGatherAllAccumulatorFunctors(Functor<IFunction<TypedValue<VS>, int>, IType> typeAccumulator,
            Functor<IFunction<TypedValue<VS>, int>, VR> valueAccumulator)
        {
            m_TypeAccumulator = typeAccumulator;
            m_ValueAccumulator = valueAccumulator;
            RaiseEvent(null);
        }

        /// <summary>Each typed value of the objects folded into r, with the number of objects that have it.</summary>
        public IFunction<TypedValue<VS>, int> Accumulate(TR r)
        {
            var counts = new ExtendedDictionary<TypedValue<VS>, int>(null, tV => 0, false, false);
            foreach (TS s in m_Unfold(r) ?? new TS[0])
            {
                var tV = new TypedValue<VS>(m_Property.ValueTypeFunction.Apply(s), m_Property.GetterFunction.Apply(s));
                counts[tV] = counts[tV] + 1;
            }
            return counts;
        }

        private VR GetValue(TR r)
        {
            IFunction<TypedValue<VS>, int> accumulated = Accumulate(r);
            if (m_ValueAccumulator != null)
            {
                return m_ValueAccumulator(accumulated);
            }
            var values = new List<TypedValue<VS>>(accumulated.PreSet);
            return values.Count == 1 && values[0].Value is VR ? (VR)(object)values[0].Value : default(VR);
        }

        private IType GetValueType(TR r)
        {
            IFunction<TypedValue<VS>, int> accumulated = Accumulate(r);
            if (m_TypeAccumulator != null)
            {
                return m_TypeAccumulator(accumulated);
            }
            var values = new List<TypedValue<VS>>(accumulated.PreSet);
            return values.Count == 1 ? values[0].Type : null;
        }

        private Bool3 IsSettable(TR r)
        {
            bool any = false;
            foreach (TS s in m_Unfold(r) ?? new TS[0])
            {
                any = true;
                if (!m_Property.SettableFunction.Apply(s).IsTrue)
                {
                    return Bool3.False;
                }
            }
            return new Bool3(any);
        }

        private bool SetValue(Pair<TR, VR> p)
        {
            bool all = true;
            foreach (TS s in m_Unfold(p.First) ?? new TS[0])
            {
                all &= m_Property.SetterFunction.Apply(new Pair<TS, VS>(s, (VS)(object)p.Second));
            }
            // The folded value is made anew from the objects: its readers read it again.
            RaiseEvent(null);
            return all;
        }
    }
}
