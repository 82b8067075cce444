/*
 * Holds a position number and a data type enum, each with an optional comment. The Native mirror
 * reads the unmanaged struct, and MarshalToManaged copies every field as is.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LDistOpXyz
    {
        public ushort Position { get; set; }

        public A2LDatatype DataType { get; set; }

        public string? BlockComment { get; set; }

        public string? PositionComment { get; set; }

        public string? DataTypeComment { get; set; }

        /// <summary>
        /// Pack 2 allows no padding beyond 2-byte boundaries, so the comment pointers start right
        /// after the enum instead of at an 8-byte boundary. The native struct must use the same
        /// packing, or the pointers are read from the wrong offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public ushort Position;
            public A2LDatatype DataType;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? PositionComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DataTypeComment;

            public A2LDistOpXyz MarshalToManaged()
            {
                return new A2LDistOpXyz()
                {
                    Position = Position,
                    DataType = DataType,
                    BlockComment = BlockComment,
                    PositionComment = PositionComment,
                    DataTypeComment = DataTypeComment
                };
            }
        }
    }
}
