/*
 * Holds a signed 32-bit calibration offset, so negative offsets are kept, plus optional comments.
 * MarshalToManaged copies the Native fields unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LEcuCalibrationOffset
    {
        public int Offset { get; set; }

        public string? BlockComment { get; set; }

        public string? OffsetComment { get; set; }

        /// <summary>
        /// Pack 4 puts the int at 0 and the first comment pointer at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            public int Offset;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? OffsetComment;

            public A2LEcuCalibrationOffset MarshalToManaged()
            {
                return new A2LEcuCalibrationOffset()
                {
                    Offset = Offset,
                    BlockComment = BlockComment,
                    OffsetComment = OffsetComment
                };
            }
        }
    }
}
