/*
 * Factory methods build the Pair, Triple, Quadruple and Quintuple containers, with the type
 * arguments inferred from the call. Tuple holds the older names, marked obsolete with warnings
 * only, and FTuple holds the current ones. Matching methods in both create the same kind of object
 * from the same arguments. Each call returns a new, mutable instance.
 */
using System;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    #region Tuple class

    /// <summary>
    /// Tuple create methods as static class methods.
    /// </summary>
    [Obsolete("There will be a class called Tuple in the System namespace of .NET 4. This implementation has moved to FTuple.", false)]
    static public class Tuple {
        #region Static convenience methods

        [Obsolete("Use FTuple.GetArg instead.", false)]
        static public Pair<string, object> Arg(string name, object value) {
            return new Pair<string, object>(name, value);
        }

        [Obsolete("Use FTuple.Get instead.", false)]
        static public Pair<T1, T2> GetPair<T1, T2>(T1 t1, T2 t2) {
            return new Pair<T1, T2>(t1, t2);
        }

        [Obsolete("Use FTuple.Get instead.", false)]
        static public Triple<T1, T2, T3> GetTriple<T1, T2, T3>(T1 t1, T2 t2, T3 t3) {
            return new Triple<T1, T2, T3>(t1, t2, t3);
        }

        [Obsolete("Use FTuple.Get instead.", false)]
        static public Quadruple<T1, T2, T3, T4> GetQuadruple<T1, T2, T3, T4>(T1 t1, T2 t2, T3 t3, T4 t4) {
            return new Quadruple<T1, T2, T3, T4>(t1, t2, t3, t4);
        }

        [Obsolete("Use FTuple.Get instead.", false)]
        static public Quintuple<T1, T2, T3, T4, T5> GetQuintuple<T1, T2, T3, T4, T5>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5) {
            return new Quintuple<T1, T2, T3, T4, T5>(t1, t2, t3, t4, t5);
        }

        #endregion Static convenience methods
    }

    static public class FTuple {
        #region Static convenience methods

        /// <summary>
        /// The value is held as object, so a value type is boxed; FTuple.GetArg("v", 3) prints as
        /// Pair&lt;String, Object&gt;(v, 3).
        /// </summary>
        static public Pair<string, object> GetArg(string name, object value) {
            return new Pair<string, object>(name, value);
        }

        /// <summary>
        /// The overloads differ only in arity. Two calls to FTuple.Get(1, "a") give distinct
        /// objects that still compare equal with ==, because Pair's operator compares First and
        /// Second with Equals.
        /// </summary>
        static public Pair<T1, T2> Get<T1, T2>(T1 t1, T2 t2) {
            return new Pair<T1, T2>(t1, t2);
        }

        static public Triple<T1, T2, T3> Get<T1, T2, T3>(T1 t1, T2 t2, T3 t3) {
            return new Triple<T1, T2, T3>(t1, t2, t3);
        }

        static public Quadruple<T1, T2, T3, T4> Get<T1, T2, T3, T4>(T1 t1, T2 t2, T3 t3, T4 t4) {
            return new Quadruple<T1, T2, T3, T4>(t1, t2, t3, t4);
        }

        static public Quintuple<T1, T2, T3, T4, T5> Get<T1, T2, T3, T4, T5>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5) {
            return new Quintuple<T1, T2, T3, T4, T5>(t1, t2, t3, t4, t5);
        }

        #endregion Static convenience methods
    }
    #endregion Tuple class
}
