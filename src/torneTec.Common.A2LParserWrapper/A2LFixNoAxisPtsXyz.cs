/*
 * Holds a fixed count of axis points as an unsigned 16-bit value, with optional comments.
 * MarshalToManaged copies the Native mirror's fields unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LFixNoAxisPtsXyz
    {
        public ushort NumberAxisPoints { get; set; }

        public string? BlockComment { get; set; }

        public string? NumberAxisPointsComment { get; set; }

        /// <summary>
        /// Pack 2 keeps the ushort at 0 and starts the first comment pointer at offset 2. The count
        /// can range from 0 to 65535.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public ushort NumberAxisPoints;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? NumberAxisPointsComment;

            public A2LFixNoAxisPtsXyz MarshalToManaged()
            {
                return new A2LFixNoAxisPtsXyz()
                {
                    NumberAxisPoints = NumberAxisPoints,
                    BlockComment = BlockComment,
                    NumberAxisPointsComment = NumberAxisPointsComment
                };
            }
        }
    }
}
