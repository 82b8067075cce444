/*
 * Converts a reference to axis points from native memory, copying the name and comments. It
 * follows the pointer to the referenced axis-points record so that its full managed form is
 * attached.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    public class A2LAxisPtsRef
    {
        public string AxisPoints { get; set; }
        public A2LAxisPts AxisPointsObject { get; set; }

        public string BlockComment { get; set; }
        public string AxisPointsComment { get; set; }

        /// <summary>
        /// With Pack = 8 and only pointer fields, the offsets are 0, 8, 16 and 24 in a 64-bit
        /// process, and 0, 4, 8 and 12 in a 32-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string AxisPoints;
            /// <summary>
            /// When non-zero, it is converted through A2LAxisPts.Native, which copies that whole
            /// record and everything it points to.
            /// </summary>
            internal IntPtr AxisPointsObject;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AxisPointsComment;

            internal A2LAxisPtsRef MarshalToManaged()
            {
                return new A2LAxisPtsRef
                {
                    AxisPoints         = this.AxisPoints,
                    AxisPointsObject   = this.AxisPointsObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPts.Native>(this.AxisPointsObject).MarshalToManaged(),
                    BlockComment       = this.BlockComment,
                    AxisPointsComment  = this.AxisPointsComment
                };
            }
        }
    }
}
