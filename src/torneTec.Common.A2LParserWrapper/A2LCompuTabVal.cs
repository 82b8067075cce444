/*
 * Holds one node of a COMPU_TAB value-pair chain: an input value, an output value, comments and a
 * link to the next node. Native.MarshalToManaged converts a node and, through Next, every node
 * after it.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COMPU_TAB keyword.
    /// </summary>
    public class A2LCompuTabVal
    {
        public double InVal { get; set; }

        public double OutVal { get; set; }

        public A2LCompuTabVal Next { get; set; }

        public string BlockComment { get; set; }

        public string InValComment { get; set; }

        public string OutValComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double InVal;

            internal double OutVal;

            internal IntPtr Next;

            internal string BlockComment;

            internal string InValComment;

            internal string OutValComment;

            internal A2LCompuTabVal MarshalToManaged()
            {
                // Next is built by calling MarshalToManaged on the following node before this
                // object is returned, so a chain of n nodes nests n calls deep, and the native
                // chain must end in a zero Next pointer.
                return new A2LCompuTabVal
                {
                    InVal = InVal,
                    OutVal = OutVal,
                    Next = (Next == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LCompuTabVal.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    InValComment = InValComment,
                    OutValComment = OutValComment
                };
            }
        }
    }
}
