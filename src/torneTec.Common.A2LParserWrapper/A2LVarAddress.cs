/*
 * Converts one native address node and, through Next, the whole chain behind it into linked
 * A2LVarAddress objects. Each node is read by Marshal.PtrToStructure and converted recursively
 * until a zero Next pointer ends the chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarAddress
    {
        #region Properties

        /// <summary>
        /// Unsigned 32-bit address, copied unchanged from the native field.
        /// </summary>
        public UInt32 Address { get; set; }
        public A2LVarAddress Next { get; set; }
        public string BlockComment { get; set; }
        public string AddressComment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            #region Properties

            internal UInt32 Address;
            /// <summary>
            /// Pointer to the next node of the same type, or zero at the end of the chain.
            /// </summary>
            internal IntPtr Next;
            internal string BlockComment;
            internal string AddressComment;

            #endregion

            /// <summary>
            /// Recurses once per node: a chain of three addresses makes three nested
            /// MarshalToManaged calls, and the last node gets Next = null.
            /// </summary>
            internal A2LVarAddress MarshalToManaged()
            {
                return new A2LVarAddress
                {
                    Address = this.Address,
                    Next = Next != IntPtr.Zero ? ((A2LVarAddress.Native)Marshal.PtrToStructure(Next, typeof(A2LVarAddress.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment,
                    AddressComment = this.AddressComment
                };
            }
        }

        #endregion
    }
}
