using System;
using System.Collections;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>
    /// Simple class that estimates the size of obj in terms of a given heuristic.
    /// By default, it estimates the size depending on the number of contained elements in IEnumerables.
    /// By setting the <see cref="EnumerableBaseComplexity"/> to 0, an IEnumerable only counts its elements.
    /// By setting the <see cref="ComplexityFunctor"/>, this default can be stopped for all objects other than IEnumerables.
    /// </summary>
    public class ObjectSizeEstimater
    {
        private Functor<object,long> m_ComplexityFunctor;

        private long m_EnumerableBaseComplexity;

        /// <summary>
        /// Used as the base value for each enumerable
        /// </summary>
        public long EnumerableBaseComplexity
        {
            get { return m_EnumerableBaseComplexity; }
            set { m_EnumerableBaseComplexity = value; }
        }

        /// <summary>
        /// Used instead of the number of elements for objects that do not implement IEnumerable
        /// </summary>
        public Functor<object,long> ComplexityFunctor
        {
            get { return m_ComplexityFunctor; }
            set { m_ComplexityFunctor = value; }
        }

        public ObjectSizeEstimater()
        {
            m_EnumerableBaseComplexity = 1;
        }

        /// <summary>
        /// Applies the estimation algorithm to an object.
        /// </summary>
        /// <param name="obj">Object to estimate</param>
        /// <returns>Complexity of the object</returns>
        public long Apply(object obj)
        {
            // Strings implement IEnumerable, so a string is counted per character: with the
            // default base of 1, "abc" gives 1 + 1 + 1 + 1 = 4.
            var e = obj as IEnumerable;

            if (e != null)
            {
                var complexity = EnumerableBaseComplexity;
                
                // Recursion has no cycle guard, so a collection that contains itself never
                // returns.
                foreach (var elem in e)
                {
                    // Nested enumerables add their own base value at every level, so [[a, b]]
                    // gives 1 + (1 + 1 + 1) = 4.
                    complexity = complexity + Apply(elem);
                }

                return complexity;
            }

            // The functor only sees non-enumerable objects, including null elements, which reach
            // this point because null is not IEnumerable.
            if (ComplexityFunctor != null)
                return ComplexityFunctor.Invoke(obj);

            // Without a functor every leaf, null included, counts as 1.
            return 1;
        }
    }// class ObjectSizeEstimater
}// namespace torneTec.Common.Foundation.BasicDataStructures.Misc
