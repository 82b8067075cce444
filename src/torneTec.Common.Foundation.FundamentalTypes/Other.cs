using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// Container class for two values of possibly differerent types.
    /// </summary>
    /// <typeparam name="T1">Type of the first value.</typeparam>
    /// <typeparam name="T2">Type of the second value.</typeparam>
    public class Pair<T1, T2> {
        #region Fields

        private T1 m_First;
        private T2 m_Second;

        #endregion Fields

        #region Static convenience methods

        /// <summary>
        /// Selector helpers that can be passed as delegates, e.g. to projections over a list of
        /// pairs.
        /// </summary>
        static public T1 FirstComponent(Pair<T1, T2> p) { return p.First; }
        static public T2 SecondComponent(Pair<T1, T2> p) { return p.Second; }

        #endregion Static convenience methods

        #region Construction

        public Pair(T1 first, T2 second) {
            m_First = first;
            m_Second = second;
        }

        #endregion Construction

        #region Access

        /// <summary>
        /// Mutable components: changing one after the pair is placed in a hashed collection changes
        /// its hash code and loses the entry.
        /// </summary>
        public T1 First {
            get { return m_First; }
            set { m_First = value; }
        }
        
        public T2 Second {
            get { return m_Second; }
            set { m_Second = value; }
        }

        #endregion Access

        #region IComparable<torneTec.Foundation.GenericTypes.FPair>-Implementation

        /// <summary>
        /// Compares components with their own Equals, so == reflects value equality, not reference
        /// equality.
        /// </summary>
        public static bool operator ==(Pair<T1, T2> p1, Pair<T1, T2> p2) {
            if(object.ReferenceEquals(p1, p2))
                return true;

            if(object.ReferenceEquals(p1, null) || object.ReferenceEquals(p2, null))
                return false;

            bool retVal = false;
            // For value-type T1 the null comparison is always false, so this branch applies only
            // to reference types.
            if(p1.First == null) {
                if(p2.First == null)
                    retVal = true;
            }
            else if(p1.First.Equals(p2.First))
                retVal = true;

            // Second is compared only when First matched.
            if(retVal) {
                retVal = false;
                if(p1.Second == null) {
                    if(p2.Second == null)
                        retVal = true;
                }
                else if(p1.Second.Equals(p2.Second))
                    retVal = true;
            }

            return retVal;
        }

        public static bool operator !=(Pair<T1, T2> p1, Pair<T1, T2> p2) {
            return !(p1 == p2);
        }

        #endregion IComparable<torneTec.Foundation.GenericTypes.FPair>-Implementation

        #region IEquatable<torneTec.Foundation.GenericTypes.FPair>-Implementation

        public override bool Equals( object obj ) {
            // A subclass instance can equal a base Pair, since as accepts derived types.
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            if(object.ReferenceEquals(other, null)) return false;
            return (this == other);
        }

        #endregion IEquatable<torneTec.Foundation.GenericTypes.FPair>-Implementation

        #region Overrided Equals and GetHashCode

        /// <summary>
        /// First * 31 + Second, with 17 standing in for null; for example hashes 2 and 5 give 67.
        /// Overflow wraps silently.
        /// </summary>
        public override int GetHashCode() {
            int retVal;
            if(First == null)
                retVal = 17;
            else
                retVal = First.GetHashCode();
            retVal *= 31;
            if(Second == null)
                retVal += 17;
            else
                retVal += Second.GetHashCode();
            return retVal;
        }

        #endregion Overrided Equals and GetHashCode

        #region ToString

        public override string ToString() {
            StringBuilder sB = new StringBuilder();
            // Uses the short type names only, so generic arguments of T1 and T2 are not shown.
            sB.Append("Pair<");
            sB.Append(typeof(T1).Name);
            sB.Append(", ");
            sB.Append(typeof(T2).Name);
            sB.Append(">(");
            sB.Append(m_First);
            sB.Append(", ");
            sB.Append(m_Second);
            sB.Append(")");

            return sB.ToString();
        }

        #endregion ToString

        #region Extended Equality Comparer

        /// <summary>
        /// Creates a new IEqualityComparer of Pair<T1, T2> using the comparers of the instance as input.
        /// </summary>
        /// <param name="eC1">The EqualityComparer of generic type T1.</param>
        /// <param name="eC2">The EqualityComparer of generic type T2.</param>
        /// <returns>Instance of IEqualityComparer.</returns>
        public static IEqualityComparer<Pair<T1, T2>> GetExtendedEqualityComparer(IEqualityComparer<T1> eC1, IEqualityComparer<T2> eC2) {
            // Both comparers are used unchecked; passing null makes Equals and GetHashCode throw
            // NullReferenceException.
            return new ExtendedEqualityComparer(eC1, eC2);
        }

        /// <summary>
        /// Provides definitions for the equality and inequality operations between two instances 
        /// of Pair<T1, T2>.
        /// </summary>
        public class ExtendedEqualityComparer : IEqualityComparer<Pair<T1, T2>> {
            // Provide the extended Equality comparer for a pair where we enhance the default T1- and T2-Equality comparers

            #region Fields

            private IEqualityComparer<T1> eC1;
            private IEqualityComparer<T2> eC2;

            #endregion Fields

            #region Construction

            public ExtendedEqualityComparer(IEqualityComparer<T1> eC1, IEqualityComparer<T2> eC2) {
                this.eC1 = eC1;
                this.eC2 = eC2;
            }

            #endregion Construction

            #region IEqualityComparer<torneTec.Foundation.GenericTypes.FPair>-Implementation

            /// <summary>
            /// Compares two instance of Pair<T1, T2>.
            /// </summary>
            /// <param name="x">Left operand.</param>
            /// <param name="y">Right operand.</param>
            /// <returns>Returns true if both instances are equal otherwise false.</returns>
            public bool Equals(Pair<T1, T2> x, Pair<T1, T2> y) {
                // x and y must be non-null; there is no null check before reading First.
                return (eC1.Equals(x.First, y.First) && eC2.Equals(x.Second, y.Second));
            }

            /// <summary>
            /// Determines the corresponding hash code.
            /// </summary>
            /// <param name="obj">Instance of Pair<T1, T2>.</param>
            /// <returns>Returns the hash code as integer.</returns>
            public int GetHashCode(Pair<T1, T2> obj) {
                // Uses a different mixing than Pair.GetHashCode, so hash codes from the two must
                // not be mixed.
                return eC1.GetHashCode(obj.First) + 3 * eC2.GetHashCode(obj.Second);
            }

            #endregion IEqualityComparer<torneTec.Foundation.GenericTypes.FPair>-Implementation
        }

        #endregion Extended Equality Comparer
    }

    /// <summary>
    /// Container class for four values of possibly differerent types.
    /// </summary>
    /// <typeparam name="T1">Type of the first value.</typeparam>
    /// <typeparam name="T2">Type of the second value.</typeparam>
    /// <typeparam name="T3">Type of the third value.</typeparam>
    /// <typeparam name="T4">Type of the fourth value.</typeparam>
    public class Quadruple<T1, T2, T3, T4> {

        #region Fields

        private T1 m_First;
        private T2 m_Second;
        private T3 m_Third;
        private T4 m_Fourth;

        #endregion Fields

        #region Construction
        
        /// <summary>
        /// All four components are stored as given; null is allowed and handled by equality and
        /// hashing.
        /// </summary>
        public Quadruple(T1 first, T2 second, T3 third, T4 fourth) {
            m_First = first;
            m_Second = second;
            m_Third = third;
            m_Fourth = fourth;
        }

        #endregion Construction

        #region Access

        public T1 First {
            get { return m_First; }
            set { m_First = value; }
        }

        public T2 Second {
            get { return m_Second; }
            set { m_Second = value; }
        }

        public T3 Third {
            get { return m_Third; }
            set { m_Third = value; }
        }

        public T4 Fourth {
            get { return m_Fourth; }
            set { m_Fourth = value; }
        }

        #endregion Access

        #region IEquatable-Implementation and overrides

        /// <summary>
        /// Compares the three instances.
        /// </summary>
        /// <param name="obj">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public override bool Equals(object obj) {
            Quadruple<T1, T2, T3, T4> nT = obj as Quadruple<T1, T2, T3, T4>;
            if((object)nT == null) return false;
            return (this == nT);
        }

        /// <summary>
        /// Compares the two instances.
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator ==(Quadruple<T1, T2, T3, T4> t1, Quadruple<T1, T2, T3, T4> t2) {
            // Reference-equal or both null counts as equal, which also makes null == null true.
            if((object)t1 == (object)t2) return true;

            if((object)t1 == null || (object)t2 == null)
                return false;

            // Components are checked in order and the chain stops at the first mismatch.
            bool retVal = false;
            if(t1.First == null) {
                if(t2.First == null)
                    retVal = true;
            } else if(t1.First.Equals(t2.First))
                retVal = true;

            if(retVal) {
                retVal = false;
                if(t1.Second == null) {
                    if(t2.Second == null)
                        retVal = true;
                } else if(t1.Second.Equals(t2.Second))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Third == null) {
                    if(t2.Third == null)
                        retVal = true;
                } else if(t1.Third.Equals(t2.Third))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Fourth == null) {
                    if(t2.Fourth == null)
                        retVal = true;
                } else if(t1.Fourth.Equals(t2.Fourth))
                    retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Compares both instances for inequality.
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator !=(Quadruple<T1, T2, T3, T4> t1, Quadruple<T1, T2, T3, T4> t2) {
            return !(t1 == t2);
        }

        /// <summary>
        /// Gets the corresponding hash code of the instance.
        /// </summary>
        /// <returns>The corresponding hash code as integer.</returns>
        public override int GetHashCode() {
            // Polynomial hash with base 37 and 17 for null, e.g. hashes 1, 2, 3, 4 give
            // ((1*37+2)*37+3)*37+4 = 53506.
            int retVal;
            if(First == null)
                retVal = 17;
            else
                retVal = First.GetHashCode();
            retVal *= 37;
            if(Second == null)
                retVal += 17;
            else
                retVal += Second.GetHashCode();
            retVal *= 37;
            if(Third == null)
                retVal += 17;
            else
                retVal += Third.GetHashCode();
            retVal *= 37;
            if(Fourth == null)
                retVal += 17;
            else
                retVal += Fourth.GetHashCode();
            return retVal;
        }

        #endregion IEquatable-Implementation and overrides
    }

    /// <summary>
    /// Container class for five values of possibly differerent types.
    /// </summary>
    /// <typeparam name="T1">Type of the first value.</typeparam>
    /// <typeparam name="T2">Type of the second value.</typeparam>
    /// <typeparam name="T3">Type of the third value.</typeparam>
    /// <typeparam name="T4">Type of the fourth value.</typeparam>
    /// <typeparam name="T5">Type of the fifth value.</typeparam>
    public class Quintuple<T1, T2, T3, T4, T5> {

        #region Fields

        private T1 m_First;
        private T2 m_Second;
        private T3 m_Third;
        private T4 m_Fourth;
        private T5 m_Fifth;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Components are stored as given; null is allowed and handled by equality and hashing.
        /// </summary>
        public Quintuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth) {
            m_First = first;
            m_Second = second;
            m_Third = third;
            m_Fourth = fourth;
            m_Fifth = fifth;
        }

        #endregion Construction

        #region Access

        public T1 First {
            get { return m_First; }
            set { m_First = value; }
        }

        public T2 Second {
            get { return m_Second; }
            set { m_Second = value; }
        }

        public T3 Third {
            get { return m_Third; }
            set { m_Third = value; }
        }

        public T4 Fourth {
            get { return m_Fourth; }
            set { m_Fourth = value; }
        }

        public T5 Fifth {
            get { return m_Fifth; }
            set { m_Fifth = value; }
        }

        #endregion Access

        #region IEquatable-Implementation and overrides

        /// <summary>
        /// Determines the equality of two instances of Quintuple<T1, T2, T3, T4, T5>.
        /// </summary>
        /// <param name="obj">Instance of Quintuple.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public override bool Equals(object obj) {
            Quintuple<T1, T2, T3, T4, T5> nT = obj as Quintuple<T1, T2, T3, T4, T5>;
            if((object)nT == null) return false;
            return (this == nT);
        }

        /// <summary>
        /// Determines the equality of two instances of Quintuple<T1, T2, T3, T4, T5>.
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator ==(Quintuple<T1, T2, T3, T4, T5> t1, Quintuple<T1, T2, T3, T4, T5> t2) {
            // Reference-equal or both null counts as equal.
            if((object)t1 == (object)t2) return true;

            if((object)t1 == null || (object)t2 == null)
                return false;

            bool retVal = false;
            if(t1.First == null) {
                if(t2.First == null)
                    retVal = true;
            } else if(t1.First.Equals(t2.First))
                retVal = true;

            if(retVal) {
                retVal = false;
                if(t1.Second == null) {
                    if(t2.Second == null)
                        retVal = true;
                } else if(t1.Second.Equals(t2.Second))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Third == null) {
                    if(t2.Third == null)
                        retVal = true;
                } else if(t1.Third.Equals(t2.Third))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Fourth == null) {
                    if(t2.Fourth == null)
                        retVal = true;
                } else if(t1.Fourth.Equals(t2.Fourth))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Fifth == null) {
                    if(t2.Fifth == null)
                        retVal = true;
                } else if(t1.Fifth.Equals(t2.Fifth))
                    retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Compares both instances for inequality.
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator !=(Quintuple<T1, T2, T3, T4, T5> t1, Quintuple<T1, T2, T3, T4, T5> t2) {
            return !(t1 == t2);
        }

        /// <summary>
        /// Gets the corresponding hash code of the instance.
        /// </summary>
        /// <returns>The corresponding hash code as integer.</returns>
        public override int GetHashCode() {
            // Same base-37 scheme as Quadruple with one more step; five steps overflow easily, and
            // that wrap-around is tolerated.
            int retVal;
            if(First == null)
                retVal = 17;
            else
                retVal = First.GetHashCode();
            retVal *= 37;
            if(Second == null)
                retVal += 17;
            else
                retVal += Second.GetHashCode();
            retVal *= 37;
            if(Third == null)
                retVal += 17;
            else
                retVal += Third.GetHashCode();
            retVal *= 37;
            if(Fourth == null)
                retVal += 17;
            else
                retVal += Fourth.GetHashCode();
            retVal *= 37;
            if(Fifth == null)
                retVal += 17;
            else
                retVal += Fifth.GetHashCode();
            return retVal;
        }

        #endregion IEquatable-Implementation and overrides
    }

    /// <summary>
    /// Exception used to inform the client that the thead that throws it 
    /// should be terminated.
    /// In most cases this exception is used to inform the root thread.
    /// </summary>
    public class TerminationException : ExceptionBase 
    {
        /// <summary>
        /// The extra arguments are passed on to ExceptionBase and are read back through
        /// AdditionalArguments.
        /// </summary>
        public TerminationException(string message, Exception innerException, params object[] addArgs)
            : base(message, innerException, addArgs)
        {
        }
    }

    /// <summary>
    /// Object with three values.
    /// </summary>
    /// <typeparam name="T1">Type of the first value.</typeparam>
    /// <typeparam name="T2">Type of the second value.</typeparam>
    /// <typeparam name="T3">Type of the third value.</typeparam>
    public class Triple<T1, T2, T3> {
        #region Fields

        private T1 m_First;
        private T2 m_Second;
        private T3 m_Third;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Components are stored as given; null is allowed and handled by equality and hashing.
        /// </summary>
        public Triple(T1 first, T2 second, T3 third) {
            m_First = first;
            m_Second = second;
            m_Third = third;
        }

        #endregion Construction

        #region Access

        public T1 First {
            get { return m_First; }
            set { m_First = value; }
        }

        public T2 Second {
            get { return m_Second; }
            set { m_Second = value; }
        }

        public T3 Third {
            get { return m_Third; }
            set { m_Third = value; }
        }

        #endregion Access

        #region IEquimportable-Implementation

        /// <summary>
        /// Compares the current instance with another object of Triple<T1, T2, T3>.
        /// </summary>
        /// <param name="obj">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public override bool Equals(object obj) {
            Triple<T1, T2, T3> nT = obj as Triple<T1, T2, T3>;
            if((object)nT == null) return false;
            return (this == nT);
        }

        /// <summary>
        /// Compares two instances of Triple<T1, T2, T3>..
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public static bool operator ==(Triple<T1, T2, T3> t1, Triple<T1, T2, T3> t2) {
            // Reference-equal or both null counts as equal.
            if((object)t1 == (object)t2) return true;

            if((object)t1 == null || (object)t2 == null)
                return false;

            bool retVal = false;
            if(t1.First == null) {
                if(t2.First == null)
                    retVal = true;
            } else if(t1.First.Equals(t2.First))
                retVal = true;

            if(retVal) {
                retVal = false;
                if(t1.Second == null) {
                    if(t2.Second == null)
                        retVal = true;
                } else if(t1.Second.Equals(t2.Second))
                    retVal = true;
            }

            if(retVal) {
                retVal = false;
                if(t1.Third == null) {
                    if(t2.Third == null)
                        retVal = true;
                } else if(t1.Third.Equals(t2.Third))
                    retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Compares two instances of Triple<T1, T2, T3>..
        /// </summary>
        /// <param name="t1">Left operand.</param>
        /// <param name="t2">Right operand.</param>
        /// <returns>Returns true if the condition is satisfied otherwise false.</returns>
        public static bool operator !=(Triple<T1, T2, T3> t1, Triple<T1, T2, T3> t2) {
            return !(t1 == t2);
        }

        /// <summary>
        /// Retrieves the corresponding hash code of the instance.
        /// </summary>
        /// <returns>Hash code as integer.</returns>
        public override int GetHashCode() {
            // Base-37 hash with 17 for null, e.g. hashes 1, 2, 3 give (1*37+2)*37+3 = 1446.
            int retVal;
            if(First == null)
                retVal = 17;
            else
                retVal = First.GetHashCode();
            retVal *= 37;
            if(Second == null)
                retVal += 17;
            else
                retVal += Second.GetHashCode();
            retVal *= 37;
            if(Third == null)
                retVal += 17;
            else
                retVal += Third.GetHashCode();
            return retVal;
        }

        #endregion IEquatable-Implementation
    }
}
