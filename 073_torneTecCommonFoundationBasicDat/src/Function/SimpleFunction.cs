using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Function
{
    /// <summary>Base of the functions: Apply is to be written; PreSet is unknown (null) unless overridden.</summary>
    public abstract class FunctionBase<T, R> : IFunction<T, R>
    {
        public abstract R Apply(T t);

        public virtual IEnumerable<T> PreSet => null;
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

        public override IEnumerable<T> PreSet => m_PreSet;
    }
}
