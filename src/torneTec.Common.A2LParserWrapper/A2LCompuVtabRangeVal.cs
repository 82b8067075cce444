/*
 * Builds one node of a singly linked list of range entries, each pairing a numeric input range
 * with an output string and optional comment strings. The nested Native class mirrors the
 * unmanaged struct field for field. A caller reads it with Marshal.PtrToStructure and then calls
 * MarshalToManaged, which copies the values and walks the Next pointer to rebuild the whole chain
 * as managed objects.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCompuVtabRangeVal
    {
        public double InValMin { get; set; }

        public double InValMax { get; set; }

        public string OutVal { get; set; }

        public A2LCompuVtabRangeVal? Next { get; set; }

        public string? BlockComment { get; set; }

        public string? InValMinComment { get; set; }

        public string? InValMaxComment { get; set; }

        public string? OutValComment { get; set; }


        /// <summary>
        /// Sequential layout with Pack 8 fixes the offsets on a 64-bit process: the doubles sit at
        /// 0 and 8, the OutVal pointer at 16 and Next at 24. Reordering or retyping a field would
        /// shift every later offset and misread the native data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public double InValMin;
            public double InValMax;
            [MarshalAs(UnmanagedType.LPStr)]
            public string OutVal;
            public IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? InValMinComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? InValMaxComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? OutValComment;

            /// <summary>
            /// Recurses once per following node, so a native chain of three nodes gives three
            /// nested calls and a managed list whose last Next is null. IntPtr.Zero is the only
            /// terminator checked.
            /// </summary>
            public A2LCompuVtabRangeVal MarshalToManaged()
            {
                return new A2LCompuVtabRangeVal()
                {
                    InValMin = InValMin,
                    InValMax = InValMax,
                    OutVal = OutVal,
                    Next = Next != IntPtr.Zero ? Marshal.PtrToStructure<A2LCompuVtabRangeVal.Native>(Next).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    InValMinComment = InValMinComment,
                    InValMaxComment = InValMaxComment,
                    OutValComment = OutValComment
                };
            }
        }
    }
}
