using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Function
{
    /// <summary>
    /// Base of the functions: Apply is to be written. PreSet and PostSet are unknown (null) unless
    /// overridden; the backward walk runs over PreSet.
    /// </summary>
    public abstract class FunctionBase<T, R> : DisposableBase, IFunction<T, R>
    {
        public abstract R Apply(T t);

        public virtual IEnumerable<T> PreSet => null;

        public virtual IEnumerable<R> PostSet => null;

        public virtual Bool3 IsIn(T t, R r)
        {
            return new Bool3(Equals(Apply(t), r));
        }

        public virtual IEnumerable<R> GetRelatedForward(T t)
        {
            return new[] { Apply(t) };
        }

        public virtual IEnumerable<T> GetRelatedBackward(R r)
        {
            var preSet = PreSet;
            return preSet == null ? null : preSet.Where(t => Equals(Apply(t), r));
        }
    }

    /// <summary>A function made of a functor.</summary>
    public class SimpleFunction<T, R> : FunctionBase<T, R>
    {
        private readonly Functor<T, R> m_Functor;
        private readonly IEnumerable<T> m_PreSet;

        public SimpleFunction(Functor<T, R> functor)
            : this(functor, null)
        {
        }

        public SimpleFunction(Functor<T, R> functor, IEnumerable<T> preSet)
        {
            m_Functor = functor;
            m_PreSet = preSet;
        }

        public override R Apply(T t)
        {
            return m_Functor(t);
        }

        /// <summary>Gives the pre-set when it is asked for (before the pre-set given to the constructor).</summary>
        public Functor<IEnumerable<T>> PreSetFunctor { get; set; }

        public override IEnumerable<T> PreSet => PreSetFunctor != null ? PreSetFunctor() : m_PreSet;
    }
}

namespace torneTec.Common.Foundation.BasicDataStructures.Function
{
    /// <summary>A function that gives the same value for every argument.</summary>
    public class ConstantFunction<T, R> : FunctionBase<T, R>
    {
        private readonly R m_Value;

        public ConstantFunction(R value)
        {
            m_Value = value;
        }

        public override R Apply(T t)
        {
            return m_Value;
        }

        public override IEnumerable<R> PostSet => new[] { m_Value };

        public override IEnumerable<T> GetRelatedBackward(R r)
        {
            // Every argument maps to the value, and the arguments can't be enumerated.
            return Equals(m_Value, r) ? null : new T[0];
        }
    }
}

namespace torneTec.Common.Foundation.BasicDataStructures.Function
{
    /// <summary>The composition a => f(g(a)).</summary>
    public class ConcatFunctors<A, B, C> : FunctionBase<A, C>
    {
        private readonly Functor<B, C> m_F;
        private readonly Functor<A, B> m_G;

        public ConcatFunctors(Functor<B, C> f, Functor<A, B> g)
        {
            m_F = f;
            m_G = g;
        }

        public override C Apply(A a)
        {
            return m_F(m_G(a));
        }
    }
}
