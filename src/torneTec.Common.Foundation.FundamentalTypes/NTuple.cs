using System;
using System.Collections.Generic;
using System.Text;

namespace torneTec.Common.Foundation.FundamentalTypes {
    /// <summary>
    /// Tuple with more than 5 values.
    /// This class is especially useful for extending algorithmns which just have a
    /// fixed number of parameters.
    /// </summary>
    /// <example>
    /// int v = 3;
    /// int setV = 5;
    /// 
    /// MyAlgorithm(Pair<string, object>.Create("v", v));
    /// MyAlgorithm(NTuple<string, object>.Create("v", v, "setV", setV));
    /// 
    /// MyAlgorithm(2001, NTuple<string, object>.Create("v", v));
    /// MyAlgorithm(2000, NTuple<string, object>.Create("v", v, "setV" ,setV));
    /// </example>
    /// <typeparam name="T">Type of tuple elements.</typeparam>
    public class NTuple<T> : IDisposable {

        #region Fields

        /// <summary>
        /// Becomes null after Dispose; every member then throws NullReferenceException.
        /// </summary>
        private List<T> m_List;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Creates a N-Tuple with the specified values.
        /// </summary>
        /// <param name="values">Values.</param>
        /// <returns>Created N-Tuple with the specified values.</returns>
        public static NTuple<T> Create(params T[] values) {
            return new NTuple<T>(values);
        }

        /// <summary>
        /// Adds a value to the value list.
        /// </summary>
        /// <param name="t">Value to add to the value list.</param>
        public void Add(T t) {
            m_List.Add(t);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NTuple() {
            m_List = new List<T>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eN">Initializer values.</param>
        public NTuple(IEnumerable<T> eN) {
            m_List = new List<T>(eN);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eN">Initializer values.</param>
        /// <param name="count">Count initializer value items.</param>
        public NTuple(IEnumerable<T> eN, int count) {
            // count is only the initial capacity and the cap on items taken; a shorter sequence
            // yields fewer items, and a negative count throws.
            m_List = new List<T>(count);
            foreach(T t in eN) {
                // The post-decrement lets exactly count items through, e.g. count 2 takes the
                // first two and stops on the third.
                if(count-- <= 0)
                    return;
                m_List.Add(t);
            }
        }

        /// <summary>
        /// The cast selects the IEnumerable constructor; without it the call would bind back to
        /// this params constructor.
        /// </summary>
        public NTuple(params T[] args) : this((IEnumerable<T>)args) {
        }

        #endregion  Construction

        #region Access

        #region Length property

        /// <summary>
        /// Number of values in the list.
        /// </summary>
        public int Count {
            get { return m_List.Count; }
        }

        #endregion Length property

        #region Value access

        /// <summary>
        /// Retrieves the i-th value in the list.
        /// </summary>
        /// <param name="i">Index.</param>
        /// <returns>Value at index i.</returns>
        public T Value(int i) {
            return m_List[i];
        }

        /// <summary>
        /// Retrieves the values of the tuple/
        /// </summary>
        public IList<T> ValueList {
            // Returns the live list, so changes made through it also change this tuple and its
            // hash code.
            get { return m_List; }
        }

        #endregion Value access

        #endregion Access

        #region IEquatable-Implementation and overrides

        /// <summary>
        /// Compares the current instance with another object of NTuple<T>.
        /// </summary>
        /// <param name="obj">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public override bool Equals(object obj) {
            NTuple<T> nT = obj as NTuple<T>;
            // An exact generic type match is required; an NTuple with a different T never compares
            // equal.
            if((object)nT == null) return false;

            int count = m_List.Count;
            if(count != nT.m_List.Count) return false;

            // object.Equals handles null elements and boxes value types for the comparison.
            for(int i = 0; i < count; i++)
                if(!object.Equals(m_List[i], nT.m_List[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Compares two instances of NTuple<T>.
        /// </summary>
        /// <param name="nT1">Left operand.</param>
        /// <param name="nT2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public static bool operator ==(NTuple<T> nT1, NTuple<T> nT2) {
            if((object)nT1 == (object)nT2) return true;

            // Only the left side needs a null check; Equals returns false when the right side is
            // null.
            if((object)nT1 == null)
                return false;

            return nT1.Equals(nT2);
        }

        /// <summary>
        /// Compares two instances of NTuple<T>.
        /// </summary>
        /// <param name="nT1">Left operand.</param>
        /// <param name="nT2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public static bool operator !=(NTuple<T> nT1, NTuple<T> nT2) {
            return !(nT1 == nT2);
        }

        /// <summary>
        /// Gets the corresponding hash code of the instance.
        /// </summary>
        /// <returns>The corresponding hash code as integer.</returns>
        public override int GetHashCode() {
            // Order-sensitive rolling hash that is allowed to overflow, e.g. elements 1, 2 give
            // (11*17+1)*17+2 = 3198.
            int retVal = 11;
            foreach(T t in m_List) {
                retVal *= 17;
                // Null elements add a fixed constant so they still affect the hash.
                if((object)t == null)
                    retVal += 12753;
                else
                    retVal += t.GetHashCode();
            }

            return retVal;
        }

        #endregion IEquatable-Implementation and overrides

        #region IDisposable implementation

        /// <summary>
        /// Realizes the Disposable pattern.
        /// </summary>
        public void Dispose() {
            // This class has no fields which need to be disposed but is not declared as sealed.
            // Another method can be overridden without to disposed.
            if(m_List == null) return;
            m_List = null;
        }

        #endregion IDisposable implementation

        #region ToString

        public override string ToString() {
            StringBuilder sB = new StringBuilder();
            sB.Append("(");
            bool first = true;
            foreach(T t in m_List) {
                if(first)
                    first = false;
                else
                    sB.Append(", ");
                // StringBuilder.Append(object) writes nothing for null elements, so (1, , 3) can
                // appear.
                sB.Append(t);
            }
            sB.Append(")");

            return sB.ToString();
        }

        #endregion ToString
    }
}
