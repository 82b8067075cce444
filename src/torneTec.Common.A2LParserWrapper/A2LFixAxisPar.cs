/*
 * Holds the parameters of a fixed axis (an offset, a shift and a count), with an optional comment
 * for each and a block comment. Native mirrors the unmanaged struct, and MarshalToManaged copies
 * every field as is, without computing any axis points from them.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LFixAxisPar
    {
        public double Offset { get; set; }

        public double Shift { get; set; }

        public ushort Numberapo { get; set; }

        public string? BlockComment { get; set; }

        public string? OffsetComment { get; set; }

        public string? ShiftComment { get; set; }

        public string? NumberapoComment { get; set; }

        /// <summary>
        /// Pack 2 puts Offset at 0, Shift at 8 and Numberapo at 16. The first comment pointer then
        /// sits directly at 18 rather than at 24, so the native struct must be packed the same way.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public double Offset;
            public double Shift;
            public ushort Numberapo;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? OffsetComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ShiftComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? NumberapoComment;

            public A2LFixAxisPar MarshalToManaged()
            {
                return new A2LFixAxisPar()
                {
                    Offset = Offset,
                    Shift = Shift,
                    Numberapo = Numberapo,
                    BlockComment = BlockComment,
                    OffsetComment = OffsetComment,
                    ShiftComment = ShiftComment,
                    NumberapoComment = NumberapoComment
                };
            }
        }
    }
}
