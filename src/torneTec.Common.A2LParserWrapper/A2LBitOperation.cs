/*
 * Converts a bit-operation record from native memory. It follows optional pointers to left-shift
 * and right-shift blocks, where a zero pointer gives null, and turns an integer flag into a bool.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    public class A2LBitOperation
    {
        public A2LLeftShift LeftShift { get; set; }
        public A2LRightShift RightShift { get; set; }
        /// <summary>
        /// Comes from a native 32-bit integer, where zero gives false and any other value gives
        /// true.
        /// </summary>
        public bool SignExtend { get; set; }

        public string BlockComment { get; set; }
        public string SignExtendComment { get; set; }

        /// <summary>
        /// With Pack = 4 in a 64-bit process, the shift pointers sit at 0 and 8, SignExtend at 16,
        /// and BlockComment at 20 rather than 24.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal IntPtr LeftShift;
            internal IntPtr RightShift;
            internal int SignExtend;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string SignExtendComment;

            internal A2LBitOperation MarshalToManaged()
            {
                return new A2LBitOperation
                {
                    LeftShift      = this.LeftShift == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LLeftShift.Native>(this.LeftShift).MarshalToManaged(),
                    RightShift     = this.RightShift == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRightShift.Native>(this.RightShift).MarshalToManaged(),
                    SignExtend     = Convert.ToBoolean(this.SignExtend),
                    BlockComment   = this.BlockComment,
                    SignExtendComment = this.SignExtendComment
                };
            }
        }
    }
}
