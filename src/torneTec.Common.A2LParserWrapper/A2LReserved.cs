/*
 * Converts a chain of native reserved-area entries into managed A2LReserved objects linked through
 * Next. Each entry carries a position, a data size and comment strings.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LReserved
    {
        public ushort Position { get; set; }
        public A2LDatasize DataSize { get; set; }
        /// <summary>
        /// The next entry in the chain, or null at its end.
        /// </summary>
        public A2LReserved Next { get; set; }
        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataSizeComment { get; set; }

        /// <summary>
        /// Pack = 2 caps alignment at 2 bytes, so the Next pointer after Position and DataSize can
        /// fall on a 2-byte boundary. The native struct has to use the same packing for Next and
        /// the strings to be read from the right offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatasize DataSize;
            internal IntPtr Next;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataSizeComment;

            /// <summary>
            /// Recurses through Next: each non-zero pointer is read into a new Native and
            /// converted. A chain of three entries therefore yields three nested calls, and the
            /// recursion stops at the first zero pointer.
            /// </summary>
            internal A2LReserved MarshalToManaged()
            {
                return new A2LReserved
                {
                    Position =  Position,
                    DataSize =  DataSize,
                    Next =  Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LReserved.Native>(Next).MarshalToManaged(),
                    BlockComment =  BlockComment,
                    PositionComment =  PositionComment,
                    DataSizeComment =  DataSizeComment,
                };
            }  

        }
    }
}
