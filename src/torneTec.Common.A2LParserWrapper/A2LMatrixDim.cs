/*
 * Matrix dimensions stored as a linked list read from native memory, with one ushort per node.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LMatrixDim
    {
        public ushort Dim { get; set; }

        public A2LMatrixDim Next { get; set; }

        public string BlockComment { get; set; }

        public string DimComment { get; set; }
        #region Native

        /// <summary>
        /// Packing of 2 puts the Next pointer at offset 2, directly after the ushort Dim.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Dim;
            internal IntPtr Next;
            internal string BlockComment;
            internal string DimComment;

            /// <summary>
            /// Recurses through Next, so dimensions 2, 3 and 4 come out as a three-node chain that
            /// ends in null.
            /// </summary>
            internal A2LMatrixDim MarshalToManaged() =>
                new A2LMatrixDim
                {
                    Dim = Dim,
                    Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMatrixDim.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    DimComment = DimComment
                };
        }
        #endregion
    }
}
