/*
 * Holds the parameters of a fixed axis given by an offset, a distance and a count, each with an
 * optional comment, plus a block comment. Native mirrors the unmanaged struct, and
 * MarshalToManaged copies each value across without deriving any axis points from them.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LFixAxisParDist
    {
        public double Offset { get; set; }

        public double Distance { get; set; }

        public ushort Numberapo { get; set; }

        public string? BlockComment { get; set; }

        public string? OffsetComment { get; set; }

        public string? DistanceComment { get; set; }

        public string? NumberapoComment { get; set; }

        /// <summary>
        /// With Pack 2, Offset is at 0, Distance at 8, Numberapo at 16 and BlockComment at 18, so
        /// the pointers are only 2-byte aligned. Any field added before them shifts all four.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public double Offset;
            public double Distance;
            public ushort Numberapo;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? OffsetComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DistanceComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? NumberapoComment;

            public A2LFixAxisParDist MarshalToManaged()
            {
                return new A2LFixAxisParDist()
                {
                    Offset = Offset,
                    Distance = Distance,
                    Numberapo = Numberapo,
                    BlockComment = BlockComment,
                    OffsetComment = OffsetComment,
                    DistanceComment = DistanceComment,
                    NumberapoComment = NumberapoComment
                };
            }
        }
    }
}
