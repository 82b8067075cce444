/*
 * Converts native forbidden-combination records into two nested linked lists. An outer chain of
 * A2LVarForbiddenComb nodes is linked by Next, and each outer node's Value heads an inner chain of
 * A2LVarForbiddenCombValue nodes, also linked by Next. Both levels are read with
 * Marshal.PtrToStructure and converted recursively until a zero pointer ends each chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// One forbidden combination; its criterion name/value pairs live in the Value chain.
    /// </summary>
    public class A2LVarForbiddenComb
    {
        #region Properties

        public A2LVarForbiddenCombValue Value { get; set; }
        public A2LVarForbiddenComb Next { get; set; }
        public string BlockComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Pack = 8 and the order Value, Next, BlockComment must match the native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal IntPtr Value;
            internal IntPtr Next;
            internal string BlockComment;

            #endregion

            /// <summary>
            /// Converts the inner Value chain first, then recurses into Next. Two combinations of
            /// three pairs each lead to eight MarshalToManaged calls in total.
            /// </summary>
            internal A2LVarForbiddenComb MarshalToManaged()
            {
                return new A2LVarForbiddenComb
                {
                    Value = this.Value != IntPtr.Zero ? ((A2LVarForbiddenCombValue.Native)Marshal.PtrToStructure(Value, typeof(A2LVarForbiddenCombValue.Native))).MarshalToManaged() : null,
                    Next = this.Next != IntPtr.Zero ? ((A2LVarForbiddenComb.Native)Marshal.PtrToStructure(Next, typeof(A2LVarForbiddenComb.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment
                };
            }
        }

        #endregion
    }


    /// <summary>
    /// One criterion name/value pair inside a forbidden combination, linked to the next pair of the
    /// same combination.
    /// </summary>
    public class A2LVarForbiddenCombValue
    {
        #region Properties

        public string CriterionName { get; set; }
        public string CriterionValue { get; set; }
        public A2LVarForbiddenCombValue Next { get; set; }
        public string BlockComment { get; set; }
        public string CriterionNameComment { get; set; }
        public string CriterionValueComment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Both strings are pointers to ANSI text that the marshaler copies; a combination pair
            /// carries its name and value as text.
            /// </summary>
            internal string CriterionName;
            internal string CriterionValue;
            internal IntPtr Next;
            internal string BlockComment;
            internal string CriterionNameComment;
            internal string CriterionValueComment;

            #endregion

            /// <summary>
            /// Copies the pair and recursively converts the rest of the chain; a zero Next gives
            /// null.
            /// </summary>
            internal A2LVarForbiddenCombValue MarshalToManaged()
            {
                return new A2LVarForbiddenCombValue
                {
                    CriterionName = this.CriterionName,
                    CriterionValue = this.CriterionValue,
                    Next = this.Next != IntPtr.Zero ? ((A2LVarForbiddenCombValue.Native)Marshal.PtrToStructure(Next, typeof(A2LVarForbiddenCombValue.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment,
                    CriterionNameComment = this.CriterionNameComment,
                    CriterionValueComment = this.CriterionValueComment
                };
            }
        }

        #endregion
    }
}
