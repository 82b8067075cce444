/*
 * Builds one node of a singly linked list of axis point values, each with optional comments.
 * MarshalToManaged copies the value and recursively follows Next to rebuild the whole list in
 * native order.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFixAxisParList
    {
        public double AxisPtsValue { get; set; }

        public A2LFixAxisParList? Next { get; set; }

        public string? BlockComment { get; set; }

        public string? AxisPtsValueComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public double AxisPtsValue;
            /// <summary>
            /// Sits at offset 8 under Pack 8. IntPtr.Zero marks the last node and leaves the
            /// managed Next null, so three native values give a three-node managed chain.
            /// </summary>
            public IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? AxisPtsValueComment;

            public A2LFixAxisParList MarshalToManaged()
            {
                return new A2LFixAxisParList()
                {
                    AxisPtsValue = AxisPtsValue,
                    Next = Next != IntPtr.Zero ? Marshal.PtrToStructure<A2LFixAxisParList.Native>(Next).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    AxisPtsValueComment = AxisPtsValueComment
                };
            }
        }
    }
}
